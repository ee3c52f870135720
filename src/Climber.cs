/*
 * Moves the player along Climbable-layer vines in one of eight directions while the States flags
 * allow it, and drives the up and down arrow sprites that show when climbing is possible.
 * StartClimbing sets the Climbing flag. From then on Update keeps gravity and its ground check off
 * each frame, stops upward motion at the top of a vine, and calls MovePlayer. MovePlayer writes
 * the climb velocity into Transform2D and, when choppyClimbing is on, alternates movement and
 * pause phases on two timers. SetDirection supplies the direction and re-arms movement, while
 * jumping, getting hurt or leaving the vines ends the climb through CancelClimbing.
 */
using UnityEngine;
using System.Collections;

public class Climber: MonoBehaviour
{
	public string climbingAnimation;
	[HideInInspector]
	public bool allowedToClimb;
	public float climbingSpeed;								// The speed the player is climbins
	/// <summary>
	/// Copy of climbingSpeed taken in Start; the choppy pause phase writes it back into
	/// climbingSpeed.
	/// </summary>
	private float originalClimbingSpeed;
	
	public bool choppyClimbing;								// Enables/Disables choppy climbing
	private bool climbingPaused;							// Checks if player is stopping out of a chopping climb
	public float delayBetweenPause,							// Delay between the end of climbing and the pause of climbing
	pauseTime,												// The amount of time for the climbing to be paused
	latchOnDelay;											// The delay before the player can jump off of a climb

	public bool allowAlternateJumping,						// Enable/disable a alternate way to climb off a vine (not just jump)
	allowClimbingSlow;										// Enable/disable slow climbing towards the end of the vine
	
	public float preDashDelay,								// A delay for when a dash of the vine is inputted and the dash actually happens
	postDashDelay;											// A delay after inputting the dash where no player input is allowed
	
	public int numOfFinalFramesToBeSlowed;					// Appies to allowClimbingSlow, this number determines when this effect will apply, depending on how close the player is to the top of the vine
	
	public float vineCheckUpRayOffset;						// Offset for the ray that checks for vines above the players
	
	//===============Misc Variables=================
	private bool overVines;									// Determines if the player is over a transparent climbing vine, enables/disables the arrow
	private bool climbing;									// Determines if the player is climbing or not
	private bool moving;									// Determines if the player is moving on a vine or not
	private bool restrictedClimbing;						// Vines that are tagged as restrictedClimbing are vines that have less directions
	private Vector2 direction;								// The direction the player is currently climbing
	private float angleOfMovement;							// Determines the angle the player is climbing
	public float climbDirections = 8;						// Variable to determines how many directions the player can climb
	private	float	maxJSDist	=	3.5f;
	private	bool	vinesAbovePlayer;						// Determines if there are vines directly above the player's head
	
	//=================Components==================
	private States			mStates;
	private Transform2D		mTransform;
	private Collider2D		mCollider;
	private Gravity			mGravity;
	
	private AEAnimationControllerTk2d animator;
	
	//=================Arrows=================
	private GameObject upArrow, 
						downArrow;					// Game Object Pointers for the up and down arrows
	private tk2dSprite 	upArrowSprite,			
						downArrowSprite;				// Tk2dSprite pointers for the up and down arrows
	
	//================Distances================
	private Vector2 currentJSDist,
	currentClimbVelocity;							// Current up, down, left, and right speed the Player is currently moving
	
	
	
	//===========Timers==========
	private	float	delayPauseTimer,							 // Timer to track the time between pausing out of the climb
	pauseTimer,										 // The length of the pause out of a climb
	latchOnTimer,									 // Not currently in use
	timeLeftOnTimer;								 // Time left on the current choppy climbing timer when paused
	

	
	/// <summary>
	/// Caches sibling components, taking the collider as a BoxCollider2D, and looks the arrows up
	/// by name, so objects named UpArrow and DownArrow must exist in the scene before this runs;
	/// both arrows start hidden.
	/// </summary>
	void Start ()
	{
		//Grab it, don't wanna screw about with it in the inspector
		mStates = gameObject.GetComponent<States>();
		mTransform = gameObject.GetComponent<Transform2D>();
		mCollider = gameObject.GetComponent<BoxCollider2D>();
		mGravity = gameObject.GetComponent<Gravity>();
		animator = GetComponentInChildren<AEAnimationControllerTk2d>();
		
		//Find the up and down arrows
		upArrow			= GameObject.Find("UpArrow");
		downArrow = GameObject.Find("DownArrow");
		
		//Set the Sprite pointers
		upArrowSprite = upArrow.GetComponent<tk2dSprite>();
		downArrowSprite = downArrow.GetComponent<tk2dSprite>();
		
		HideUpArrow();
		HideDownArrow();

		originalClimbingSpeed = climbingSpeed;
	}
	
	
//--------------------------------------------------------------------------------------*/
//				   StartClimbing(..) & CancelClimbing(..)	    
//--------------------------------------------------------------------------------------*/
	//Start climbing a rope
	public void StartClimbing()
	{
		//After this, call the player's climb method and get to it.
		
		mStates.Add(StateFlags.Climbing);
		// Entering the climb clears InAir and sets moving, so the first Update on the vine already
		// calls MovePlayer.
		mStates.Remove(StateFlags.InAir);
		climbing	= true;
		moving		= true;
				
		// The up arrow's collider stays off for the whole climb; Update only turns it back on when
		// the player is over vines and not climbing.
		upArrow.collider.enabled = false;
		
		//Show the down arrow
		ShowDownArrow();
		
		climbingPaused = false;
		// The timers restart from this frame, so every climb begins with a full movement phase of
		// delayBetweenPause seconds before its first choppy pause.
		delayPauseTimer = EnhancedTime.TimeAtBeginningOfFrame + delayBetweenPause;
		pauseTimer = EnhancedTime.TimeAtBeginningOfFrame + pauseTime;
		latchOnTimer = EnhancedTime.TimeAtBeginningOfFrame + latchOnDelay;
		
		//This is for when the player is in the air and "grabs" the vine
		if(!mStates.CurrentHas(StateFlags.OnGround))
			StartCoroutine("LatchOnDelay");
		
		
		if( climbingAnimation != string.Empty)
			animator.Play(climbingAnimation, false, true, true);
	}
	
	//This is here so some animation can take place, if not, player set back to normal
	public void CancelClimbing()
	{
		// Only clears the flag and the down arrow; velocity is left as it is, and gravity is not
		// switched back on here.
		mStates.Remove(StateFlags.Climbing);
		
		climbing = false;
		
		HideDownArrow();

	}
	
	
//--------------------------------------------------------------------------------------*/
//						Update		    
//--------------------------------------------------------------------------------------*/
	void Update()
	{
		/*------------------------------------------------------------*/
		//					   Add State Checks
		/*------------------------------------------------------------*/
		
		if (mStates.CurrentHas(StateFlags.Climbing))
		{
			// Repeated every frame while Climbing is set, so gravity and its ground check stay off
			// for the whole climb.
			mGravity.DisableGravity();
			mGravity.DisableGroundCheck();
		}
		
		//This section of code has to do with where player can and can't climb
		if(((mStates.CurrentHas(StateFlags.Jumping) && !mStates.CurrentHas(StateFlags.Climbing)) || 
			mStates.CurrentHas(StateFlags.Stunned) ||
			mStates.CurrentHas(StateFlags.Attacking) ||
			mStates.CurrentHas(StateFlags.Hurting) ||
			mStates.CurrentHas(StateFlags.KnockedBack)))
		{
			// Any of these action states both blocks starting a climb and ends one in progress;
			// a jump while climbing is left to the jump handling further down.
			allowedToClimb = false;
			if(mStates.CurrentHas(StateFlags.Climbing))
				CancelClimbing();
		}
		else
			allowedToClimb = true;
		
		
		/*------------------------------------------------------------*/
		//					  Handles the arrow up
		/*------------------------------------------------------------*/

		RaycastHit2D upRay =  Physics2D.Raycast((Vector2)transform.position, Vector2.right, 1f, 1<<LayerMask.NameToLayer("Climbable"));
		
		// A one-unit ray from the player's position against the Climbable layer decides whether
		// the player counts as over vines. While climbing, a hit leaves overVines unchanged and a
		// miss clears it, which ends the climb further down.
		if(upRay.collider != null)
		{
			if(!climbing )
			{
				overVines = true;
				ShowUpArrow();
				upArrow.collider.enabled = true;
				
			}
		}
		else if (upRay.collider == null)
		{
			overVines = false;
			HideUpArrow();
			upArrow.collider.enabled = false;
		}
		
		//This stops some bugs
		if(!allowedToClimb)
			return;
	//--------------------------------------------------------------
		if(mStates.CurrentHas(StateFlags.Climbing) && overVines)
		{
			// This second ray starts just above the top of the collider (half its height plus
			// vineCheckUpRayOffset) and reaches half a unit up, looking for more vine over the
			// player's head.
			Vector2 upRayOrigin = new Vector2(transform.collider2D.transform.position.x, transform.collider2D.transform.position.y + mCollider.bounds.extents.y + vineCheckUpRayOffset);
			RaycastHit2D upRay2 =  Physics2D.Raycast(upRayOrigin, Vector2.up, .5f, 1<<LayerMask.NameToLayer("Climbable"));
			Debug.DrawRay(upRayOrigin, Vector2.up * .5f, Color.green);
			if(upRay2.collider == null)
			{
				vinesAbovePlayer = false;
				// Without vine above, the upward part of the direction is dropped: up becomes no
				// motion, (1,1) becomes right and (-1,1) becomes left, so the player can't climb
				// past the top but can still move sideways.
				if(Direction == Vector2.up)
					Direction = Vector2.zero;
				
				if(Direction == Vector2.one)
					Direction = Vector2.right;
			
				if(Direction == new Vector2(-1f,1f))
					Direction = -Vector2.right;
			}
			else if (upRay2.collider != null)
				vinesAbovePlayer = true;
			
			// MovePlayer only runs after SetDirection has set moving and once the latch-on delay
			// has given CanJump back; while CanJump is missing the player is held still and any
			// jump request is dropped.
			if(moving && mStates.CurrentHas(StateFlags.CanJump))
				MovePlayer();
			else if(!mStates.CurrentHas(StateFlags.CanJump))
			{
				mStates.Remove(StateFlags.Jumping);
				StopMovementClimbing();
			}
		}
		else if(mStates.CurrentHas(StateFlags.Climbing) && !overVines)
			CancelClimbing();
		
//--------------------------------------------------------------
		if(mStates.CurrentHas(StateFlags.Jumping) && mStates.CurrentHas(StateFlags.Climbing))
		{
			// With allowAlternateJumping a jump calls Dash instead of leaving the vine; either
			// way, a jump while climbing straight down drops the player off as a non-jump fall.
			if(!allowAlternateJumping)
				CancelClimbing();
			else if(allowAlternateJumping)
				Dash();
			
			if(Direction == -Vector2.up)
			{
				StopMovementClimbing();
				mStates.Remove(StateFlags.Jumping);
				mStates.Add(StateFlags.FallingNonJump);
				CancelClimbing();
			}
			
		}
		// Runs even when not climbing, keeping the Climbing flag and the down arrow cleared
		// whenever the player is off the ground.
		if (!mStates.CurrentHas(StateFlags.Climbing) && !mStates.CurrentHas(StateFlags.OnGround) )
			CancelClimbing();
		
	}
	
	
	/// <summary>
	/// Started only when the vine is grabbed in mid-air: CanJump is withheld for latchOnDelay
	/// seconds, which makes Update hold the player on the vine and swallow jumps for that time.
	/// </summary>
	IEnumerator LatchOnDelay()
	{
		mStates.Remove(StateFlags.CanJump);
		yield return new WaitForSeconds(latchOnDelay);
		mStates.Add(StateFlags.CanJump);
	}
	
	
//--------------------------------------------------------------------------------------*/
//						Movement af a Player on a Climbable		    
//--------------------------------------------------------------------------------------*/
	void MovePlayer()
	{
		// Resumes the climb animation if PauseClimbing paused it.
		if( climbingAnimation != string.Empty && !animator.IsClipPlaying(climbingAnimation))
			animator.Resume();		
		
		
		// Direction is not normalised, so diagonals come out longer: with climbingSpeed 2, (1,1)
		// gives (2,2), about 2.83 long, which ClampMagnitude cuts to (1.41,1.41) so every
		// direction moves at the same speed.
		currentClimbVelocity	= Direction * climbingSpeed;
		
		//Limits the current velocity to the max speed of x/y
		currentClimbVelocity = Vector2.ClampMagnitude(currentClimbVelocity, climbingSpeed);
		
		//Move 'em
		mTransform.CurrentVelocity	= currentClimbVelocity;

		
		
		
		//==================Choppy Climbing===================
		if(choppyClimbing)
		{
			// The velocity above is already set for this frame. The pause phase zeroes it again
			// and clears moving, so a pause only counts down on frames where SetDirection has
			// re-armed movement.
			if(climbingPaused)
			{
				StopMovementClimbing();
				// While paused, the movement-phase deadline is pushed forward every frame, so the
				// next movement phase lasts a full delayBetweenPause from the moment the pause
				// ends.
				delayPauseTimer = EnhancedTime.TimeAtBeginningOfFrame + delayBetweenPause;
				climbingSpeed = originalClimbingSpeed;
				// A value left by PauseClimbing resumes the interrupted phase instead of starting
				// a fresh one: paused with 0.15 s of pause to go, pauseTimer becomes now + 0.15.
				if (timeLeftOnTimer > 0)
				{
					pauseTimer = EnhancedTime.TimeAtBeginningOfFrame + timeLeftOnTimer;
					timeLeftOnTimer = 0;
				}
				
				if (EnhancedTime.TimeAtBeginningOfFrame > pauseTimer)
					climbingPaused = false;
			}			
			else if (!climbingPaused)
			{
				// Mirror of the pause branch: the pause deadline keeps sliding forward while
				// moving, and the phase flips once delayBetweenPause has run out. With
				// delayBetweenPause 0.5 and pauseTime 0.2, the player climbs about 0.5 s, stops
				// about 0.2 s, and repeats.
				pauseTimer = EnhancedTime.TimeAtBeginningOfFrame + pauseTime;
				
				if (timeLeftOnTimer > 0)
				{
					delayPauseTimer = EnhancedTime.TimeAtBeginningOfFrame + timeLeftOnTimer;
					timeLeftOnTimer = 0;
				}
				
				if (EnhancedTime.TimeAtBeginningOfFrame > delayPauseTimer)
					climbingPaused = true;
				
			}
		
		
		}
	}
	
	/// <summary>
	/// Freezes the choppy cycle from outside: stores how long the current phase had left in
	/// timeLeftOnTimer, which the next MovePlayer call turns back into a deadline.
	/// </summary>
	public void PauseClimbing()
	{
		StopMovementClimbing();
		if ( climbingPaused )
			timeLeftOnTimer = pauseTimer - EnhancedTime.TimeAtBeginningOfFrame;
		else if (!climbingPaused)
			timeLeftOnTimer = delayPauseTimer - EnhancedTime.TimeAtBeginningOfFrame;
		
		if( climbingAnimation != string.Empty && animator.IsClipPlaying(climbingAnimation))
			animator.Pause();		
	}
	
	/// <summary>
	/// Velocity is only zeroed while climbing without a jump, so a jump's launch velocity is never
	/// overwritten; moving is cleared either way, and MovePlayer stays idle until SetDirection sets
	/// it again.
	/// </summary>
	public void StopMovementClimbing()
	{
		if(!mStates.CurrentHas(StateFlags.Jumping) && mStates.CurrentHas(StateFlags.Climbing))
		{
			mTransform.CurrentVelocity = Vector2.zero;
		}
		moving = false;
	}
	
	
//--------------------------------------------------------------------------------------*/
//						Jumping out of a Climbable		    
//--------------------------------------------------------------------------------------*/
	
	void Dash()
	{
		Vector2 dir = Direction;
	}
	
	public bool Climbing
	{
		get{return climbing;}
		set{climbing = value;}
	}
	
	public Vector2 Direction
	{
		get{return direction;}
		set{direction = value;}
	}
	public bool AllowedToClimb
	{
		get { return allowedToClimb;}
		set { allowedToClimb = value;}
	}
	//Eight-way angle
	public void SetDirection(int angle)
	{
		// Takes degrees counter-clockwise from the right; the diagonals are unnormalised (±1,±1)
		// vectors that MovePlayer later clamps. Any other angle leaves Direction as it was but
		// still sets moving, so the last direction is repeated.
		switch (angle)
		{
		case 0:
			Direction = Vector2.right;
			break;
		case 45:
			Direction = new Vector2(1,1);
			break;
		case 90:
			Direction = Vector2.up;
			break;
		case 135:
			Direction = new Vector2(-1,1);
			break;
		case 180:
			Direction = -Vector2.right;
			break;
		case 225:
			Direction = new Vector2(-1, -1);
			break;
		case 270:
			Direction = new Vector2(0, -1);
			break;
		case 315:
			Direction = new Vector2(1, -1);
			break;
		}
		moving = true;
	}
	
	public void ShowUpArrow()
	{
		upArrow.renderer.enabled = true;
	}
	
	public void HideUpArrow()
	{
		upArrow.renderer.enabled = false;
	}
	
	public void ShowDownArrow()
	{
		downArrow.renderer.enabled = true;
	}
	
	public void HideDownArrow()
	{
		downArrow.renderer.enabled = false;
	}
}
