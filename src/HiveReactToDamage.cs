/*
 * Handles hits on the hive: damage, stun, freeze and death at zero hit points. A freeze halts
 * movement and animation, shows an ice block sized to the collider and removes the projectile
 * behavior. The StunTime coroutine pushes that behavior back, hides the block and clears IsHurt.
 * After a further delay it re-enables contact damage, which every hit switches off.
 */
using UnityEngine;
using System.Collections;

public class HiveReactToDamage : MonoBehaviour, ReactToDamage
{
    private Health health;
    private ParticleSystemManager psm; 
    private Actor actor;
	private AIActor aiActor;
    private ContactDamage contactDamage;
    private float directionAttackedFrom;
    public bool hurt;
    private bool isAlive = true;
    private GameObject freezeSprite;
    private float contactDamageDisabledDuration = .75f;
    private float stunTime;

	public void Awake ()
    {
        actor = GetComponent<Actor>();
		aiActor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
        contactDamage = GetComponentInChildren<ContactDamage>();
        // One ice block per hive is created up front, parented at its origin and kept hidden until
        // a freeze.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;
        freezeSprite.SetActive(false);
	}

    public void React(DamageEventArgs args)
    {
        if (isAlive)
        {
			bool stunRunning = IsHurt;
			IsHurt = true;
			contactDamage.isActive = false;
            // Damage is applied before the death check below, which reads the updated hit points.
            health.TakeDamage(args);
            directionAttackedFrom = args.AttackDirection;

			stunTime = args.StunDuration;
			if (stunTime != 0 || !stunRunning)
			{
				// Stopping by name before starting restarts the full stun timer on a repeated hit
				// and does not run two timers. A zero stun leaves a running stun alone.
				StopCoroutine("StunTime");
				StartCoroutine("StunTime");
			}

			if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
			{
				actor.Rigidbody2D.velocity = Vector2.zero;
				actor.SetInputVelocityX(0);
				actor.AnimationController.Pause();

                if (!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }
                freezeSprite.transform.position = actor.transform.position;
                // Square block at twice the collider's width; a 2.0-wide collider gives a 4.0 by
                // 4.0 block.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2.0f, actor.Collider2D.bounds.size.x * 2.0f, 1.0f);
				// The attack stops while frozen; StunTime is what pushes it back.
				aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.Projectile]);
			}

			if (health.CurrentHitPoints == 0)
			{
                // This array has one entry, so index 0 is always chosen.
                string[] deathSounds = new string[] { "sfx_npc_eyeballhive_hurt" };
                Audio.PlaySoundEffect(deathSounds[Random.Range(0, deathSounds.Length - 1)]);
				contactDamage.isActive = false;
				IsHurt = false;
				isAlive = false;
				Die();
			}
        }
    }

	private IEnumerator StunTime()
	{
		yield return new UnityEngine.WaitForSeconds(stunTime);
		aiActor.BehaviorCollection.Push(aiActor.ValidBehaviors[AIBehavior.Projectile]);
        freezeSprite.SetActive(false);
		IsHurt = false;
		yield return new UnityEngine.WaitForSeconds(contactDamageDisabledDuration);
		contactDamage.isActive = true;
	}

    #region Die

    /// <summary>
    /// Plays the death sound, counts the kill, plays the death particle and destroys the hive
    /// object.
    /// </summary>
    public void Die()
    {
        Audio.PlaySoundEffect("sfx_npc_eyeballhive_death");
        Game.IncreaseKilledEnemies();
        psm.Play("DeathParticle", transform);
        Destroy(gameObject);
    }

    #endregion
    #region IReactToDamage Members

    public bool IsHurt
    {
        get
        {
            return hurt;
        }
        set
        {
            hurt = value;
        }
    }

    #endregion
}
