/*
 * Handles every hit on this enemy. React plays a hurt or squish clip and applies damage. It then
 * records a knockback, restarts a stun timer and, on a freeze, encases the enemy in an ice block
 * and clears its behaviors; at zero hit points it kills the enemy. The knockback is only recorded
 * in React; FixedUpdate writes it on the next physics step. The StunTime coroutine restores
 * wandering, hides the ice block and clears IsHurt. After a further delay it re-enables contact
 * damage, which React switches off on every hit.
 */
using UnityEngine;
using System.Collections;

public class GunterReactToDamage : MonoBehaviour, ReactToDamage
{
    private Health health;
    private ParticleSystemManager psm; 
    private AIActor actor;
    private ContactDamage contactDamage;
    private float directionAttackedFrom;
    public bool hurt;
    private bool isAlive = true;
    private GameObject freezeSprite;
    /// <summary>
    /// Seconds contact damage stays off after the stun ends and IsHurt clears.
    /// </summary>
    private float contactDamageDisabledDuration = .75f;
    private float stunTime;

    /// <summary>
    /// Set by React and consumed once by FixedUpdate, so the recorded force is written during a
    /// physics step and not mid-frame.
    /// </summary>
    private bool applyForce;
    private Vector2 force = Vector2.zero;

	public void Awake ()
    {
        actor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        // Each enemy gets its own particle manager; DeathParticle must be registered here before
        // React or Die can play it.
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
        contactDamage = GetComponentInChildren<ContactDamage>();
        // One ice block is made per enemy up front, parented at its origin and hidden. Each freeze
        // shows and resizes it; no block is created per hit.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;
        freezeSprite.SetActive(false);
	}

    public void React(DamageEventArgs args)
    {
        // Hits after death are ignored; isAlive goes false just before Die destroys the object.
        if (isAlive)
        {
            bool stunRunning = IsHurt;
            IsHurt = true;
            contactDamage.isActive = false;
            directionAttackedFrom = args.AttackDirection;

            // Bounce damage picks a squish clip depending on whether the slide behavior is
            // present. Other damage plays a random hurt clip only when not sliding, so a sliding
            // enemy hit by non-bounce damage keeps its current animation.
            if (actor.BehaviorCollection.Contains(actor.ValidBehaviors[AIBehavior.GunterSlide]) && args.DamageType == DamageEventArgs.DamageTypes.BounceDamage)
            {
                actor.AnimationController.Play("SquishDiving", false, true, false);
            }
            else if (args.DamageType == DamageEventArgs.DamageTypes.BounceDamage)
            {
				actor.AnimationController.Play("SquishStanding", false, true, false);
            }
            else if (!actor.BehaviorCollection.Contains(actor.ValidBehaviors[AIBehavior.GunterSlide]))
            {
                string[] hurtAnims = new string[]{ "Hurt1", "Hurt2" };
                // The int overload of Random.Range excludes its maximum, so this yields 0 or 1 and
                // either clip can play.
                actor.AnimationController.Play(hurtAnims[UnityEngine.Random.Range(0, hurtAnims.Length)], false, true, false);
            }

            health.TakeDamage(args);
			Audio.PlaySoundEffect("sfx_npc_gunter_hurt");

            // A zero attack direction skips knockback. Knockback and stun apply when not
            // sliding, or when the hit is a freeze even mid-slide.
            if (args.AttackDirection != 0)
            {
                if (!actor.BehaviorCollection.Contains(actor.ValidBehaviors[AIBehavior.GunterSlide]) || args.DamageType == DamageEventArgs.DamageTypes.Freeze) // is not in slide mode
                {
                    rigidbody2D.velocity = Vector2.zero;
                    // The direction sign flips the horizontal push; for example HorizontalVelocity
                    // 5 with direction -1 gives force.x of -5.
                    force.x = args.HorizontalVelocity * directionAttackedFrom;
                    force.y = args.VerticalVelocity;
					stunTime = args.StunDuration;
                    
					if (force.x != 0 || force.y != 0)
                    {
                        applyForce = true;
                    }

					if (stunTime != 0 || !stunRunning)
					{
						// Stopping by name before starting means a repeated stun restarts the full
						// timer and does not run two timers side by side. A zero stun leaves a
						// running stun alone.
						StopCoroutine("StunTime");
						StartCoroutine("StunTime");
					}
                }
            }
            else if ((args.StunDuration != 0 || !stunRunning) && (!actor.BehaviorCollection.Contains(actor.ValidBehaviors[AIBehavior.GunterSlide]) || args.DamageType == DamageEventArgs.DamageTypes.Freeze))
            {
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                // Freeze cancels the knockback just recorded, so a frozen enemy stays where it is.
                force = Vector2.zero;
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0);
                if (!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }
                freezeSprite.transform.position = actor.transform.position;
                // The block is square at twice the collider's width; a collider 0.8 wide gives a
                // 1.6 by 1.6 block.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2.0f, actor.Collider2D.bounds.size.x * 2.0f, 1.0f);

                // All behaviors are dropped here; only StunTime pushes Wander back.
                actor.BehaviorCollection.Clear();
                actor.AnimationController.Pause();
            }

            // applyForce is cleared so FixedUpdate does not push an object that is being
            // destroyed.
            if (health.CurrentHitPoints == 0)
            {
                psm.Play("DeathParticle", transform);
                applyForce = false;
                isAlive = false;
                IsHurt = false;
                contactDamage.isActive = false;
                Die();
            }
        }
    }

    private IEnumerator StunTime()
    {
        // Runs after a hit taken while not sliding, or a freeze. It then resets the velocity
        // modifier, resumes Wander, hides the ice block and clears IsHurt, in that order.
        yield return new UnityEngine.WaitForSeconds(stunTime);
        actor.SetVelocityModifier(Vector2.zero, 0f);
        actor.BehaviorCollection.Push(actor.ValidBehaviors[AIBehavior.Wander]);
        ((GunterWander)(actor.ValidBehaviors[AIBehavior.Wander])).Continue();
        freezeSprite.SetActive(false);
        IsHurt = false;
        yield return new UnityEngine.WaitForSeconds(contactDamageDisabledDuration);
        contactDamage.isActive = true;
    }

    public void FixedUpdate()
    {
        if (applyForce)
        {
            actor.SetVelocityModifier(force, 0f);
            actor.Rigidbody2D.velocity = force;
            applyForce = false;
        }
    }

    public void Die()
    {
		// Plays the death sound and particle, then destroys the whole enemy object.
		Audio.PlaySoundEffect("sfx_npc_gunter_death");
		psm.Play("DeathParticle", transform);
        Destroy(gameObject);
    }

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
