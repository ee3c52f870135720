/*
 * Drives the 2D Toolkit camera each LateUpdate: it eases the zoom factor toward a target, either
 * follows the player within margins and window limits or glides to a fixed point, adds a fading
 * random shake, and then moves every parallax layer. Other code reaches it through the static
 * manager and starts these effects with SetTarget, SetNonPlayerTarget, ZoomCameraTo and
 * ShakeCamera. Follow motion is smoothed from previousPosition, so any teleport must also reset
 * that field, as MoveCameraImmediately does.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static CameraController manager;

    private tk2dCamera camera2d;

    public Transform player;
    private Vector3 target;

    public bool showCameraBounds;
    
    #region Zooming
    private bool zooming;
    public float zoomSpeed;
    private float targetZoom;

    private bool zoomInOut; // zoomInOut => true = in, false = out

    public float originalZoom;

    // saved off for lerping on zoom
    float zoomCurrentLerp;
    float zoomLerpTime;
    float startingZoom;
    #endregion
    
    #region Camera Movement Fields
    public bool playerIsTarget = true;
    private Vector3 targetPosition;

    public float moveSpeed;

    public float xOffset;
    public float yOffset;

    /// <summary>
    /// How far, in world units on each axis, the offset player may drift from the camera before the
    /// camera starts to move.
    /// </summary>
    public float xMargin;
    public float yMargin;

    /// <summary>
    /// Distances below and above the offset player that bound the camera's target each frame;
    /// above, LateUpdate uses only a fifth of maximumXY.y.
    /// </summary>
    public Vector2 minimumXY;
    public Vector2 maximumXY;
    
    private float xMin;
    private float xMax;

    private float yMin;
    private float yMax;

    private float targetX;
    private float targetY;

    private float nonPlayerTargetLerpTime;
    private float currentTargetLerp;

    private Vector3 nonPlayerStartPosition;
    #endregion

    #region Collision Fields
    [HideInInspector]
    public bool shaking;
    private float shakeStrength;
    private float shakeReduction;

    private float xShakeOffset;
    private float yShakeOffset;

    private Vector3 originalShakePosition;
    #endregion

    #region Clamping
    public bool clampPosition;
    public float clampMinX;
    public float clampMaxX;
    #endregion
    
    public Parallaxer[] parallaxers;

    Vector3 positionBeforeShake = Vector3.zero;
    Vector3 previousPosition;

    /// <summary>
    /// Divisor for follow smoothing: each frame the camera covers 1/sloshFactor of the remaining
    /// distance to its target.
    /// </summary>
    public float sloshFactor = 3f;
    
    void Awake()
    {
        manager = this;
        
        // Other code can set the shake offsets through the SetShakeCameraOffsets message.
        Messenger.AddListener<float, float>("SetShakeCameraOffsets", SetShakeOffsets);
        Messenger.MarkAsPermanent("SetShakeCameraOffsets");
    }

    void Start()
    {
        InitCamera();
    }

    void InitCamera()
    {
        camera2d = GetComponent<tk2dCamera>();
        // The starting zoom is saved so that ZoomToOriginal can return to it.
        originalZoom = camera2d.ZoomFactor;
    }
    
    void OnDestroy()
    {
    }
    
    public void SetTarget(Transform playerObj)
    {
        playerIsTarget = true;

        player = playerObj;

        xMin = player.position.x + xOffset - minimumXY.x;
        xMax = player.position.x + xOffset + maximumXY.x;
        yMin = player.position.y + yOffset - minimumXY.y;
        yMax = player.position.y + yOffset + maximumXY.y;
    }

    /// <summary>
    /// Switches to glide mode: the camera moves from where it is now to position over lerpTime
    /// seconds, keeps its own z, and stays there until the player is made the target again.
    /// previousPosition is set to the target, so follow smoothing resumes from there.
    /// </summary>
    public void SetNonPlayerTarget(Vector3 position, float lerpTime)
    {
        playerIsTarget = false;
        
        nonPlayerTargetLerpTime = lerpTime;
        currentTargetLerp = 0;

        nonPlayerStartPosition = transform.position;

        target = new Vector3(position.x, position.y, transform.position.z);

        previousPosition = target;
    }
    
    bool CheckXMargin()
    {
        // Returns true if distance between camera and player is greater than xMargin
        return Mathf.Abs(transform.position.x - (player.position.x + xOffset)) > xMargin;
    }

    bool CheckYMargin()
    {
        // Returns true if distance between camera and player is greater than yMargin
        return Mathf.Abs(transform.position.y - (player.position.y + yOffset)) > yMargin;
    }
    
    public void ClampCamera(float minX, float maxX)
    {
        clampPosition = true;
        clampMinX = minX;
        clampMaxX = maxX;
    }
    
    void LateUpdate()
    {
        // Without a player nothing below runs, including zoom, shake, parallax and glide mode.
        if(player == null)
        {
            return;
        }
        
        // move zoom up
        if (zooming) 
        {
            // zoomLerpTime is already divided by zoomSpeed and this step also multiplies by it, so
            // a zoom takes the zoom difference divided by speed squared, in seconds. For example,
            // 1 to 2 at speed 2 gives a lerpTime of 0.5, which is reached in 0.25 s.
            zoomCurrentLerp += EnhancedTime.DeltaTimeScaled * zoomSpeed; 
            if(zoomCurrentLerp >= zoomLerpTime)
            {
                zoomCurrentLerp = zoomLerpTime;
            }
            // abstract the current lerp by the total length we have to zoom
            float t = zoomCurrentLerp / zoomLerpTime;
            // Smoothstep easing, which starts and ends slowly: t 0.5 stays 0.5, while t 0.25
            // becomes 0.156.
            t = t * t * (3f - 2f * t);

            camera2d.ZoomFactor = Mathf.Lerp(startingZoom, targetZoom, t); 
            
            // stop zooming
            if (zoomCurrentLerp >= zoomLerpTime)
            {
                camera2d.ZoomFactor = targetZoom; // ensure that it's set through out the entire zoom
                zooming = false;
            }
        }

        
        if(playerIsTarget)
        {
            // if the camera is shaking, keep original position then zero it out
            if(shaking)
            {
                // Last frame's jitter is undone before the follow math, so the shake never feeds
                // into the target; a zero vector marks the saved position as unset.
                if(positionBeforeShake == Vector3.zero)
                {
                    positionBeforeShake = transform.position;
                }

                transform.position = positionBeforeShake;
            }

            targetX = transform.position.x;
            targetY = transform.position.y;
            
            // Update the min, max
            xMin = player.position.x + xOffset - minimumXY.x;
            xMax = player.position.x + xOffset + maximumXY.x;
            yMin = player.position.y + yOffset - minimumXY.y;
            // yMax uses only 20% of maximumXY.y. For example, player y 10, yOffset 1 and
            // maximumXY.y 5 give yMax 12, while yMin is 11 minus minimumXY.y.
            yMax = player.position.y + yOffset + maximumXY.y * 0.2f;
            
            // X Check
            if(CheckXMargin())
            {
                // Inside the margin the axis keeps the camera's current value. Outside it, the
                // axis lerps toward the offset player by moveSpeed times delta time, and a zero
                // margin snaps straight to the player.
                targetX = Mathf.Lerp(transform.position.x, player.position.x + xOffset, moveSpeed * EnhancedTime.DeltaTime);
                if(xMargin == 0f)
                {
                    targetX = player.position.x + xOffset;
                }
            }
                
            // Y Check
            if(CheckYMargin())
            {
                targetY = Mathf.Lerp(transform.position.y, player.position.y + yOffset, moveSpeed * EnhancedTime.DeltaTime);
                if(yMargin == 0f)
                {
                    targetY = player.position.y + yOffset;
                }
            }
            
            //Clamp
            if(clampPosition)
            {
                // A clamp set by ClampCamera replaces the player-relative X window; Y is always
                // held within its window.
                targetX = Mathf.Clamp(targetX, clampMinX, clampMaxX);
            }
            else
            {
                targetX = Mathf.Clamp(targetX, xMin, xMax);
            }
            
            targetY = Mathf.Clamp(targetY, yMin, yMax);
            
            // move camera to target pos                        
            targetPosition = new Vector3(targetX, targetY, transform.position.z);

            // Each frame closes 1/sloshFactor of the gap from previousPosition. With sloshFactor
            // 3, previous x 0 and target x 9, the camera x goes to 3, then 5, then about 6.3.
            float transformation = (1/sloshFactor);
            float newXPos = previousPosition.x + (targetPosition.x - previousPosition.x) * transformation;
            float newYPos = previousPosition.y + (targetPosition.y - previousPosition.y) * transformation;

            transform.position = new Vector3(newXPos, newYPos, transform.position.z);
            previousPosition = transform.position;
        }
        else if(!playerIsTarget)
        {
            // Glide mode uses scaled delta time and the same smoothstep, and the clamp makes it
            // rest exactly on the target.
            currentTargetLerp += EnhancedTime.DeltaTimeScaled;

            if(currentTargetLerp >= nonPlayerTargetLerpTime)
            {
                currentTargetLerp = nonPlayerTargetLerpTime;
            }

            float t = nonPlayerTargetLerpTime > 0f ? currentTargetLerp / nonPlayerTargetLerpTime : 1f;
            t = t * t * (3f - 2f * t);

            transform.position = Vector3.Lerp(nonPlayerStartPosition, target, t);  
        }
                
        // apply collision shake to the camera
        if(shaking)
        {
            // The un-jittered position is saved first so that the next frame can restore it.
            positionBeforeShake = transform.position;
            Vector2 position;
            // Adds random jitter in [-shakeStrength, shakeStrength] on each axis plus the extra
            // offsets. Strength drops by shakeReduction every frame, so a strength of 1 with 0.1
            // ends after about 10 frames.
            position.x = transform.position.x + ((Random.Range(0f, 1f) * (shakeStrength * 2)) - shakeStrength) + xShakeOffset;
            position.y = transform.position.y + ((Random.Range(0f, 1f) * (shakeStrength * 2)) - shakeStrength) + yShakeOffset;

            transform.position = new Vector3(position.x, position.y, transform.position.z);
            
            shakeStrength -= shakeReduction;

            // reset positions
            if(shakeStrength <= 0f)
            {
				shaking = false;
                shakeStrength = 0;
                positionBeforeShake = Vector3.zero;

				xShakeOffset = 0;
				yShakeOffset = 0;
            }
        }      
        
        // Parallax layers move only after the camera's final position for the frame is set.
        for(int i = 0; i < parallaxers.Length; i++)
        {
            parallaxers[i].Move();
        }
    }

    private void FlipXOffset()
    {
        xOffset *= -1;
    }
    
    public void MoveCameraImmediately(Vector3 position)
    {
        // previousPosition moves together with the camera, so follow smoothing continues from the
        // new spot instead of sliding back from the old one.
        previousPosition = new Vector3(position.x, position.y, gameObject.transform.position.z);
        gameObject.transform.position = previousPosition; 
        // this weird setting is to ensure the camera is in the correct position 
        // even when we have breakbeat
    }

    public void SetupParallax()
    {
        for(int i = 0; i < this.parallaxers.Length; i++)
        {
            this.parallaxers[i].SetupParallax();
        }
    }

    public void ResetParallax(bool updatePosition = true)
    {
        if(updatePosition)
        {
            // Places the camera directly over the player, without the offsets.
            gameObject.transform.position = 
                new Vector3(player.position.x, player.position.y, gameObject.transform.position.z);
            previousPosition = gameObject.transform.position;
        }
        
        for(int i = 0; i < parallaxers.Length; i++)
        { 
            parallaxers[i].ResetParallax();
        }
    }

    public void ZoomCameraTo(float targetZoom, float zoomSpeed = 1)
    {
        zooming = true;

        this.targetZoom = targetZoom;
        this.zoomSpeed = zoomSpeed;

        // zero out the lerp and start again
        zoomLerpTime = Mathf.Abs(targetZoom - camera2d.ZoomFactor) / this.zoomSpeed;
        zoomCurrentLerp = 0;

        startingZoom = camera2d.ZoomFactor;

        // Equal zooms leave zoomInOut unchanged.
        if(this.targetZoom - camera2d.ZoomFactor > 0)
        {
            zoomInOut = true; // ZOOMING IN
        }
        else if(this.targetZoom - camera2d.ZoomFactor < 0)
        {
            zoomInOut = false; // ZOOMING OUT
        }
    }

    public void ZoomToOriginal(float zoomSpeed = 1)
    {
        ZoomCameraTo(originalZoom, zoomSpeed);
    }
    
    /// <summary>
    /// A new call replaces any shake in progress. reductionPerFrame is subtracted once per
    /// LateUpdate, so the duration depends on frame rate.
    /// </summary>
    public void ShakeCamera(float strength, float reductionPerFrame = 0.1f)
    {
        shakeStrength = strength;
        shakeReduction = reductionPerFrame;
        
        originalShakePosition = transform.position;
        
        shaking = true;
    }
    
    public void SetShakeOffsets(float newXShakeOffset, float newYShakeOffset)
    {
        // The offsets are stored either way and are cleared when a shake ends.
        if(!shaking)
        {
            Debug.Log("Make sure to start shake before setting shake offsets");
        }

		xShakeOffset = newXShakeOffset;
		yShakeOffset = newYShakeOffset;
    }

    public bool PlayerIsTarget
    {
        get { return playerIsTarget; }
        set { playerIsTarget = value; }
    }
}
