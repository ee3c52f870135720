/*
 * Handles hits on the cat. While it lives, each React call stops its movement and attack, applies
 * damage and sets up knockback, stun and freezing. Knockback is stored in force and applied once
 * in the next FixedUpdate. The StunTime coroutine later clears velocity, the ice block and the
 * hurt flag, then re-enables contact damage. At zero health, Die destroys the object.
 */
using UnityEngine;
using System.Collections;

public class DoodleCatReactToDamage : MonoBehaviour, ReactToDamage 
{
	private Health health;
	private ParticleSystemManager psm;
	private AIActor actor;
	private ContactDamage contactDamage;
	public float delayBeforeDeath;
	public Vector2 deathVelocity;
	private float directionAttackedFrom;
	public bool hurt;
	private GameObject freezeSprite;
	private int hurtIndex;

	private bool isAlive = true;
	/// <summary>
	/// Seconds after the stun ends before contact damage is active again.
	/// </summary>
	private float contactDamageDisabledDuration = .75f;
	private bool applyForce;
	private float stunTime = 1f;
	private Vector2 force = Vector2.zero;

	public void Awake() 
	{
		actor = GetComponent<AIActor>();
		health = GetComponent<Health>();
		contactDamage = GetComponentInChildren<ContactDamage>();
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
		freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
		freezeSprite.transform.parent = actor.transform;
		freezeSprite.transform.localPosition = Vector3.zero;
		freezeSprite.SetActive(false);
	}

	public void React(DamageEventArgs args)
	{
		bool stunRunning = IsHurt;
		IsHurt = true;
		if(isAlive)
		{
			// Contact damage is turned back on only at the end of StunTime.
			contactDamage.isActive = false;
			actor.StateCollection.Remove(actor.ValidStates[ActorStateType.Move]);
			actor.StateCollection.Remove(actor.ValidStates[ActorStateType.MeleeAttackSingle]);
			actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.Wander]);
			actor.AnimationController.Play("Hurt1", false, true, false);
			health.TakeDamage(args);
			string[] hurtSound = new string[] {"sfx_npc_doodlecat_hurt1", "sfx_npc_doodlecat_hurt2"};
			Audio.PlaySoundEffect(hurtSound[Random.Range(0, hurtSound.Length)]);
			directionAttackedFrom = args.AttackDirection;
			// Knockback is scaled by the direction: HorizontalVelocity 5 with AttackDirection -1
			// gives force (-5, VerticalVelocity). A zero direction skips knockback but can still
			// stun.
			if(args.AttackDirection != 0)
			{
				rigidbody2D.velocity = Vector2.zero;
				force.x = args.HorizontalVelocity * directionAttackedFrom;
				force.y = args.VerticalVelocity;
				stunTime = args.StunDuration;
				if (force.x != 0 || force.y != 0)
					applyForce = true;
				if (stunTime != 0 || !stunRunning)
				{
					// Restarting by name means a new hit resets the stun timer instead of running
					// a second one. A zero stun leaves a running stun alone.
					StopCoroutine("StunTime");
					StartCoroutine("StunTime");
				}
			}
			else if (args.StunDuration != 0 || !stunRunning)
			{
				stunTime = args.StunDuration;
				StopCoroutine("StunTime");
				StartCoroutine("StunTime");
			}
			// A freeze cancels knockback, halts movement, pauses the animation and shows the ice
			// block as a square twice the collider's width.
			if(args.DamageType == DamageEventArgs.DamageTypes.Freeze)
			{
				force = Vector2.zero;
				actor.Rigidbody2D.velocity = Vector2.zero;
				actor.SetInputVelocityX(0f, 0f);
				actor.AnimationController.Pause();
				if(!freezeSprite.activeInHierarchy)
				{
					freezeSprite.SetActive(true);
				}
				freezeSprite.transform.position = actor.transform.position;
				freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, 
				                                actor.Collider2D.bounds.size.x * 2, 1f);
				actor.StateCollection.Remove(actor.ValidStates[ActorStateType.Idle]);
			}
			if(health.CurrentHitPoints == 0)
			{
				applyForce = false;
				isAlive = false;
				IsHurt = false;
				contactDamage.isActive = false;
				Die();
			}
		}
	}

	/// <summary>
	/// First waits stunTime and ends the hurt and frozen look, then waits
	/// contactDamageDisabledDuration more before contact damage resumes.
	/// </summary>
	IEnumerator StunTime()
	{
		yield return new WaitForSeconds(stunTime);
		rigidbody2D.velocity = Vector2.zero;
		actor.SetVelocityModifier(Vector2.zero, 0f);
		freezeSprite.SetActive(false);
		IsHurt = false;
		yield return new WaitForSeconds(contactDamageDisabledDuration);
		contactDamage.isActive = true;
		
	}

	public void FixedUpdate()
	{
		if(applyForce)
		{
			actor.SetVelocityModifier(force, 0f);
			actor.Rigidbody2D.velocity = force;
			applyForce = false;
		}
	}

	public bool IsHurt
	{
		set
		{
			hurt = value;
		}
		get
		{
			return hurt;
		}
	}

	public void Die()
	{
		string[] deathSound = new string[] {"sfx_npc_doodlecat_death1", "sfx_npc_doodlecat_death2"};
		Audio.PlaySoundEffect(deathSound[Random.Range(0, deathSound.Length)]);
		Game.IncreaseKilledEnemies();
		psm.Play("DeathParticle", transform);
		Destroy(gameObject);
	}
}
