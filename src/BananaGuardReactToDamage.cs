/*
 * Handles how one guard enemy responds to each hit: it stops movement and charging, alternates two
 * hurt animations, plays a hit sound, applies damage, and sets up knockback, stun and freeze.
 * React computes a knockback force, which FixedUpdate applies once on the next physics step. React
 * also starts the StunTime coroutine, which restores movement and patrol when the stun ends and
 * turns contact damage back on a little later. When hit points reach zero, Die counts the kill,
 * plays the death effect and destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Banana guard react to damage.
/// </summary>
public class BananaGuardReactToDamage : MonoBehaviour, ReactToDamage
{
    #region Fields
    private Health health;
    private Actor actor;
    private AIActor aiActor;
    private ContactDamage contactDamage;

    private bool isAlive = true;
    public float delayBeforeDeath;

    /// <summary>
    /// Seconds after the stun ends before contact damage is switched back on.
    /// </summary>
    private float contactDamageDisabledDuration = 0.75f;
    
    public Vector2 deathVelocity;

    private float directionAttackedFrom;
    private Vector2 force = Vector2.zero;
	public bool hurt;
    
    GameObject freezeSprite;

    /// <summary>
    /// Alternates between 0 and 1, so successive hits cycle Hurt1, Hurt2, Hurt1 and so on.
    /// </summary>
    private int hurtIndex;
    private float stunTime;
    private bool applyForce;
    #endregion

	ParticleSystemManager psm;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        // Needs Actor, AIActor and Health on this object and a ContactDamage on it or a child;
        // later code uses them without null checks.
        actor = GetComponent<Actor>();
		aiActor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        contactDamage = GetComponentInChildren<ContactDamage>();

		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);

        // The ice block is created once, parented to the actor at its local origin, and kept
        // hidden until a Freeze hit.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;

        freezeSprite.SetActive(false);
    }

    /// <summary>
    /// React to a damage event.
    /// </summary>
    /// <param name="args">Args.</param>
    public void React(DamageEventArgs args)
    {
		// Hits on an inactive AI are ignored entirely, including the damage.
		if(!aiActor.isActive)
		{
			return;
		}

		bool stunRunning = IsHurt;
		IsHurt = true;

        if(isAlive)
        {
            // Contact damage stays off until StunTime finishes; that coroutine is the only place
            // in this class that turns it back on.
            contactDamage.isActive = false;

            if(actor.ValidStates.ContainsKey(ActorStateType.Move))
            {
                actor.StateCollection.Remove(actor.ValidStates[ActorStateType.Move]);
            }

            if(aiActor.ValidBehaviors.ContainsKey(AIBehavior.BananaGuardCharge))
            {
                aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.BananaGuardCharge]);
            }

            switch(hurtIndex)
            {
                case 0:
                    actor.AnimationController.Play("Hurt1", true);
                    hurtIndex++;
                break;

                case 1:
                    actor.AnimationController.Play("Hurt2", true);
                    hurtIndex = 0;
                break;
            }

            // Bounce and crush hits use the jumped-on sounds plus the Squish animation, and every
            // other type uses the plain hurt sounds. Random.Range with int bounds excludes the
            // upper bound, so the index is 0 or 1.
            if(args.DamageType == DamageEventArgs.DamageTypes.BounceDamage ||
                args.DamageType == DamageEventArgs.DamageTypes.Crush)
            {
                string[] hurtSounds = new string[] { "sfx_npc_banana_jumpedon1", "sfx_npc_banana_jumpedon2" };
                Audio.PlaySoundEffect(hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)]);
                actor.AnimationController.Play("Squish", false, true);
            }
            else
            {
                string[] hurtSounds = new string[] { "sfx_npc_banana_hurt1", "sfx_npc_banana_hurt2" };
                Audio.PlaySoundEffect(hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)]);
            }

            health.TakeDamage(args);

            directionAttackedFrom = args.AttackDirection;

            // A nonzero AttackDirection marks a directional hit: velocity is cleared and force
            // becomes the horizontal speed signed by direction. For example, HorizontalVelocity 4
            // from direction -1 gives force (-4, VerticalVelocity).
            if(args.AttackDirection != 0)
            {
                rigidbody2D.velocity = Vector2.zero;

                force.x = (args.HorizontalVelocity * directionAttackedFrom);
                force.y = args.VerticalVelocity;
                stunTime = args.StunDuration;

				if(force.x != 0 || force.y != 0)
				{
					// The force is only queued here; FixedUpdate applies it so that it lands in
					// the physics step.
					applyForce = true;
				}

                if(stunTime != 0 || !stunRunning)
                {
                    // StopCoroutine with a string only stops coroutines started by that name, so
                    // both calls use the string form; a new stun restarts the timer rather than
                    // adding a second one. A zero stun leaves a running stun alone.
                    StopCoroutine("StunTime");
                    StartCoroutine("StunTime");
                }
            }
            else if(args.StunDuration != 0 || !stunRunning)
            {
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            if(args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                // transition to ice sprite
                // kill the animator and force to idle

                force = Vector2.zero;
                // Freeze zeroes the pending force, so if applyForce was set above, FixedUpdate
                // writes a zero velocity instead of a knockback.
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0, 0);

                if(!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }

                freezeSprite.transform.position = actor.transform.position;
                // The ice block is scaled to twice the collider's width on both x and y.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2, 1);
                
                if(aiActor.ValidBehaviors.ContainsKey(AIBehavior.GuardPatrol))
                {
                    aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.GuardPatrol]);
                }

                if(aiActor.ValidBehaviors.ContainsKey(AIBehavior.BananaGuardCharge))
                {
                    aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.BananaGuardCharge]);
                }

                // Pausing the animation holds the current frame while the guard is frozen.
                actor.AnimationController.Pause();
            }
            // Death is checked last, after the stun coroutine may have started; destroying the
            // object in Die ends that coroutine along with it.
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
    /// Stuns the object either for a specified time. Bypasses the ai behavior / state.
    /// </summary>
    /// <returns>The time.</returns>
    private IEnumerator StunTime()
    {
        // stunTime holds the value stored by the most recent React.
        yield return new WaitForSeconds(stunTime);

        rigidbody2D.velocity = Vector2.zero;
        actor.SetVelocityModifier(Vector2.zero, 0);

		// Resumes the Move state removed in React and pushes the patrol behavior back on if the
		// guard has one; the charge behavior removed in React is not pushed back here.
		AIActor aiActor = actor as AIActor;
		aiActor.ResumeState(ActorStateType.Move);

        if(aiActor.ValidBehaviors.ContainsKey(AIBehavior.GuardPatrol))
        {
            aiActor.BehaviorCollection.Push(aiActor.ValidBehaviors[AIBehavior.GuardPatrol]);
            ((BananaGuardPatrol)aiActor.ValidBehaviors[AIBehavior.GuardPatrol]).Continue();
        }

        freezeSprite.SetActive(false);
		IsHurt = false;

        yield return new WaitForSeconds(contactDamageDisabledDuration);

        contactDamage.isActive = true;
    }

	public void FixedUpdate()
	{
		// The force is used once: it is written to both the velocity modifier and the rigidbody
		// velocity, and then the flag is cleared.
		if(applyForce)
		{
			actor.SetVelocityModifier(force, 0);
			actor.Rigidbody2D.velocity = force;

			applyForce = false;
		}
	}

    /// <summary>
    /// Kills the object.
    /// </summary>
    public void Die()
    {
        Game.IncreaseKilledEnemies();

		psm.Play("DeathParticle", transform);
		psm.Play("DeathParticle", transform);
        Destroy(gameObject);
    }

    public bool IsHurt
    {
        get { return hurt; }
        set
        {
            hurt = value;
        }
    }
}
