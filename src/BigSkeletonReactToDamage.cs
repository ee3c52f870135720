/*
 * Damage handler for the big skeleton. Each accepted hit marks it hurt, applies damage through
 * Health, switches off its contact damage and plays a random hurt sound. A hit with a stun
 * restarts a coroutine that, once the stun ends, stops the body, hides the ice block and clears
 * the hurt flag, then turns contact damage back on 0.75 seconds later. Freeze hits also stop and
 * pause the actor and show an ice block sized to its width. At zero hit points it dies once: the
 * separate exploding skeleton is detached and set off, a death particle plays and the object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class BigSkeletonReactToDamage : MonoBehaviour, ReactToDamage {

    
    private Health health;
    private ParticleSystemManager psm;
    private AIActor actor;
    private ContactDamage contactDamage;

    private float directionAttackedFrom;

    public bool hurt;

    private GameObject freezeSprite;


    public SkeletonExplode explosionSkeleton;

    private int hurtIndex;
    private bool isAlive = true;

    private float contactDamageDisabledDuration = 0.75f;
    private float stunTime = 1f;

    // Use this for initialization
    public void Awake() {
        actor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        contactDamage = GetComponentInChildren<ContactDamage>();

        // Each skeleton gets its own particle manager, with the death effect registered here for
        // Die to play.
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);

        // The ice block is created once as a hidden child and reused for every freeze.
        freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
        freezeSprite.transform.parent = actor.transform;
        freezeSprite.transform.localPosition = Vector3.zero;
        freezeSprite.SetActive(false);
    }

    public void React(DamageEventArgs args) {
        if (isAlive) {
        	// Don't get damaged by your own bounce damage, unless it's explosion bounce damage
            if (args.DamageType == DamageEventArgs.DamageTypes.BounceDamage &&
                args.SecondaryDamageType != DamageEventArgs.DamageTypes.Explosion) {
                return;
            }
            bool stunRunning = IsHurt;
            IsHurt = true;
            health.TakeDamage(args);
            contactDamage.isActive = false;
            // Play hurt noise
            string[] hurtSounds = new string[] { "sfx_npc_skeleton_hurt1",
                                                 "sfx_npc_skeleton_hurt2",
                                                 "sfx_npc_skeleton_hurt3",
                                                 "sfx_npc_skeleton_hurt4"};
            // With int bounds the upper limit is excluded, so each of the four sounds can be
            // picked.
            Audio.PlaySoundEffect(hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)]);

            directionAttackedFrom = args.AttackDirection;

            // A zero stun leaves any running stun alone, and with none running starts one with no
            // wait; otherwise the coroutine is stopped by name and restarted, so the new stun
            // replaces the remaining time instead of running alongside it.
            if (args.StunDuration != 0f || !stunRunning) {
                stunTime = args.StunDuration;
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze) {
                actor.Rigidbody2D.velocity = Vector2.zero;
                actor.SetInputVelocityX(0,0);
                actor.AnimationController.Pause();
                if (!freezeSprite.activeInHierarchy) {
                    freezeSprite.SetActive(true);
                }
                freezeSprite.transform.position = actor.transform.position;
                // The block is a square twice the collider's width; for example, a width of 1.5
                // gives a 3 by 3 block.
                freezeSprite.transform.SetScale((actor.Collider2D.bounds.size.x * 2), (actor.Collider2D.bounds.size.x * 2), 1);
            }

            // Once this runs, isAlive makes React ignore every later hit, so Die is reached only
            // once.
            if (health.CurrentHitPoints == 0) {
                isAlive = false;
                IsHurt = false;
                contactDamage.isActive = false;
                Die();
            }
        }
    }

    private IEnumerator StunTime() {

        yield return new WaitForSeconds(stunTime);
        
        rigidbody2D.velocity = Vector2.zero;
        actor.SetVelocityModifier(Vector2.zero, 0);

        freezeSprite.SetActive(false);
        IsHurt = false;

        yield return new WaitForSeconds(contactDamageDisabledDuration);

        contactDamage.isActive = true;
    }

    public void Die() {
        Audio.PlaySoundEffect("sfx_npc_bigskeleton_death");
        Game.IncreaseKilledEnemies();
        explosionSkeleton.gameObject.SetActive(true);
        // Detaching the exploding skeleton keeps it from being destroyed along with this object.
        explosionSkeleton.transform.parent = null;
        explosionSkeleton.transform.SetScaleX(1);
        explosionSkeleton.Explode(10f);
        psm.Play("DeathParticle", transform);
        Destroy(gameObject);
    }

    public bool IsHurt {

        get {
            return hurt;
        }

        set {
            hurt = value;
        }
    }
}
