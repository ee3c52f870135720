/*
 * Hurts objects on the Player layer that stay inside this object's trigger, sending a prebuilt
 * DamageEventArgs to their ReactToDamage component with a knockback direction taken from the two x
 * positions. OnTriggerStay2D rate-limits hits through hurtTime and DealDamage filters targets, so
 * subclasses can override either step.
 */
using UnityEngine;

public class ContactDamage : MonoBehaviour {
	public Vector2 knockbackVelocity = new Vector2(5, 5); //Velocity the player is knocked back when they are hurt.
	public int damageToInflict = 1;                       //The amount of damage the enemies touching the player have to be standing doing to the player.
	public float delayBeforeHurt = 0;                     //The amount of time that passes before the object will hurt the player even being touching them.
	public float stunDuration = .25f;
	
	protected float hurtTime = 0;                         //How long it has been since the enemies has hurt the player.
	protected DamageEventArgs attackInfo;                 //DamageEvent being sent to the player.
	
	public bool allowEnemyToDamageEnemy = false;
    public bool isActive = true;
	
	//Builds the damage event that'll be sent.
	public virtual void Awake()
	{
		// Built once, so changing damageToInflict, knockbackVelocity or stunDuration after Awake
		// has no effect on the hits sent.
		attackInfo = new DamageEventArgs();
		attackInfo.DamageAmount = damageToInflict;
		attackInfo.VerticalVelocity = knockbackVelocity.y;
		attackInfo.HorizontalVelocity = knockbackVelocity.x;
		attackInfo.StunDuration = stunDuration;
		attackInfo.Object = gameObject;
	}
	
	//If the enemy is touching the player and the delay has passed, the player hurt method is called.
	public virtual void OnTriggerStay2D(Collider2D col)
	{
		// hurtTime only moves when a hit actually lands, so with delayBeforeHurt 0.5 and a hit at
		// 3.0 s the next hit can come at 3.5 s; while the player is hurt, attempts are refused
		// without restarting the wait.
		if(delayBeforeHurt + hurtTime <= Time.time)
		{
			DealDamage(col);
		}
	}
	
	//If the other object is the player and the player can be hurt, the player hurt method is called.
	public virtual void DealDamage(Collider2D collider)
	{
		// Enemy-to-enemy contact is skipped unless allowed, though only Player-layer objects are
		// damaged below either way.
		if(gameObject.layer == LayerMask.NameToLayer("Enemy") &&
			collider.gameObject.layer == LayerMask.NameToLayer("Enemy") &&
			allowEnemyToDamageEnemy == false)
		{
			return;
		}
		if(collider.gameObject.layer == LayerMask.NameToLayer("Player") && isActive)
		{
			var actor = collider.gameObject.GetComponent<Actor> ();
			if(actor == null)
			{
				throw new MissingComponentException("The " + collider.gameObject.name + " is missing an Actor component. Either add one or remove this from the player layer!");
			}
			
			// A target already in its Hurt state is ignored, which keeps a continuous overlap from
			// stacking hits.
			if(actor.StateCollection.Contains(ActorStateType.Hurt))
			{
				return;
			}
			hurtTime = Time.time;
			// -1 when the target is left of this object or level with it, 1 when it is to the
			// right.
			int dir = -1;
			if(collider.gameObject.transform.position.x < transform.position.x)
			{
				dir = -1;
			}
			else if(collider.gameObject.transform.position.x > transform.position.x)
			{
				dir = 1;
			}
			
			attackInfo.AttackDirection = dir;
			
			var reactTo = collider.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
			if(reactTo == null)
			{
				throw new MissingComponentException("The " + collider.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
			}
			reactTo.React(attackInfo);
		}
		
	
	}
}
