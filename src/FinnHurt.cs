/*
 * Hurt state for the hero, with priority 10. Initialize must store the hit before Enter, because
 * Enter reads it to set heavier gravity, knockback and stun. Knockback is applied once in
 * FixedUpdate, and wall and ceiling checks each stop motion at most once per hit. After the stun,
 * landing, LumpyMove or the A button ends the state, and Exit restores gravity and resumes Idle.
 */
using UnityEngine;

public class FinnHurt : ActorState 
{
	private float originalGravityScale;
	private float hurtingGravityScale = 2f;
	private Vector2 force = Vector2.zero;
	private Vector2 extraKnockbackVelocity;
	private float attackDirection;
	private float timeStunned; 
	private bool stunned; 
	private DamageEventArgs args;
	private bool applyForce;
	private bool wallHit; 
	private bool ceilingHit;
	
	public FinnHurt(Actor actor, Vector2 extraKnockback)
	{
		Priority = 10;
		StateType = ActorStateType.Hurt;
		Actor = actor;
		extraKnockbackVelocity = extraKnockback;
	}

	public override void Enter()
	{
		// The saved gravity scale is restored in Exit.
		originalGravityScale = Actor.Rigidbody2D.gravityScale;
		Actor.Rigidbody2D.gravityScale = hurtingGravityScale;
		Actor.Rigidbody2D.velocity = Vector2.zero;
		Actor.SetInputVelocityX(0, 0);
		Actor.AnimationController.Play("Hurt", true, true, true);
		// With no attack direction, Finn is pushed opposite his facing. Otherwise he is pushed
		// away from the attacker: at x 4 with the attacker at 6, the sign is -1, so a
		// HorizontalVelocity of 3 gives force.x of -3.
		if(args.AttackDirection == 0)
		{
			attackDirection = Actor.GetFacing() * -1;
		}
		else
		{
			attackDirection = Mathf.Sign(Actor.Transform.position.x - args.Object.transform.position.x);
		}
		force.x = args.HorizontalVelocity * attackDirection;
		force.y = args.VerticalVelocity; 
		if (force.x != 0 || force.y != 0)
			applyForce = true;
		if (args.StunDuration != 0)
		{
			stunned = true;
			timeStunned = Time.time;
		}
		wallHit = false;
		ceilingHit = false;
		string[] hurtSound = new string[] {"sfx_character_finn_hurt1", "sfx_character_finn_hurt2"};
		Audio.PlaySoundEffect(hurtSound[Random.Range(0, hurtSound.Length)]);
	}
	
	public override void Update()
	{
		// Stun expires once StunDuration seconds have passed since Enter.
		if(stunned && timeStunned + args.StunDuration <= Time.time)
		{
			stunned = false;
		}
		if(!stunned)
		{
			if(Actor.IsGrounded() || Actor.StateCollection.Contains(ActorStateType.LumpyMove))
			{
				Actor.StateCollection.Remove(this);
			}
		}
	}

	public void Initialize(DamageEventArgs args)
	{
		this.args = args;
	}
	
	public override void ProcessInput()
	{
		if(stunned)
		{
			// All input is consumed while hurt, so only A can act and only after the stun.
			Controls.ConsumeAll();
		}
		else
		{
			if(Controls.ButtonPressed(ControlButton.AButton, true))
			{
				Actor.StateCollection.Remove(this);
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
				((JumpC)Actor.ValidStates[ActorStateType.Jump]).JumpStart(true, true, true);
			}
			Controls.ConsumeAll();
		}
	}

	public override void FixedUpdate()
	{
		if(applyForce)
		{
			// The extra knockback is added on top of the hit's own push.
			Actor.Rigidbody2D.velocity = force + extraKnockbackVelocity;
			Actor.InputVelocity = force + extraKnockbackVelocity;
			applyForce = false;
		}
		if(!wallHit)
		{
			CheckForWallObstacles();
		}
		if(!ceilingHit)
		{
			CheckForCeilingObstacles();
		}
	}

	private void CheckForWallObstacles()
	{
		// The box reaches 0.3 units past each side and stops 0.1 short of the top and bottom, so
		// the floor below does not count as a wall.
		Vector2 TopLeftCorner = new Vector2(
			Actor.Collider2D.bounds.min.x - 0.3f, 
			Actor.Collider2D.bounds.max.y - 0.1f);
		Vector2 BottomRightCorner = new Vector2(
			Actor.Collider2D.bounds.max.x + 0.3f, 
			Actor.Collider2D.bounds.min.y + 0.1f);
		
		Debug.DrawLine((Vector3)TopLeftCorner, (Vector3)BottomRightCorner, Color.magenta);
		Collider2D[] hit = Physics2D.OverlapAreaAll(TopLeftCorner, BottomRightCorner,
		                                            LayerMask.GetMask("Terrain"));
		foreach(Collider2D terrainObj in hit)
		{
			if(terrainObj != null)
			{
				wallHit = true;
				Actor.SetInputVelocityX(0, 0);
			}
		}
	}

	private void CheckForCeilingObstacles()
	{
		// The box is inset 0.1 from each side and runs from 0.2 above the feet to 0.3 above the
		// head.
		Vector2 TopLeftCorner = new Vector2(
			Actor.Collider2D.bounds.min.x + 0.1f, 
			Actor.Collider2D.bounds.max.y + 0.3f);
		Vector2 BottomRightCorner = new Vector2(
			Actor.Collider2D.bounds.max.x - 0.1f, 
			Actor.Collider2D.bounds.min.y + 0.2f);
		
		Debug.DrawLine((Vector3)TopLeftCorner, (Vector3)BottomRightCorner, Color.cyan);
		Collider2D[] hit = Physics2D.OverlapAreaAll(TopLeftCorner, BottomRightCorner,
		                                            LayerMask.GetMask("Terrain"));
		foreach(Collider2D terrainObj in hit)
		{
			if(terrainObj != null)
			{
				ceilingHit = true;
				Actor.Rigidbody2D.velocity = Vector2.zero;
			}
		}
	}

	public override void Exit()
	{
		stunned = false;
		applyForce = false;
		// Exit undoes Enter: it restores gravity, zeroes both velocities and resumes Idle.
		Actor.Rigidbody2D.gravityScale = originalGravityScale;
		Actor.Rigidbody2D.velocity = Vector2.zero;
		Actor.InputVelocity = Vector2.zero;
		Actor.ResumeState(ActorStateType.Idle);
	}
}
