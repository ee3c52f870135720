/*
 * Drives a 2D platformer actor each frame and answers the physics questions its states ask.
 * Per-frame velocity combines input and a temporary modifier with physics-driven vertical speed.
 * Grounding, facing-obstruction and wall queries are made with small Physics2D overlap boxes
 * around the collider. Character actors also record the last tile they stood safely on in static
 * fields shared by every Actor. When a character is squeezed for several checks in a row, it is
 * swapped to the nearest recorded spot that has no terrain or enemies. Pausing is driven by the
 * Pause.OnPause event, which is subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class Actor : MonoBehaviour 
{
	/// <summary>
	/// Thickness of the probe boxes; ground checks reach this far above and below the feet.
	/// </summary>
	private const float GROUNDED_CAST_OFFSET = 0.1f;
	/// <summary>
	/// Used twice: as the number of consecutive crushed checks tolerated and as the cap on the
	/// safe-position history.
	/// </summary>
	private const int maxFramesCrushed = 5;
	/// <summary>
	/// Static, so every Actor instance reads and writes the same spot; only actors with
	/// isCharacterActor set update it.
	/// </summary>
	public static Vector2 lastValidPosition = Vector2.one;
	public static Vector2 previousLastValidPosition = Vector2.one;
    /// <summary>
    /// History of distinct safe spots, newest first, at most maxFramesCrushed entries;
    /// FindSafeValidPosition reorders it by distance.
    /// </summary>
    public static List<Vector2> previousNewLastValidPositions = new List<Vector2>(maxFramesCrushed);
	private static int minimumFramesNeededToBeGrounded = 2;
	/// <summary>
	/// Seconds after OnEnable before crush checks may start.
	/// </summary>
	private float crushCheckDelay = 0.5f;
	private StateCollection stateCollection = new StateCollection();
	private Rigidbody2D mRigidbody2D;
	private Collider2D mCollider2D;
	/// <summary>
	/// 1 for right, -1 for left; multiplies probe offsets so obstruction boxes sit on the front
	/// side.
	/// </summary>
	private sbyte facing = 1;
	private AEAnimationControllerTk2dNew animationController;
	private Dictionary<ActorStateType, ActorState> validStates = new Dictionary<ActorStateType, ActorState>();
	private Vector2 velocityMod = Vector2.zero;
	private float previousYPosition;
	private bool groundedPreviousFrame;
	private bool isOfficiallyGrounded = true;
	/// <summary>
	/// Edge-grounding samples from the two most recent sampling frames; LateUpdate combines them
	/// into isOfficiallyGrounded.
	/// </summary>
	private bool[] isGroundedOnFrame = new bool[minimumFramesNeededToBeGrounded];
	/// <summary>
	/// Single-slot buffers for the non-allocating overlap queries; each is nulled after use because
	/// the checks read slot 0, not the returned count.
	/// </summary>
	private Collider2D[] lastValidPosHit = new Collider2D[1];
	private Collider2D[] tunnelHit = new Collider2D[1];
	private Collider2D[] topCrushHit = new Collider2D[1];
	private Collider2D[] botCrushHit = new Collider2D[1];
	private Collider2D[] leftCrushHit = new Collider2D[1];
	private Collider2D[] rightCrushHit = new Collider2D[1];
	/// <summary>
	/// Two slots, but a single hit in either slot marks a position unsafe.
	/// </summary>
	private Collider2D[] safePosHit = new Collider2D[2];
	/// <summary>
	/// Scratch points shared by the three facing-obstruction probes; each call overwrites them.
	/// </summary>
	private Vector2 obstructedPointA = Vector2.zero;
	private Vector2 obstructedPointB = Vector2.zero;
	/// <summary>
	/// Scratch corners shared by every ground and wall probe; DebugDrawPointBox draws whichever
	/// probe ran last.
	/// </summary>
	private Vector2 groundedPointA = Vector2.zero;
	private Vector2 groundedPointB = Vector2.zero;
	private Vector2 inputVelocity = Vector2.zero;
    public bool isCharacterActor;
	public bool paused;
	public bool isSpringJumping;
	private ArcadeGameStart arcadeGameStart;
    private Vector2 pausedVelocity;
    private bool isInTunnel;
    private int currenFrame;
    private bool fallingPreviousFrame;
    private float crushCheckTimer;
    private int framesCrushed;

    /// <summary>
    /// Caches physics components and the animation controller; subclasses that override this need
    /// to call it so these references are set.
    /// </summary>
    public virtual void Awake()
	{
		this.mRigidbody2D = this.GetComponent<Rigidbody2D>();
		this.mCollider2D = this.GetComponent<Collider2D>();
		this.animationController = this.GetComponentInChildren<AEAnimationControllerTk2dNew>();
		
		// Falls back to searching children for AEAnimationControllerTk2d; one that is not of the
		// field's type leaves the field null.
		if (this.animationController == null)
		{
			this.animationController = this.GetComponentInChildren<AEAnimationControllerTk2d>() as AEAnimationControllerTk2dNew;
		}
		this.arcadeGameStart = ArcadeGameStart.manager;
	}
	
	public virtual void Start () 
	{
	}
	
	public virtual void OnDestroy()
	{
	}
    public void OnEnable()
    {
        Pause.OnPause += OnPause;
        // Restarts the grace period so a freshly enabled actor is not judged crushed in its first
        // half second.
        crushCheckTimer = EnhancedTime.TimeAtBeginningOfFrame + crushCheckDelay;
    }

    public void OnDisable()
    {
        Pause.OnPause -= OnPause;
    }

    /// <summary>
    /// While paused, the body's velocity is stored and zeroed and gravity is switched off, so the
    /// body stays still; resuming restores the stored velocity and sets gravity scale to 1.
    /// </summary>
    void OnPause(bool isPaused)
	{
        paused = isPaused;
        if (paused)
        {
            if (this.Rigidbody2D != null)
            {
                pausedVelocity = this.Rigidbody2D.velocity;
                this.Rigidbody2D.velocity = Vector2.zero;
                this.Rigidbody2D.gravityScale = 0f;
            }
            if (this.animationController)
            {
                this.animationController.Pause();
            }
        }
        else
        {
            if (this.Rigidbody2D != null)
            {
                this.Rigidbody2D.velocity = pausedVelocity;
                this.Rigidbody2D.gravityScale = 1f;
            }
            if (this.animationController)
            {
                this.animationController.Resume();
            }
        }
	}
	public virtual void OnGUI()
	{
	}

	/// <summary>
	/// States run their physics step first; only then is horizontal velocity rewritten, so a
	/// state's own x velocity is overwritten unless a spring jump is active.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (this.paused)
		{
			return;
		}
		this.stateCollection.FixedUpdate();

		if (!isSpringJumping)
		{
            // Horizontal speed is input plus modifier, e.g. input 4 and modifier -1.5 give 2.5;
            // vertical speed stays whatever physics or states produced, so inputVelocity.y is not
            // applied here.
            this.Rigidbody2D.velocity = new Vector2(this.inputVelocity.x + this.velocityMod.x, this.Rigidbody2D.velocity.y);
		}
	}

	/// <summary>
	/// Sets the modifier right away; with a positive duration, the coroutine also clears it back to
	/// zero after that many seconds.
	/// </summary>
	public void SetVelocityModifier(Vector2 velocity, float duration = 0f)
    {
		this.velocityMod = velocity;
        if (duration > 0f)
        {
            object[] values = new object[2];
            values[0] = velocityMod;
            values[1] = duration;
            // Started by string name so StopVelocityModifyOverTime can stop it by the same name.
            this.StopCoroutine("VelocityModifyOverTime");
            this.StartCoroutine("VelocityModifyOverTime", values);
        }
    }

    public IEnumerator VelocityModifyOverTime(object[] parameters)
    {
        Vector2 velocity = (Vector2)parameters[0];
        float duration = (float)parameters[1];
        velocityMod = velocity;
        yield return new WaitForSeconds(duration);
        this.velocityMod = Vector2.zero;
    }

    /// <summary>
    /// Stops the coroutines started by name and clears the modifier at once instead of waiting for
    /// the timer.
    /// </summary>
    public void StopVelocityModifyOverTime()
    {
        base.StopCoroutine("VelocityModifyOverTime");
        velocityMod = Vector2.zero;
    }

	public void ModifyVelocityAdd(Vector2 velocity)
	{
		this.velocityMod += velocity;
	}
    public Vector2 GetModVelocity()
    {
        return velocityMod;
    }


    public Vector2 GetInputVelocity()
    {
        return inputVelocity;
    }

	/// <summary>
	/// Moves the transform directly, which bypasses the rigidbody's velocity.
	/// </summary>
	public void AddToTransform(Vector2 value)
	{
		this.transform.Translate (value.x, value.y, 0);
	}

	public virtual void Update()
	{
		// Controls.PreUpdate and Controls.PostUpdate surround the state update, so states read
		// input between these two calls.
		Controls.PreUpdate();
		this.stateCollection.Update();
		Controls.PostUpdate();

        if (isCharacterActor)
        {
			if (arcadeGameStart != null)
			{
				// A character more than 100 units below the lowest sheet is treated as fallen out
				// of the level and returned to the spawn point with its velocity cleared.
				if (gameObject.transform.position.y < (arcadeGameStart.lowestSheetPosition - 100f))
				{
					Rigidbody2D.velocity = Vector2.zero;
					gameObject.transform.position = ArcadeGameStart.SpawnPosition;
					Camera.main.gameObject.GetComponent<CameraController>().ResetParallax(true);
				}
			}
        }
	}

	/// <summary>
	/// The order matters: IsFalling compares against previousYPosition, so the falling flag has to
	/// be taken before that field is overwritten with this frame's height.
	/// </summary>
	public virtual void LateUpdate()
	{
		this.stateCollection.LateUpdate();

        fallingPreviousFrame = this.IsFalling();
        groundedPreviousFrame = this.IsGrounded();
        previousYPosition = Rigidbody2D.position.y;

        // Runs on a three-frame cycle: frames 0 and 1 store an edge-grounded sample and frame 2
        // combines them. For example, samples true, false make isOfficiallyGrounded false until
        // the next cycle. No sample is taken on the combining frame.
        if (currenFrame == minimumFramesNeededToBeGrounded)
        {
            bool grounded = true;
            for (int i = 0; i < isGroundedOnFrame.Length; i++)
            {
                if (!isGroundedOnFrame[i])
                {
                    grounded = false;
                    break;
                }
            }
            currenFrame = 0;
            isOfficiallyGrounded = grounded;
        }
        else
        {
            isGroundedOnFrame[currenFrame] = EdgeGroundedThisFameCheck();
            currenFrame++;
        }

        // Crush checks apply only to character actors and only once the enable grace period has
        // passed.
        if (isCharacterActor && EnhancedTime.TimeAtBeginningOfFrame > crushCheckTimer)
        {
            CheckIfCrushed();
        }

        // The safe spot is recorded only while the probe under the center of the feet finds
        // ground.
        if (IsCenterGrounded() && isCharacterActor)
		{
			SetLastValidPosition ();
		} 
	}

	/// <summary>
	/// Finds the terrain tile under the feet and records the spot one tile above its center as the
	/// last valid position. Falling platforms, tiles whose classification contains "hazardPit",
	/// anything under a MovingPlatform, and standing under a tunnel tile are all rejected, which
	/// leaves the earlier spot in place.
	/// </summary>
	void SetLastValidPosition()
	{
		Vector2 rayOriginMin = new Vector2(Collider2D.bounds.min.x, Collider2D.bounds.min.y);
		// The box runs from the bottom of the collider to GROUNDED_CAST_OFFSET below it, covering
		// the full collider width.
		Vector2 rayOriginMax = new Vector2(Collider2D.bounds.max.x, Collider2D.bounds.min.y - GROUNDED_CAST_OFFSET);
        Physics2D.OverlapAreaNonAlloc(rayOriginMin, rayOriginMax, lastValidPosHit, LayerMask.GetMask("Terrain"));

        if (lastValidPosHit [0] != null)
        {
            if (lastValidPosHit[0].transform.parent != null)
            {
                if (lastValidPosHit[0].transform.parent.GetComponent<FallingPlatform>() != null)
                {
                    lastValidPosHit [0] = null;
                    return;
                }
                else if (lastValidPosHit[0].transform.parent.GetComponent<TileInfo>() != null)
                {
                    if (lastValidPosHit[0].transform.parent.GetComponent<TileInfo>().Classification.ToString().Contains("hazardPit"))
                    {
                        lastValidPosHit[0] = null;
                        return;
                    }
                }
            }
            

			Transform parent = lastValidPosHit [0].transform.parent;

			// Walks every ancestor, not just the direct parent, so a tile nested at any depth
			// under a MovingPlatform is rejected.
			while (parent != null) 
			{
				if (parent.GetComponent<MovingPlatform>() == null)
				{
					parent = parent.parent;
				}
				else
				{
					lastValidPosHit [0] = null;
					return;
				}
			}
			
            // A thin box just above the head detects a tunnel ceiling; isInTunnel is only updated
            // when the ground beneath passed the checks above.
            Vector2 tunnelRayOriginMin = new Vector2(Collider2D.bounds.min.x, Collider2D.bounds.max.y);
            Vector2 tunnelRayOriginMax = new Vector2(Collider2D.bounds.max.x, Collider2D.bounds.max.y + GROUNDED_CAST_OFFSET);
            Physics2D.OverlapAreaNonAlloc(tunnelRayOriginMin, tunnelRayOriginMax, tunnelHit, LayerMask.GetMask("Terrain"));

            if (tunnelHit[0] != null)
            {
                if (tunnelHit[0].transform.parent != null)
                {
                    TileInfo info = tunnelHit[0].transform.parent.GetComponent<TileInfo>();
                    if (info != null)
                    {
                        if (info.Classification.ToString().Contains("tunnel"))
                        {
                            isInTunnel = true;
                            lastValidPosHit[0] = null;
                            tunnelHit[0] = null;
                            return;
                        }
                    }
                }
            }
            tunnelHit[0] = null;
            isInTunnel = false;
			lastValidPosition.x = lastValidPosHit [0].transform.position.x;
			// One TILE_SIZE above the tile's center, using the tile's x so the spot snaps to the
			// tile column.
			lastValidPosition.y = lastValidPosHit [0].bounds.center.y + Game.TILE_SIZE;

            // Only spots not already in the history are added. New ones go to the front, and when
            // the count reaches 6, index 5 is removed, which keeps the five newest.
            if (!previousNewLastValidPositions.Contains(lastValidPosition))
            {
                previousNewLastValidPositions.Insert(0, lastValidPosition);
                if (previousNewLastValidPositions.Count > maxFramesCrushed)
                {
                    previousNewLastValidPositions.RemoveRange(5, 1);
                }
            }
            previousLastValidPosition = lastValidPosition;
        }

        lastValidPosHit[0] = null;
    }

    /// <summary>
    /// Probes a 0.25-unit strip on each side of the collider. The actor counts as crushed when
    /// solid terrain touches both top and bottom closely enough, or failing that, both left and
    /// right.
    /// </summary>
    void CheckIfCrushed()
    {
        // The top and bottom strips are inset by GROUNDED_CAST_OFFSET on each side, so walls
        // touching the sides do not register as ceiling or floor.
        Vector2 topMin = new Vector2(Collider2D.bounds.min.x + GROUNDED_CAST_OFFSET, Collider2D.bounds.max.y);
        Vector2 topMax = new Vector2(Collider2D.bounds.max.x - GROUNDED_CAST_OFFSET, Collider2D.bounds.max.y + 0.25f);

        Vector2 botMin = new Vector2(Collider2D.bounds.min.x + GROUNDED_CAST_OFFSET, Collider2D.bounds.min.y);
        Vector2 botMax = new Vector2(Collider2D.bounds.max.x - GROUNDED_CAST_OFFSET, Collider2D.bounds.min.y - 0.25f);

        Vector2 leftMin = new Vector2(Collider2D.bounds.min.x, Collider2D.bounds.max.y - 0.15f);
        // The side strips stop 0.15 short of the top and bottom, so floors and ceilings do not
        // register as side walls.
        Vector2 leftMax = new Vector2(Collider2D.bounds.min.x - 0.25f, Collider2D.bounds.min.y + 0.15f);

        Vector2 rightMin = new Vector2(Collider2D.bounds.max.x, Collider2D.bounds.max.y - 0.15f);
        Vector2 rightMax = new Vector2(Collider2D.bounds.max.x + 0.25f, Collider2D.bounds.min.y + 0.15f);

        Physics2D.OverlapAreaNonAlloc(topMin, topMax, topCrushHit, LayerMask.GetMask("Terrain"));
        Physics2D.OverlapAreaNonAlloc(botMin, botMax, botCrushHit, LayerMask.GetMask("Terrain"));
        Physics2D.OverlapAreaNonAlloc(leftMin, leftMax, leftCrushHit, LayerMask.GetMask("Terrain"));
        Physics2D.OverlapAreaNonAlloc(rightMin, rightMax, rightCrushHit, LayerMask.GetMask("Terrain"));

        bool isCrushed = false;

        // The horizontal pair is tested only when top and bottom do not both hit, because of the
        // else.
        if (topCrushHit[0] != null && botCrushHit[0] != null)
        {
            // One-sided ceilings and colliders named tunnelCollider never crush from above.
            if (topCrushHit[0].gameObject.tag != "OneSided" && !topCrushHit[0].gameObject.name.Contains("tunnelCollider"))
            {
                float vertCrushTollerance = Game.TILE_SIZE * 2f;
                // Standing on a one-sided platform tightens the limit from 2 tiles to 1.25 tiles
                // between the two colliders' transform heights.
                if (botCrushHit[0].gameObject.tag == "OneSided")
                {
                    vertCrushTollerance = Game.TILE_SIZE * 1.25f;
                }

                // Distances come from the colliders' transform positions rather than their bounds.
                // For example, with TILE_SIZE 1, a ceiling at y 5.5 and a floor at y 4 are 1.5
                // apart, which is under 2, so the actor is crushed.
                if (Mathf.Abs(topCrushHit[0].transform.position.y - botCrushHit[0].transform.position.y) < vertCrushTollerance)
                {
                    isCrushed = true;
                }
            }
        }
        else if (leftCrushHit[0] != null && rightCrushHit[0] != null)
        {
            if (leftCrushHit[0].gameObject.tag != "OneSided" && rightCrushHit[0].gameObject.tag != "OneSided")
            {
                float horiCrushTollerance = Game.TILE_SIZE * 2f;
                if (Mathf.Abs(leftCrushHit[0].transform.position.x - rightCrushHit[0].transform.position.x) < horiCrushTollerance)
                {
                    isCrushed = true;
                }
            }
        }

        if (isCrushed)
        {
            // The counter is reset only when a check finds no crush, so every check after the
            // sixth crushed one in a row triggers a swap again.
            framesCrushed++;
			if (framesCrushed > maxFramesCrushed) 
			{
				// The swap lasts 3.25 seconds, or 1.25 seconds when any recorded spot is currently
				// free of terrain and enemies.
				float duration = 3.25f;
                for (int i = 0; i < previousNewLastValidPositions.Count; i++) 
				{
					if (CheckSafetyOfPosition(previousNewLastValidPositions[i]))
					{
						duration = 1.25f;
					}
				}

				HotSwapWheel wheel = BadServiceLocator.GetHotSwapWheel ();
				wheel.ForceSwapInOut (gameObject, FindSafeValidPosition (), duration);
            }
        }
        else
        {
            framesCrushed = 0;
        }

        topCrushHit[0] = null;
        botCrushHit[0] = null;
        leftCrushHit[0] = null;
        rightCrushHit[0] = null;
    }

	/// <summary>
	/// Sorts the shared history by distance from the actor and returns the nearest spot that passes
	/// CheckSafetyOfPosition. If none passes it returns the nearest spot, and with an empty history
	/// it returns the current position.
	/// </summary>
	Vector3 FindSafeValidPosition()
	{
        // Sorts the static list in place, so its newest-first order is lost until later inserts
        // add new entries at the front.
        previousNewLastValidPositions.Sort(delegate(Vector2 p1, Vector2 p2)
        {
            Vector2 pos = this.transform.position;
            float dist1 = Vector2.Distance(p1, pos);
            float dist2 = Vector2.Distance(p2, pos);
            return dist1.CompareTo(dist2);
        });

		bool found = false;

        for (int i = 0; i < previousNewLastValidPositions.Count; i++)
		{
            if (CheckSafetyOfPosition(previousNewLastValidPositions[i]))
			{
				found = true;
                return previousNewLastValidPositions[i];
			}
		}
		if (!found && previousNewLastValidPositions.Count > 0) 
		{
            return previousNewLastValidPositions[0];
		} 
		return this.transform.position;
	}

	/// <summary>
	/// Tests a square box about 0.93 tiles wide around the point, on the Terrain and Enemy layers;
	/// any overlap makes the point unsafe.
	/// </summary>
	bool CheckSafetyOfPosition(Vector3 position)
	{
		Vector2 safePosMin = new Vector2(position.x - Game.TILE_SIZE / 2.15f, position.y + Game.TILE_SIZE / 2.15f);
		Vector2 safePosMax = new Vector2(position.x + Game.TILE_SIZE / 2.15f, position.y - Game.TILE_SIZE / 2.15f);
		Physics2D.OverlapAreaNonAlloc(safePosMin, safePosMax, safePosHit, LayerMask.GetMask("Terrain", "Enemy"));

        foreach (Collider2D h in safePosHit)
		{
			if (h != null)
			{
                // The buffer is cleared on both return paths so stale colliders cannot affect the
                // next call.
                for (int i = 0; i < safePosHit.Length; i++) 
				{
					safePosHit[i] = null;
				}
				return false;
			}
		}
		for (int i = 0; i < safePosHit.Length; i++) 
		{
			safePosHit[i] = null;
		}
		return true;
	}

	public virtual void Activate()
	{}
	
	public virtual void Deactivate()
	{}
	
	/// <summary>
	/// Indexes the dictionary directly, so a state type that was never added throws
	/// KeyNotFoundException.
	/// </summary>
	public void PauseState(ActorStateType state)
	{
		this.validStates[state].Pause();
	}

	public void ResumeState(ActorStateType state)
	{
		this.validStates[state].Resume();
	}

	/// <summary>
	/// A repeated state type is ignored. For a new one, the collection is asked for a size of
	/// Priority + 1, e.g. 4 for priority 3.
	/// </summary>
	public void AddState(ActorState actorState)
	{
		if (!this.validStates.ContainsKey(actorState.StateType)) 
		{
			this.StateCollection.SetArraySize(actorState.Priority + 1);
			this.validStates.Add(actorState.StateType, actorState);
		}
	}

	public bool GroundedPreviousFrame()
	{
		return this.groundedPreviousFrame;
	}

	/// <summary>
	/// The box starts at the front edge at head height and reaches GROUNDED_CAST_OFFSET forward and
	/// down; the actor's own collider and triggers are ignored.
	/// </summary>
	public bool IsTopFacingObstructed(int layerMask)
	{
		this.obstructedPointA.x = this.transform.position.x + (this.mCollider2D.bounds.extents.x * this.GetFacing());
		this.obstructedPointA.y = this.transform.position.y + this.mCollider2D.bounds.extents.y;
		this.obstructedPointB.x = this.obstructedPointA.x + (GROUNDED_CAST_OFFSET * this.GetFacing());
		this.obstructedPointB.y = this.obstructedPointA.y - GROUNDED_CAST_OFFSET;

		Collider2D[] hits = Physics2D.OverlapAreaAll (this.obstructedPointA, this.obstructedPointB, layerMask);
        foreach (Collider2D h in hits)
		{
			if (h != this.Collider2D) 
				if (h.isTrigger == false) 
				{
					return true;
				}
		}
		return false;
	}
	
	/// <summary>
	/// Same forward probe, centered on the transform's height and GROUNDED_CAST_OFFSET tall in each
	/// direction.
	/// </summary>
	public bool IsCenterFacingObstructed(int layerMask)
	{
		this.obstructedPointA.x = this.transform.position.x + (this.mCollider2D.bounds.extents.x * this.GetFacing());
		this.obstructedPointA.y = this.transform.position.y + GROUNDED_CAST_OFFSET;
		this.obstructedPointB.x = this.obstructedPointA.x + (GROUNDED_CAST_OFFSET * this.GetFacing());
		this.obstructedPointB.y = this.transform.position.y - GROUNDED_CAST_OFFSET;
		
		Collider2D[] hits = Physics2D.OverlapAreaAll (this.obstructedPointA, this.obstructedPointB, layerMask);
        foreach(Collider2D h in hits)
		{
			if (h != this.Collider2D) 
				if (h.isTrigger == false) 
				{
					return true;
				}
		}
		return false;
	}
	
	/// <summary>
	/// Same forward probe at foot height, reaching GROUNDED_CAST_OFFSET upward from the bottom.
	/// </summary>
	public bool IsBottomFacingObstructed(int layerMask)
	{
		this.obstructedPointA.x = this.transform.position.x + (this.mCollider2D.bounds.extents.x * this.GetFacing());
		this.obstructedPointA.y = this.transform.position.y - this.mCollider2D.bounds.extents.y;
		this.obstructedPointB.x = this.obstructedPointA.x + (GROUNDED_CAST_OFFSET * this.GetFacing());
		this.obstructedPointB.y = this.obstructedPointA.y + GROUNDED_CAST_OFFSET;
		
		Collider2D[] hits = Physics2D.OverlapAreaAll (this.obstructedPointA, this.obstructedPointB, layerMask);
        foreach (Collider2D h in hits)
		{
			if (h != this.Collider2D) 
				if (h.isTrigger == false) 
				{
					return true;
				}
		}
		return false;
	}

	/// <summary>
	/// Checks only the Terrain layer; the overload lets each height use its own mask.
	/// </summary>
	public bool IsFacingObstructed()
	{
		return (this.IsTopFacingObstructed (1 << LayerMask.NameToLayer("Terrain")) 
		        || this.IsCenterFacingObstructed (1 << LayerMask.NameToLayer("Terrain"))
		        || this.IsBottomFacingObstructed (1 << LayerMask.NameToLayer("Terrain")));
	}
	public bool IsFacingObstructed(int topLayerMask, int centerLayerMask, int bottomLayerMask)
	{
		return (this.IsTopFacingObstructed (topLayerMask) || this.IsCenterFacingObstructed (centerLayerMask) || this.IsBottomFacingObstructed (bottomLayerMask));
	}

	/// <summary>
	/// Returns on the first collider tagged Wall; an empty array gives false.
	/// </summary>
	private bool HitsWall(Collider2D[] hits)
	{
		for (int i=0; i<hits.Length; i++)
		{
			if (hits[i].gameObject.tag == "Wall")
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns on the first collider tagged Ground; an empty array gives false.
	/// </summary>
	private bool Hits(Collider2D[] hits)
	{
		for (int i=0; i< hits.Length; i++)
		{
			if (hits[i].gameObject.tag == "Ground")
			{
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Probes a narrow strip at the left foot, from GROUNDED_CAST_OFFSET above the bottom to the
	/// same distance below. Without isEdge the strip starts extents.x/15 inside the edge: with an
	/// extent of 0.75 it spans from the left edge +0.05 to +0.1.
	/// </summary>
	public bool IsLeftSideGrounded(bool isEdge = false)
	{
		float extent = isEdge ? 0f : mCollider2D.bounds.extents.x / 15f;
		groundedPointA.x = transform.position.x - mCollider2D.bounds.extents.x + extent;
		groundedPointA.y = transform.position.y - mCollider2D.bounds.extents.y + GROUNDED_CAST_OFFSET;
		groundedPointB.x = transform.position.x - mCollider2D.bounds.extents.x + GROUNDED_CAST_OFFSET;
		groundedPointB.y = transform.position.y - mCollider2D.bounds.extents.y - GROUNDED_CAST_OFFSET;

        Collider2D[] hit = Physics2D.OverlapAreaAll (groundedPointA, groundedPointB, 1<<LayerMask.NameToLayer("Terrain"));

        List<Collider2D> hitsList = new List<Collider2D>();
        hitsList.AddRange(hit);
        for (int i = hitsList.Count - 1; i >= 0; i--)
        {
            // One-sided platforms are dropped only while collision with this actor is being
            // ignored, for example while passing up through them.
            if (hitsList[i].gameObject.tag == "OneSided")
            {
                if (Physics2D.GetIgnoreCollision(Collider2D, hitsList[i]))
                {
                    hitsList.RemoveAt(i);
                }
            }

        }
        hitsList.TrimExcess();
        hit = hitsList.ToArray();
		if (hit.Length > 0) 
		{
			// Grounded only if the first remaining hit's top lies below the top of the probe. With
			// feet at 2 and the probe top at 2.1, a tile top at 2.0 counts, but a wall rising to
			// 2.5 does not.
			if (groundedPointA.y > hit [0].collider2D.bounds.max.y)
			{
				return true;
			}
			return false;
		} 
		return false;
    }

    /// <summary>
    /// Same test as the side probes, but on a strip 2 × GROUNDED_CAST_OFFSET wide under the center
    /// of the actor.
    /// </summary>
    public bool IsCenterGrounded()
    {
        groundedPointA.x = transform.position.x - GROUNDED_CAST_OFFSET;
        groundedPointA.y = transform.position.y - mCollider2D.bounds.extents.y + GROUNDED_CAST_OFFSET;
        groundedPointB.x = transform.position.x + GROUNDED_CAST_OFFSET;
        groundedPointB.y = transform.position.y - mCollider2D.bounds.extents.y - GROUNDED_CAST_OFFSET;
        Collider2D[] hit = Physics2D.OverlapAreaAll(groundedPointA, groundedPointB, 1 << LayerMask.NameToLayer("Terrain"));

        List<Collider2D> hitsList = new List<Collider2D>();
        hitsList.AddRange(hit);
        for (int i = hitsList.Count - 1; i >= 0; i--)
        {
            if (hitsList[i].gameObject.tag == "OneSided")
            {
                if (Physics2D.GetIgnoreCollision(Collider2D, hitsList[i]))
                {
                    hitsList.RemoveAt(i);
                }
            }

        }
        hitsList.TrimExcess();
        hit = hitsList.ToArray();
        if (hit.Length > 0)
        {
            if (groundedPointA.y > hit[0].collider2D.bounds.max.y)
            {
                return true;
            }
            return false;
        }
        return false;
		
	}

	/// <summary>
	/// Mirror of IsLeftSideGrounded, measured inward from the right edge.
	/// </summary>
	public bool IsRightSideGrounded(bool isEdge = false)
	{
		float extent = isEdge ? 0f : mCollider2D.bounds.extents.x / 15f;
		groundedPointA.x = transform.position.x + mCollider2D.bounds.extents.x - extent;
		groundedPointA.y = transform.position.y - mCollider2D.bounds.extents.y + GROUNDED_CAST_OFFSET;
		groundedPointB.x = transform.position.x + mCollider2D.bounds.extents.x - GROUNDED_CAST_OFFSET;
		groundedPointB.y = transform.position.y - mCollider2D.bounds.extents.y - GROUNDED_CAST_OFFSET;

        Collider2D[] hit = Physics2D.OverlapAreaAll(groundedPointA, groundedPointB, 1 << LayerMask.NameToLayer("Terrain"));

        List<Collider2D> hitsList = new List<Collider2D>();
        hitsList.AddRange(hit);
        for (int i = hitsList.Count - 1; i >= 0; i--)
        {
            if (hitsList[i].gameObject.tag == "OneSided")
            {
                if (Physics2D.GetIgnoreCollision(Collider2D, hitsList[i]))
                {
                    hitsList.RemoveAt(i);
                }
            }

        }
        hitsList.TrimExcess();
        hit = hitsList.ToArray();
        if (hit.Length > 0)
        {
            if (groundedPointA.y > hit[0].collider2D.bounds.max.y)
            {
                return true;
            }
            return false;
        }
        return false;
    }

	/// <summary>
	/// Probes from slightly outside the left edge (extents.x/6) to slightly inside it, covering the
	/// collider's height except a sliver at the bottom. Any non-one-sided terrain hit counts, with
	/// no height test.
	/// </summary>
	public bool IsLeftSideTouchingWall()
	{
		groundedPointA.x = transform.position.x - mCollider2D.bounds.extents.x - mCollider2D.bounds.extents.x / 6f;
		groundedPointA.y = (transform.position.y + mCollider2D.bounds.size.y / 2f);
		groundedPointB.x = transform.position.x - mCollider2D.bounds.extents.x + mCollider2D.bounds.extents.y/8f;
		groundedPointB.y = transform.position.y - mCollider2D.bounds.size.y / 2f + mCollider2D.bounds.extents.y/10f;

		Collider2D[] hit = Physics2D.OverlapAreaAll (groundedPointA, groundedPointB, 1<<LayerMask.NameToLayer("Terrain"));

        List<Collider2D> hitsList = new List<Collider2D>();
        hitsList.AddRange(hit);
        for (int i = hitsList.Count - 1; i >= 0; i--)
        {
            if (hitsList[i].gameObject.tag == "OneSided")
            {
                hitsList.RemoveAt(i);
            }

        }
        hitsList.TrimExcess();
        hit = hitsList.ToArray();
		if (hit.Length > 0)
		{
			return true;
		} 
		return false;
	}

    /// <summary>
    /// Mirror of IsLeftSideTouchingWall on the right side.
    /// </summary>
    public bool IsRightSideTouchingWall()
	{
		groundedPointA.x = transform.position.x + mCollider2D.bounds.extents.x + mCollider2D.bounds.extents.x / 6f;
		groundedPointA.y = (transform.position.y + mCollider2D.bounds.size.y / 2f);
		groundedPointB.x = transform.position.x + mCollider2D.bounds.extents.x - mCollider2D.bounds.extents.y/8f;
		groundedPointB.y = transform.position.y - mCollider2D.bounds.size.y / 2f + mCollider2D.bounds.extents.y/10f;
		Collider2D[] hit = Physics2D.OverlapAreaAll (groundedPointA, groundedPointB, 1<<LayerMask.NameToLayer("Terrain"));

        List<Collider2D> hitsList = new List<Collider2D>();
        hitsList.AddRange(hit);
        for (int i = hitsList.Count - 1; i >= 0; i--)
        {
            if (hitsList[i].gameObject.tag == "OneSided")
            {
                hitsList.RemoveAt(i);
            }

        }
        hitsList.TrimExcess();
        hit = hitsList.ToArray();
        if (hit.Length > 0)
		{
			return true;
		} 
		return false;
	}

	private void DebugDrawPointBox()
	{
		Vector3 topLeft = new Vector3 (this.groundedPointA.x, this.groundedPointA.y, this.transform.position.z);
		Vector3 bottomRight = new Vector3 (this.groundedPointB.x, this.groundedPointB.y, this.transform.position.z);
		Debug.DrawLine(topLeft, bottomRight, Color.yellow);
	}

    public bool GroundedThisFrameCheck()
    {
        if (IsLeftSideGrounded() || IsRightSideGrounded() || IsCenterGrounded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the full-edge strips on the left and right only, and is the sample LateUpdate stores
    /// for isOfficiallyGrounded.
    /// </summary>
    public bool EdgeGroundedThisFameCheck()
    {
        if (IsLeftSideGrounded(true) || IsRightSideGrounded(true))
        {
            return true;
        }
        return false;
    }

    public bool IsGrounded()
	{
        return GroundedThisFrameCheck();
	}

    /// <summary>
    /// Requires both the smoothed grounding result and a vertical velocity of exactly zero.
    /// </summary>
    public bool IsEdgeGrounded()
    {
        return isOfficiallyGrounded && mRigidbody2D.velocity.y == 0f;
    }

    /// <summary>
    /// Compares the current height with the height saved in the previous LateUpdate, so this is
    /// only meaningful after at least one LateUpdate has run.
    /// </summary>
    public bool IsFalling()
	{
		if (!this.IsGrounded ()) 
		{
			if (previousYPosition > this.transform.position.y)
			{
				return true;
			}
		}
		return false;
	}

	public bool FallingLastFrame()
	{
		return fallingPreviousFrame;
	}

	/// <summary>
	/// The facing value changes only when an animation controller is present; flipping zIndexFactor
	/// goes together with the 180° Y rotation.
	/// </summary>
	public void SetFacingLeft()
	{
		if (this.animationController) 
		{
			if (this.animationController.gameObject.transform.localRotation.y != 180f)
			{
				this.facing = -1;
				this.animationController.gameObject.transform.SetRotY(180f);
				this.animationController.zIndexFactor = -1f;
			}
		}
	}

	public void SetFacingRight()
	{
		if (this.animationController) 
		{
			if (this.animationController.gameObject.transform.localRotation.y != 0f)
			{
				this.facing = 1;
				this.animationController.gameObject.transform.SetRotY(0f);
				this.animationController.zIndexFactor = 1f;
			}
		}
	}

	public sbyte GetFacing()
	{
		return this.facing;
	}

	public Dictionary<ActorStateType, ActorState> ValidStates
	{
		get
		{
			return this.validStates;
		}
	}
	public StateCollection StateCollection 
	{
		get 
		{
			return this.stateCollection;
		}
	}

	public Vector2 GetLastValidPosition
	{
		get
		{
			return lastValidPosition;
		}
	}
	
	public Rigidbody2D Rigidbody2D
	{
		get
		{
			return this.mRigidbody2D;
		}
	}
	
	public Collider2D Collider2D
	{
		get
		{
			return this.mCollider2D;
		}
	}
	
	public Transform Transform
	{
		get
		{
			return this.transform;
		}
	}
	
	public AEAnimationControllerTk2dNew AnimationController
	{
		get
		{
			return this.animationController;
		}
	}

	public bool PauseInput {get; set;}

	/// <summary>
	/// Clamps to ±maxX; for example, 12 with a limit of 8 is stored as 8.
	/// </summary>
	public void SetInputVelocityX(float x, float maxX = Mathf.Infinity)
	{
		x = Mathf.Clamp ( x, -maxX, maxX);
		this.inputVelocity.x = x;
	}
	public void SetInputVelocityY(float y, float maxY)
	{
		y = Mathf.Clamp ( y, -maxY, maxY);
		this.inputVelocity.y = y;	
	}

	/// <summary>
	/// The setter assigns directly, with none of the clamping done by SetInputVelocityX and
	/// SetInputVelocityY.
	/// </summary>
	public Vector2 InputVelocity {
		get { return inputVelocity; }
		set { inputVelocity = value; }
	}

    public bool IsInTunnel
    {
        get
        {
            return isInTunnel;
        }
    }
}
