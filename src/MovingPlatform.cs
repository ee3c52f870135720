/*
 * Slides a platform between its starting local position and a point a whole number of tiles away,
 * pausing at each end. Start fixes both end points, then one Move coroutine runs for the life of
 * the object. Each unpaused frame it advances a scalar distance along the line, and UpdatePosition
 * turns that distance into a position. UpdatePosition also reports each in-between step as a frame
 * delta, through DeltaPosition and to an attached MoveWithTrigger. The Pause event sets a flag
 * that freezes travel without stopping the coroutine.
 */
using UnityEngine;
using System.Collections;

///<summary>
/// Description: This script is a platform that moves at a constant
/// rate on the specified line. It takes a launch point,
/// a direction to travel, how far to travel, the speed, and
/// how long to pause at the end points.
/// </summary>
public class MovingPlatform : MonoBehaviour 
{
	#region instance variables

	/// <summary>
	/// Never normalized: positions are start + moveDirection * distance, so a length other than 1
	/// scales the travel, e.g. (2,0) over 3 tiles ends 6 tiles away.
	/// </summary>
	[SerializeField]
	private Vector2 moveDirection = Vector2.zero;

	private Vector2 currentDirection = Vector2.zero;

	private Vector2 startPosition = Vector2.zero;

	private Vector2 endPosition = Vector2.zero;

	private float distance;

	/// <summary>
	/// Scalar progress along the line, kept between 0 and distance by the clamping in Move.
	/// </summary>
	private float distanceTraveled;

	/// <summary>
	/// While travelling, exactly one of moveForward and moveBackward is true; both are false only
	/// while Move is suspended in the end-point hold.
	/// </summary>
	private bool moveForward = true;

	private bool moveBackward;

	private Vector2 deltaMove = Vector3.zero;

	[SerializeField]
	public MoveWithTrigger moveWithTrigger;

	[SerializeField]
	private int spaces;

	[SerializeField]
	private float speed;

	[SerializeField]
	private float startHoldDuration;

	[SerializeField]
	private float endHoldDuration;

	private YieldInstruction waitForEndHoldDuration;

	private YieldInstruction waitForStartHoldDuration;

	private Transform mTransform;

	private Collider2D mCollider2D;

	private Vector2 previousPosition;
	
	private float holdDuration;

	private Vector2 deltaPosition;

	private bool paused;

	#endregion

	#region properties

	public int Spaces
	{
		get{ return spaces; }
		set{ spaces = value; }
	}

	public float Speed
	{
		get{ return speed;	}
		set{ speed = value;	}
	}

	public Vector2 DeltaPosition
	{
		get{ return deltaPosition; }
		set{ deltaPosition = value;	}
	}

	public float StartHoldDuration
	{
		get{ return startHoldDuration; }
		set{ startHoldDuration = value; }
	}
	
	public float EndHoldDuration
	{
		get{ return endHoldDuration; }
		set{ endHoldDuration = value; }
	}

	public Vector2 MoveDirection
	{
		get{ return moveDirection; }
		set{ moveDirection = value; }
	}

	public Vector2 CurrentDirection
	{
		get{ return currentDirection; }
		set{ currentDirection = value; }
	}

	#endregion

	#region initialization

	void OnEnable()
	{
		// Pause state arrives only through this event, and only while the component is enabled.
		Pause.OnPause += HandleOnPause;
	}

	void OnDisable()
	{
		Pause.OnPause -= HandleOnPause;
	}

	void HandleOnPause(bool isPaused)
	{
		paused = isPaused;
	}

	public void Awake()
	{
		// The waits are built once from the serialized durations, so StartHoldDuration or
		// EndHoldDuration set after Awake do not change the pauses.
		waitForEndHoldDuration = new WaitForSeconds(endHoldDuration);
		waitForStartHoldDuration = new WaitForSeconds(startHoldDuration);
		mTransform = GetComponent<Transform>();
		mCollider2D = GetComponent<Collider2D>();
		// Falls back to a collider on a child object when this object has none.
		if(mCollider2D == null){
			mCollider2D = GetComponentInChildren<Collider2D>();
		}		
	}

	public void Start()
	{
		// calculate the distance for the sake of efficiency
		distance = Game.TILE_SIZE * spaces;
		
		// store the local start position
		startPosition = mTransform.localPosition;
		
		// calculate the end position
		endPosition.x = startPosition.x + (distance * moveDirection.x);
		endPosition.y = startPosition.y + (distance * moveDirection.y);

		// start moving the platform
		StartCoroutine(Move());

		// CurrentDirection starts as the configured direction; Move itself never changes it.
		currentDirection = moveDirection;
	}

	#endregion

	#region methods

	/// <summary>
	/// Move the platform in the specified direction the specified 
	/// number of spaces at the specified speed. Hold for the specified
	/// duration and move back to its original position
	/// </summary>
	public IEnumerator Move()
	{
		// The first leg begins only after the start hold, so the platform sits at its start for
		// startHoldDuration before moving.
		yield return waitForStartHoldDuration;

		// keep moving this platform forever
		while(true)
		{
			// While paused no progress is added, but the loop still yields each frame, so motion
			// resumes where it stopped. Each unpaused frame adds DeltaTimeScaled * speed: with
			// speed 2 and 0.5 scaled seconds the platform advances 1 unit, and an overshoot past
			// either end is clamped by snapping to that end point.
			if(!paused){

				// keep moving in the specified direction until the platform has 
				// moved the correct amount.
				if(moveForward)
				{	
					// update distanced traveled
					distanceTraveled += EnhancedTime.DeltaTimeScaled * speed;

					// check if platform has moved the correct amount
					if(distanceTraveled > distance)
					{
						// update distance traveled so that the platform is
						// in the correct position
						distanceTraveled = distance;
						
						// update position
						mTransform.localPosition = endPosition;
						
						// change directions
						moveForward = false;

						// wait for end hold time
						yield return waitForEndHoldDuration;

						// move back
						moveBackward = true;
					}
					// move the platform a little bit
					else
					{
						// update position
						UpdatePosition();
					}
				}
				// keep moving in the specified direction until the platform has returned 
				// to its original position.
				else if(moveBackward)
				{	
					// update distanced traveled
					distanceTraveled -= EnhancedTime.DeltaTimeScaled * speed;
					
					// check if platform has passed its start position
					if(distanceTraveled < 0)
					{
						// update distance traveled so that the platform is stationary
						distanceTraveled = 0;	
						
						// update position
						mTransform.localPosition = startPosition;
						
						// change directions
						moveBackward = false;
	
						// wait for start hold time
						yield return waitForStartHoldDuration;
						
						// move forward
						moveForward = true;
					}
					// move the platform a little bit
					else
					{
						// update position
						UpdatePosition();
					}
				}
			}

			// wait until next frame
			yield return null;
		}
	}

	/// <summary>
	/// Updates the position of the platform.
	/// </summary>
	public void UpdatePosition()
	{
		// store the previous position
		previousPosition = mTransform.localPosition;
		
		// update the platform's position
		deltaMove = startPosition + (moveDirection * distanceTraveled);
		// The position is recomputed from the start point, not added to the last one, so rounding
		// does not build up; e.g. start (0,0), direction (0,1) and 1.5 travelled give (0,1.5).
		mTransform.localPosition = deltaMove;
		
		// update delta move so that we can keep track 
		// how much the platform moved this frame
		deltaPosition.x = mTransform.localPosition.x - previousPosition.x;
		// DeltaPosition is this step's displacement, pointing back along the line on the return
		// leg.
		deltaPosition.y = mTransform.localPosition.y - previousPosition.y;

		// MoveWithTrigger is optional; when set it is handed the same delta on every in-between
		// step.
		if(moveWithTrigger != null)
		{
			moveWithTrigger.UpdatePosition(deltaPosition);
		}		
	}
	
	#endregion
}
