/*
 * Handles every hit on a skeleton. It interrupts movement and attacks, plays alternating hurt
 * animations, and applies damage, knockback, stun and freezing. When hit points reach zero it
 * destroys the skeleton with an explosion. React does the immediate work, FixedUpdate applies the
 * stored knockback on the next physics step, and the StunTime coroutine later restores Idle and
 * contact damage. SkeletonIdle reads the hurt flag to suspend its decisions.
 */
using UnityEngine;
using System.Collections;

public class SkeletonReactToDamage : MonoBehaviour, ReactToDamage {

    private Health health;
    private ParticleSystemManager psm;
    private AIActor actor;
    private ContactDamage contactDamage;

    public float delayBeforeDeath;
    public Vector2 deathVelocity;
    private float directionAttackedFrom;

    public bool hurt = false;
    /// <summary>
    /// Delay after a stun ends before contact with the skeleton can hurt the player again.
    /// </summary>
    private float contactDamageDisabledDuration = 0.75f;
    /// <summary>
    /// Overwritten by each stunning hit's StunDuration before StunTime reads it.
    /// </summary>
    private float stunTime = 1.0f;
    private GameObject freezeSprite;
    public SkeletonExplode explosionSkeleton;

    /// <summary>
    /// Alternates between 0 and 1 to switch between the two hurt animations.
    /// </summary>
    private int hurtIndex = 0;
    private Vector2 force = Vector2.zero;
    private bool applyForce = false;

    private bool isAlive = true;

    public void Awake()
    {
        actor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        contactDamage = GetComponentInChildren<ContactDamage>();
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);

        // The ice block is created once, parented to the skeleton and kept hidden until a freeze
        // hit.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;
        freezeSprite.SetActive(false);
    }

    public void React(DamageEventArgs args)
    {
        // Set even after death; only a living skeleton gets the rest of the reaction.
        bool stunRunning = IsHurt;
        IsHurt = true;
        if (isAlive)
        {
            // Each removal is guarded, so a state or behavior key that is not registered is
            // skipped rather than throwing.
            if (actor.ValidStates.ContainsKey(ActorStateType.Move))
            {
                actor.StateCollection.Remove(actor.ValidStates[ActorStateType.Move]);
            }
            if (actor.ValidStates.ContainsKey(ActorStateType.MeleeAttackSingle))
            {
                actor.StateCollection.Remove(actor.ValidStates[ActorStateType.MeleeAttackSingle]);
            }
            if (actor.ValidBehaviors.ContainsKey(AIBehavior.Wander))
            {
                actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.Wander]);
            }

            switch(hurtIndex)
            {
     
                case 0:
                    {
                        actor.AnimationController.Play("Hurt1", false, true, false);
                        hurtIndex++;
                        break;
                    }
                case 1:
                    {
                        actor.AnimationController.Play("Hurt2", false, true, false);
                        hurtIndex = 0;
                        break;
                    }
            }
            health.TakeDamage(args);
            // Contact damage stays off until StunTime turns it back on after the stun.
            contactDamage.isActive = false;
            string[] sfx = {"sfx_npc_skeleton_hurt1", "sfx_npc_skeleton_hurt2", 
                               "sfx_npc_skeleton_hurt3", "sfx_npc_skeleton_hurt4"};
            // Random.Range with int bounds excludes the upper bound, so any of the four clips can
            // play.
            Audio.PlaySoundEffect(sfx[Random.Range(0, sfx.Length)]);
            directionAttackedFrom = args.AttackDirection;

            //Apply knockback and stun
            if (args.AttackDirection != 0)
            {
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // Knockback follows the attack direction, e.g. HorizontalVelocity 4 with
                // AttackDirection -1 gives force.x -4. It is stored for FixedUpdate rather than
                // applied here.
                force.x = args.HorizontalVelocity * directionAttackedFrom;
                force.y = args.VerticalVelocity;
                stunTime = args.StunDuration;
                if (force.x != 0 || force.y != 0)
                {
                    applyForce = true;
                }
                if (stunTime != 0 || !stunRunning)
                {
                    // Restarting the coroutine by name cancels a stun already running, so each new
                    // hit measures its stun from now. A zero stun leaves a running stun alone.
                    StopCoroutine("StunTime");
                    StartCoroutine("StunTime");
                }
            }
            else if (args.StunDuration != 0 || !stunRunning)
            {
                // A directionless hit can still stun, but without knockback.
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            //Apply freeze damage type
            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                // Zeroing force turns any knockback queued above into a full stop; the paused
                // animation and the ice block stay until StunTime.
                force = Vector2.zero;
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0, 0);
                actor.AnimationController.Pause();
                if (freezeSprite.activeInHierarchy == false)
                    freezeSprite.SetActive(true);

                freezeSprite.transform.position = actor.transform.position;
                // The ice block is made square at twice the collider width, e.g. width 1.5 gives 3
                // by 3.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2f, actor.Collider2D.bounds.size.x * 2f, 1f);

                if (actor.ValidStates.ContainsKey(ActorStateType.Idle))
                {
                    // Removing Idle halts the skeleton's decisions while it is frozen; StunTime
                    // pushes Idle back.
                    actor.StateCollection.Remove(actor.ValidStates[ActorStateType.Idle]);
                }
            }

            // Clearing applyForce before Die keeps a queued knockback from firing on the dying
            // skeleton.
            if (health.CurrentHitPoints == 0 && isAlive)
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
    /// IsHurt is cleared before the second wait, so the skeleton acts again 0.75 s before its touch
    /// can deal damage again.
    /// </summary>
    IEnumerator StunTime()
    {
        yield return new WaitForSeconds(stunTime);
        rigidbody2D.velocity = Vector2.zero;
        actor.SetVelocityModifier(Vector2.zero, 0);
        if (actor.ValidStates.ContainsKey(ActorStateType.Idle))
        {
            actor.StateCollection.Push(actor.ValidStates[ActorStateType.Idle]);
        }
        freezeSprite.SetActive(false);
        IsHurt = false;
        yield return new WaitForSeconds(contactDamageDisabledDuration);
        contactDamage.isActive = true;
    }

    public void FixedUpdate()
    {
        // The flag makes the knockback a one-shot velocity set on the physics step after the hit.
        if (applyForce)
        {
            actor.SetVelocityModifier(force, 0);
            actor.Rigidbody2D.velocity = force;
            applyForce = false;
        }
    }

    public void Die()
    {
        Audio.PlaySoundEffect("sfx_npc_skeleton_death");
        Game.IncreaseKilledEnemies();
        explosionSkeleton.gameObject.SetActive(true);
        // Detaching the explosion object lets it outlive the Destroy below; its X scale is then
        // reset to 1.
        explosionSkeleton.transform.parent = null;
        explosionSkeleton.transform.SetScaleX(1f);
        explosionSkeleton.Explode(10);
        psm.Play("DeathParticle", transform);
        Destroy(this.gameObject);
    }

    public bool IsHurt
    {
        get
        {
            return hurt;
        }
        set { hurt = value; }
    }
}
