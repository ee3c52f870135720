/*
 * Moves a character every frame and keeps its movement state flags in step with how it actually
 * moved. Awake caches the Transform, CollisionResolver, States and a child
 * AEAnimationControllerTk2d, and all of them must be present. The ApplyVelocityUpdate coroutine
 * starts in Start when startEnabled is set, or later through StartCoroutine(). Each frame it moves
 * the object by currentVelocity plus minimumVelocity and runs collision detection. It then
 * compares the new world position with the one saved at the end of the previous frame, and sets or
 * clears OnGround-related, air, idle and running flags from that comparison.
 */
using UnityEngine;
using System.Collections;

public class Transform2D : MonoBehaviour
{
	[SerializeField]
	private bool startEnabled;

	[SerializeField]
	private Vector2 currentVelocity = Vector2.zero;
	private Vector2 finalVelocity = Vector2.zero;
	private Vector2 minimumVelocity = Vector2.zero;
	/// <summary>
	/// Holds the last non-zero minimum velocity, so the loop can tell when the minimum has dropped.
	/// </summary>
	private Vector2 minAboveZero = Vector2.zero;
	private Vector2 maximumVelocityEver = Vector2.zero;
	private Vector2 previousVelocity = Vector2.zero;

	[SerializeField]
	private Vector2 currentDirection = Vector2.zero;
	private Vector2 previousDirection = Vector2.zero;
	private Vector2 previousPosition = Vector2.zero;

	[SerializeField]
	private int facing = 1;
	[SerializeField]
	private int previousFacing = -1;
	
	private Transform mTransform;
	private CollisionResolver mCollisionResolver;


	private States mState;
	private AEAnimationControllerTk2d animator;

	[SerializeField]
	private string idleAnimation = string.Empty;

	public void Awake()
	{
		mTransform = GetComponent<Transform>();
		mCollisionResolver = GetComponent<CollisionResolver>();
		mState = GetComponent<States>();
		animator = GetComponentInChildren<AEAnimationControllerTk2d>();
		// The child lookup is used without a null check here, so Awake fails unless a child
		// AEAnimationControllerTk2d exists.
		animator.returnToDefault = false;
	}

	public void Start()
	{
		if(startEnabled)
		{
			 StartCoroutine();
		}
	}

	public void StartCoroutine()
	{
		// Started by name, so StopCoroutine with the same string can stop it.
		StartCoroutine("ApplyVelocityUpdate");
	}

	public IEnumerator ApplyVelocityUpdate()
	{
		while(true)
		{
			if(minimumVelocity.magnitude > Vector2.zero.magnitude)
			{
				minAboveZero = minimumVelocity;
			}
			// When the minimum shrinks, the lost part carries over into currentVelocity. For
			// example, if the minimum goes from (2,0) to (0,0), then minAboveZero is (2,0),
			// currentVelocity gains (2,0) and minAboveZero becomes (0,0). Speed is kept, not lost.
			if(minimumVelocity.magnitude < minAboveZero.magnitude)
			{
				currentVelocity += (minAboveZero - minimumVelocity);
				minAboveZero = minimumVelocity;
			}
			
			finalVelocity = currentVelocity + minimumVelocity;
			// Writes local position and resets local z to 0. The later position checks use world
			// position.
			mTransform.localPosition = new Vector3(mTransform.localPosition.x + finalVelocity.x * EnhancedTime.DeltaTimeScaled, 
		                                          mTransform.localPosition.y + finalVelocity.y * EnhancedTime.DeltaTimeScaled);
		
			//Correct playing Direction
			Vector2 normDirection = (-(previousPosition - CurrentPosition)).normalized;
			// Points from last frame's saved position to the current one. If the object did not
			// move, normalized gives the zero vector. On the first frame previousPosition is still
			// the origin.
			CurrentDirection = normDirection;
		

			//Detect Collisions
			mCollisionResolver.CollisionDetection();
		//Special States
		if(mState.CurrentHas(StateFlags.OnGround))
		{
			// A grounded frame that follows Falling or FallingNonJump clears the air flags and
			// sets Landed. The next grounded frame removes Landed, so with no other writer Landed
			// lasts one frame.
			if(mState.CurrentHas(StateFlags.Falling) || mState.CurrentHas(StateFlags.FallingNonJump))
			{
				mState.Add(StateFlags.Landed);
				mState.Remove(StateFlags.Falling);
				mState.Remove(StateFlags.FallingNonJump);
				mState.Remove(StateFlags.InAir);
				mState.Remove(StateFlags.Jumping);
			}
			else if(mState.CurrentHas(StateFlags.Landed))
			{
				mState.Remove(StateFlags.Landed);
			}
			
			if(mState.CurrentHas(StateFlags.InAir))
			{
				mState.Remove(StateFlags.InAir);
			}
		}
		
		// This runs after the ground block. A frame that rises, even from the ground, sets InAir
		// again and clears Idle and both falling flags, unless the character is Climbing.
		if(CurrentPosition.y > PreviousPosition.y && !mState.CurrentHas(StateFlags.Climbing))
		{
			mState.Add(StateFlags.InAir);
			mState.Remove(StateFlags.Idle);
			mState.Remove(StateFlags.Falling);
			mState.Remove(StateFlags.FallingNonJump);
		}
			
		else if(CurrentPosition.y < PreviousPosition.y && !mState.CurrentHas(StateFlags.OnGround) && !mState.CurrentHas(StateFlags.Climbing))
		{
			if(mState.CurrentHas(StateFlags.Jumping) && !mState.CurrentHas(StateFlags.Climbing))
			{
				mState.Add(StateFlags.Falling);
			}
			else if (!mState.CurrentHas(StateFlags.Jumping) && !mState.CurrentHas(StateFlags.Climbing))
			{
				mState.Add(StateFlags.FallingNonJump);
			}
			mState.Add(StateFlags.InAir);
			mState.Remove(StateFlags.Jumping);
		}
		
		// Exact equality means only a frame with no movement at all qualifies. The !Idle test
		// queues the idle animation once per still stretch, not every frame.
		if(CurrentPosition == PreviousPosition && animator != null && !mState.CurrentHas(StateFlags.Landed) &&
		   !mState.CurrentHas(StateFlags.InAir) && !mState.CurrentHas(StateFlags.Attacking) && !mState.CurrentHas(StateFlags.Stunned) &&
		   !mState.CurrentHas(StateFlags.Hurting) && !mState.CurrentHas(StateFlags.Falling) && !mState.CurrentHas(StateFlags.FallingNonJump) &&
		   !mState.CurrentHas(StateFlags.Charging) && !mState.CurrentHas(StateFlags.Idle))
		   {
			  mState.Add(StateFlags.Idle); 
			  	animator.AddToQueue(idleAnimation, false, true);
		   }
		
		// This is an exact float compare on x alone: any sideways change clears Idle, and no
		// sideways change clears Running.
		if(CurrentPosition.x != PreviousPosition.x)
		{
			mState.Remove(StateFlags.Idle);
		}
		else if(CurrentPosition.x == PreviousPosition.x)
		{
			mState.Remove(StateFlags.Running);
		}
		
		// Stored in world space to match CurrentPosition for next frame's comparisons.
		previousPosition = new Vector2(mTransform.position.x, mTransform.position.y);
		PreviousDirection = CurrentDirection;
		
		yield return null;
		}
	}
	
	public Vector2 PreviousVelocity
	{
		get { return previousVelocity; }
		set { previousVelocity = value; }
	}
	public Vector2 CurrentVelocity
	{
		get { return currentVelocity; }
		set { currentVelocity = value;
			// Every assignment also copies the new value into maximumVelocityEver.
			maximumVelocityEver = currentVelocity; }
	}
	public Vector2 MinimumVelocity
	{
		get { return minimumVelocity; }
		set { minimumVelocity = value; }
	}
	
	public Vector2 PreviousDirection
	{
		get { return previousDirection; }
		set { previousDirection = value; }
	}
	
	public Vector2 CurrentDirection
	{
		get { return currentDirection; }
		set { currentDirection = value; }
	}
	
	public Vector2 CurrentPosition
	{
		get { return new Vector2(mTransform.position.x, mTransform.position.y);}
		// Setting a position also sets world z to 0.
		set { Vector2 tempPosition = value; mTransform.position = new Vector3 (tempPosition.x, tempPosition.y, 0); }
	}
	
	public Vector2 PreviousPosition
	{
		get { return previousPosition; }
	}
	
	public int Facing
	{
		get { return facing; }
		set { facing = value; }
	}
	
	public int PreviousFacing
	{
		get { return previousFacing; }
		set { previousFacing = value; }
	}
}
