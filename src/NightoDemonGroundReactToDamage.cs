/*
 * Handles hits on the ground demon. Each hit while alive turns off contact damage, removes the
 * projectile and patrol behaviours, plays Hurt1, applies damage and plays a random hurt sound.
 * Knockback is recorded and then applied on the next physics step in FixedUpdate. Melee hits save
 * the gravity scale and set it to zero. StunTime restores that saved value when the stun ends,
 * clears IsHurt, and re-enables contact damage 0.75 seconds later. Freeze hits stop motion and
 * show a scaled ice block. At zero hit points the kill is counted, death effects play, and the
 * object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NightoDemonGroundReactToDamage : MonoBehaviour, ReactToDamage
{
    private Health health;

    private ParticleSystemManager psm;

    private AIActor actor;

    private ContactDamage contactDamage;

    private float directionAttackedFrom;

    /// <summary>
    /// Backing value for IsHurt, which the actor reads before pushing patrol again.
    /// </summary>
    public bool hurt;

    private GameObject freezeSprite;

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

    /// <summary>
    /// Extra time after the stun ends before touching the demon deals damage again.
    /// </summary>
    float contactDamageDisabledDuration = 0.75f;

    /// <summary>
    /// Saved on melee hits and written back to the rigidbody when StunTime finishes.
    /// </summary>
    float originalGravityScale;

    int hurtIndex;

    bool isAlive = true;

    float stunTime = 1f;

    Vector2 force = Vector2.zero;

    bool applyForce;

    public void Awake()
    {
        actor = GetComponent<AIActor>();

        health = GetComponent<Health>();

        contactDamage = GetComponentInChildren<ContactDamage>();

        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();

        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);

        // Created once, parented to the actor and hidden until a freeze hit shows it.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;
        freezeSprite.SetActive(false);
    }

    public void React(DamageEventArgs args)
    {
        // IsHurt is set even when the demon is already dead; only the block below is skipped.
        bool stunRunning = IsHurt;
        IsHurt = true;

        if (isAlive)
        {
            contactDamage.isActive = false;

            actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.Projectile]);

            // Patrol is pushed back by the actor's Update once IsHurt clears and the demon is
            // grounded.
            actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.Patrol]);

            actor.AnimationController.Play("Hurt1", false, true, false);
                        
            health.TakeDamage(args);

            string[] hurtSG = {"sfx_npc_skeleton_hurt1",
                               "sfx_npc_skeleton_hurt2",
                               "sfx_npc_skeleton_hurt3",
                               "sfx_npc_skeleton_hurt4"};

            Audio.PlaySoundEffect(hurtSG[UnityEngine.Random.Range(0, hurtSG.Length)]);

            directionAttackedFrom = args.AttackDirection;

            // Knockback applies only when the hit has a direction; HorizontalVelocity 5 from
            // direction 1 gives force.x = 5.
            if (args.AttackDirection != 0)
            {
                (GetComponent("Rigidbody2D") as Rigidbody2D).velocity = Vector2.zero;

                force.x = args.HorizontalVelocity * directionAttackedFrom;
                force.y = args.VerticalVelocity;

                stunTime = args.StunDuration;

                // A zero force is not queued, so the zeroed velocity stays.
                if (force.x != 0 || force.y != 0)
                {
                    applyForce = true;
                }
            }

            // Restarting by name makes each stunning hit reset the timer rather than running a
            // second one. A zero stun leaves a running stun alone.
            if (args.StunDuration != 0 || !stunRunning)
            {
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            // With gravity at zero, melee knockback is not pulled down until the stun ends.
            if (args.DamageType == DamageEventArgs.DamageTypes.Melee)
            {
                if (actor.Rigidbody2D.gravityScale != 0f)
                {
                    originalGravityScale = actor.Rigidbody2D.gravityScale;
                }
                actor.Rigidbody2D.gravityScale = 0f;
            }

            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0f,0f);

                actor.AnimationController.Pause();

                if (!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }

                freezeSprite.transform.position = actor.transform.position;
                // Square of twice the collider's width.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2, 1);
            }

            // Death is checked after the damage, sound, knockback and freeze for this hit have
            // been set up.
            if (health.CurrentHitPoints == 0)
            {
                isAlive = false;

                IsHurt = false;

                contactDamage.isActive = false;

                Die();
            }
        }
    }

    IEnumerator StunTime()
    {
        // Unlike the flying demon, no extra stun time is added here.
        yield return new WaitForSeconds(stunTime);

        (GetComponent("Rigidbody2D") as Rigidbody2D).velocity = Vector2.zero;
        actor.SetVelocityModifier(Vector2.zero, 0f);

        actor.Rigidbody2D.gravityScale = originalGravityScale;

        freezeSprite.SetActive(false);

        IsHurt = false;
        
        yield return new WaitForSeconds(contactDamageDisabledDuration);

        contactDamage.isActive = true;
    }

    public void FixedUpdate()
    {
        // The queued force is applied once, as both the velocity modifier and the rigidbody
        // velocity, then cleared.
        if (applyForce)
        {
            actor.SetVelocityModifier(force, 0f);
            actor.Rigidbody2D.velocity = force;
            applyForce = false;
        }
    }

    public void Die()
    {
        Game.IncreaseKilledEnemies();

        Audio.PlaySoundEffect("sfx_npc_skeleton_death");

        psm.Play("DeathParticle", transform);

        Destroy(gameObject);
    }
}
