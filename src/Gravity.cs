/*
 * Adds downward acceleration to the Transform2D velocity each frame, capped at a terminal speed.
 * When gravity is off but the ground check is on, it instead probes below the collider for Ground
 * and turns gravity back on once nothing is there. Both flags start on in Awake; other components
 * switch them off, as climbing does every frame. While gravity is on the OnGround flag is removed
 * every frame, and only the ground-check branch sets it.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
	[SerializeField]
	private	float	strength;
	[SerializeField]
	private	float	terminalVelocity;
	
	private	Transform2D		mTransform;
	
	private	Collider2D	mCollider2D;
	
	private States mStates;
	
	private	bool	isGravityEnabled	=	false;
	private	bool	isGroundCheckEnabled = false;

	[SerializeField]
	private float gravityScale = 1f;
	
	public void Awake()
	{
		mTransform	=	GetComponent<Transform2D>();
		mCollider2D	=	GetComponent<Collider2D>();
		mStates = GetComponent<States>();
		EnableGravity();
		EnableGroundCheck();
	}
	
	public void Update()
	{
		//Utility's RayCollide is funky at best, don't use it.
		//The hacked way
		if(!isGravityEnabled && isGroundCheckEnabled)
		{
			// Two 0.25-unit rays go down from the bottom edge, 0.15 in from each side, so standing
			// on either edge counts as grounded.
			float distance = .25f;
			Vector2 checkRightCast = new Vector2(mTransform.CurrentPosition.x + mCollider2D.bounds.extents.x - .15f, 
												 mTransform.CurrentPosition.y - mCollider2D.bounds.extents.y);
			
			Vector2 checkLeftCast = new Vector2(mTransform.CurrentPosition.x - mCollider2D.bounds.extents.x + .15f, 
												 mTransform.CurrentPosition.y - mCollider2D.bounds.extents.y);
			
			RaycastHit2D distanceLeftDown = Physics2D.Raycast(checkLeftCast, - Vector2.up, distance, 1<<LayerMask.NameToLayer("Ground"));
			RaycastHit2D distanceDown = Physics2D.Raycast(checkRightCast, - Vector2.up, distance, 1<<LayerMask.NameToLayer("Ground"));
			
			Debug.DrawRay(checkLeftCast, -Vector2.up * distance, Color.red);
			
			Debug.DrawRay(checkRightCast, -Vector2.up * distance, Color.red);
			
			// Both rays missing means the floor is gone: checking stops and falling starts.
			if(distanceLeftDown.collider == null && distanceDown.collider == null)
			{
				DisableGroundCheck();
				EnableGravity();
			}
			//Still on the ground
			if(distanceLeftDown.collider != null || distanceDown.collider != null)
			{
				mStates.Add(StateFlags.OnGround);
			}
		}
		else if (isGravityEnabled)
		{	
			Vector2	currentVelocity	=	mTransform.CurrentVelocity;
			// With strength 30, gravityScale 1 and a 0.02 s frame, vertical speed drops by 0.6 per
			// frame; gravityScale scales the cap too, so terminalVelocity 10 with scale 0.5 limits
			// the fall to 5.
			currentVelocity.y +=	-(strength*EnhancedTime.DeltaTimeScaled) * gravityScale;
			
			if(currentVelocity.y < -terminalVelocity * gravityScale)
			{
				currentVelocity.y = -terminalVelocity * gravityScale;
			}
		
			mTransform.CurrentVelocity = currentVelocity;
			mStates.Remove(StateFlags.OnGround);
		}
	}
	
	public void EnableGravity()
	{
		isGravityEnabled	= true;
	}
	
	public void DisableGravity()
	{
		isGravityEnabled	= false;
	}
	
	public	bool	IsGravityEnabled
	{
		get	{	return	isGravityEnabled;	}
	}
	
	public void DisableGroundCheck()
	{
		isGroundCheckEnabled = false;
	}
	
	public void EnableGroundCheck()
	{
		isGroundCheckEnabled = true;
	}

	public float GravityScale
	{
		get{return gravityScale;}
		set{gravityScale = value;}
	}
}
