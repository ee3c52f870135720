/*
 * Runs the cat's melee attack as a timed sequence. After InitializeAttack, the cat turns toward
 * the target for initialAttackDelay seconds. It then dashes through the Move state to a point
 * beside the target, plays the Attack animation, and checks for a hit on frame 10. Update advances
 * whichever phase flag is set, and the behavior removes itself once the hit check is done.
 */
using UnityEngine;

public class DoodleCatAttack : AIActorBehavior
{
	private DoodleCatAttackProperties properties;
	private DoodleCatAIActor catActor;
	private Transform attackTarget;
	/// <summary>
	/// The dash target is refreshed only while facing during the delay, so the cat dashes to where
	/// the target stood when the delay ended.
	/// </summary>
	private Vector3 finalAttackPosition;
	private bool settingUpAttack;
	private bool movingToTarget;
	private bool attacking;
	private float initialAttackDelayTimer;
	public DoodleCatAttack(Actor actor, DoodleCatAttackProperties newProperties)
	{
		this.Priority = 3;
		this.properties = newProperties;
		this.AIBehaviorType = AIBehavior.Melee;
		Actor = actor;
		catActor = (DoodleCatAIActor)actor;
	}

	public override void Exit()
	{
		// Runs whenever this behavior leaves the collection, including its own removal after the
		// hit check.
		catActor.AttackExecuted();
		base.Exit();
	}

	public override void Update()
	{
		if(settingUpAttack && EnhancedTime.TimeAtBeginningOfFrame < initialAttackDelayTimer)
		{
			FaceTarget();
		}
		if(settingUpAttack && EnhancedTime.TimeAtBeginningOfFrame > initialAttackDelayTimer)
		{
			settingUpAttack = false;
			movingToTarget = true;
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
		}
		if(movingToTarget)
		{
			MoveTowardTarget();
		}
		base.Update();
	}

	public void InitializeAttack(Transform target)
	{
		Debug.Log("Attack Initialized");
		attackTarget = target;
		// The deadline is in game time: a delay of 0.5 started at time 10 means the cat faces the
		// target until 10.5 and then dashes.
		initialAttackDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.initialAttackDelay;
		settingUpAttack = true;
		movingToTarget = false;
		attacking = false;
	}

	private void FaceTarget()
	{
		Debug.Log("Facing target");
		// The stop point sits 2.67 units from the target on the cat's side, so the cat halts
		// beside the target rather than on it. If both share the same x, the previous point is
		// kept.
		if(attackTarget.position.x < Actor.transform.position.x)
		{
			Actor.SetFacingLeft();
			finalAttackPosition = attackTarget.position;
			finalAttackPosition.x += 2.67f;
		}
		else if(attackTarget.position.x > Actor.transform.position.x)
		{
			Actor.SetFacingRight();
			finalAttackPosition = attackTarget.position;
			finalAttackPosition.x -= 2.67f;
		}
	}

	private void MoveTowardTarget()
	{
		Debug.Log("Move Toward Target");
		// Within 3 units of the stop point, Move is removed and velocity and input are zeroed so
		// the cat does not slide before striking.
		if(Vector3.Distance(finalAttackPosition, Actor.transform.position) < 3f)
		{
			Actor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
			Actor.Rigidbody2D.velocity = Vector2.zero;
			Actor.SetInputVelocityX(0, 0);
			movingToTarget = false;
			StartAttack();
			if(finalAttackPosition.x < Actor.transform.position.x)
			{
				Actor.SetFacingLeft();
			}
			else if(finalAttackPosition.x > Actor.transform.position.x)
			{
				Actor.SetFacingRight();
			}
		}
		else
		{
			((Move)Actor.ValidStates[ActorStateType.Move]).SetMoveSpeed(properties.dashSpeed);
			if(finalAttackPosition.x < Actor.transform.position.x)
			{
				Debug.Log("Cat moving left");
				((Move)Actor.ValidStates[ActorStateType.Move]).MoveLeft();
			}
			else if(finalAttackPosition.x > Actor.transform.position.x)
			{
				Debug.Log("Cat moving right");
				((Move)Actor.ValidStates[ActorStateType.Move]).MoveRight();
			}
		}
	}

	public void StartAttack()
	{
		Actor.AnimationController.Play("Attack", false, true, false);
		Actor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame += OnAttackEnterFrame;
	}

	public void OnAttackEnterFrame(int currentFrame)
	{
		if(currentFrame == 10)
		{
			catActor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame -= OnAttackEnterFrame;
			DealDamage();
			catActor.BehaviorCollection.Remove(this);
		}
	}

	public void DealDamage()
	{
		// The hit box runs from the collider's front edge to 2.67 units beyond it and covers the
		// middle half of its height. With center (0,0), extents (1,2) and facing 1, it spans (1,1)
		// to (3.67,-1).
		Vector2 point1 = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), 
		                             Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y / 2);
		Vector2 point2 = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + 2.67f) * Actor.GetFacing(),
		                             Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y / 2);
		Collider2D hit = Physics2D.OverlapArea(point1, point2, LayerMask.GetMask("Player"));
		if(hit != null)
		{
			// Knockback points away from the cat; a player at the same x keeps the default of -1.
			int attackDirection = -1;
			if(hit.transform.position.x < catActor.transform.position.x)
			{
				attackDirection = -1;
			}
			else if(hit.transform.position.x > catActor.transform.position.x)
			{
				attackDirection = 1;
			}
			DamageEventArgs info = new DamageEventArgs();
			info.AttackDirection = attackDirection;
			info.DamageAmount = properties.damage;
			info.HorizontalVelocity = properties.knockbackVelocity.x;
			info.VerticalVelocity = properties.knockbackVelocity.y;
			info.StunDuration = properties.stunDuration;
			info.Object = catActor.gameObject;
			ReactToDamage damaged = hit.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
			if(damaged != null)
				damaged.React(info);
		}
	}
}
