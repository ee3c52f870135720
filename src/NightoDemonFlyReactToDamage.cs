/*
 * Handles hits on the flying demon. Each hit while alive turns off contact damage, removes the
 * chase and attack behaviours, alternates two hurt clips, applies damage and plays a random hurt
 * sound. Knockback is recorded and then applied on the next physics step in FixedUpdate. The
 * StunTime coroutine restarts on every stunning hit. When it ends, it zeroes motion, hides the ice
 * block and clears IsHurt, then re-enables contact damage 0.75 seconds later. Freeze hits stop
 * motion, pause the animation and show an ice block sized to the collider. At zero hit points the
 * kill is counted, death sound and particles play, and the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NightoDemonFlyReactToDamage : MonoBehaviour, ReactToDamage
{
    private Health health;

    private ParticleSystemManager psm;

    private AIActor actor;

    private ContactDamage contactDamage;

    private float directionAttackedFrom;

    /// <summary>
    /// Backing value for IsHurt, left public so it can also be set directly.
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
    /// Added to every stun wait on top of the duration carried by the hit.
    /// </summary>
    public float extraStunTime;

    /// <summary>
    /// Extra time after the stun ends before touching the demon deals damage again.
    /// </summary>
    float contactDamageDisabledDuration = 0.75f;

    /// <summary>
    /// Toggles between 0 and 1 to alternate Hurt1 and Hurt2.
    /// </summary>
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

        // The ice block is created once, parented to the actor and hidden until a freeze hit shows
        // it.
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

            // Removing chase and attack lets a hit interrupt both movement and an attack in
            // progress.
            actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.Chase]);
            actor.BehaviorCollection.Remove(actor.ValidBehaviors[AIBehavior.SkeletonAttacking]);

            // Successive hits play Hurt1, Hurt2, Hurt1, and so on.
            switch (hurtIndex)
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

            string[] hurtSG = {"sfx_npc_skeleton_hurt1",
                               "sfx_npc_skeleton_hurt2",
                               "sfx_npc_skeleton_hurt3",
                               "sfx_npc_skeleton_hurt4"};

            Audio.PlaySoundEffect(hurtSG[UnityEngine.Random.Range(0, hurtSG.Length)]);

            directionAttackedFrom = args.AttackDirection;

            // Knockback applies only when the hit has a direction; HorizontalVelocity 6 from
            // direction -1 gives force.x = -6.
            if (args.AttackDirection != 0)
            {
                (GetComponent("Rigidbody2D") as Rigidbody2D).velocity = Vector2.zero;

                force.x = args.HorizontalVelocity * directionAttackedFrom;
                force.y = args.VerticalVelocity;

                stunTime = args.StunDuration;

                // A zero force is not queued, so the velocity already zeroed above stays at zero.
                if (force.x != 0 || force.y != 0)
                {
                    applyForce = true;
                }
            }

            // Stopping by name before starting means a new hit restarts the stun from now rather
            // than running a second timer. A zero stun leaves a running stun alone.
            if (args.StunDuration != 0 || !stunRunning)
            {
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0f, 0f);

                actor.AnimationController.Pause();

                if (!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }

                freezeSprite.transform.position = actor.transform.position;
                // The ice block is scaled to a square twice the collider's width.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2, 1);
            }

            // Death is checked only after the damage, sound and knockback for this hit have been
            // set up.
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
        // For example, StunDuration 1 with extraStunTime 0.5 waits 1.5 seconds.
        yield return new WaitForSeconds(stunTime + extraStunTime);

        (GetComponent("Rigidbody2D") as Rigidbody2D).velocity = Vector2.zero;
        actor.SetVelocityModifier(Vector2.zero, 0f);

        freezeSprite.SetActive(false);

        IsHurt = false;

        yield return new WaitForSeconds(contactDamageDisabledDuration);

        contactDamage.isActive = true;
    }

    public void FixedUpdate()
    {
        // The queued force is applied once, as both the actor's velocity modifier and the
        // rigidbody velocity, then cleared.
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
