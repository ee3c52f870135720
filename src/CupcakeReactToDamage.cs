/*
 * Handles hits on a cupcake enemy. Each hit applies damage through Health and turns off contact
 * damage. A nonzero stun starts a timer that later restores the attack, hides the ice block and
 * turns contact damage back on. A Freeze hit stops the enemy, pauses its animation, shows an ice
 * block sized to it and removes its attack behavior. At zero hit points it plays a random death
 * sound, raises cupcakeDeath, plays death particles, counts the kill and destroys the object.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;




public class CupcakeReactToDamage : MonoBehaviour, ReactToDamage
{

    private Health health;
    private ParticleSystemManager psm;
    private Actor actor;
    private AIActor aiActor;
    private ContactDamage contactDamage;
    public bool hurt;
    private GameObject freezeSprite;
    private float stunTime;
    private bool isAlive = true;
    private float contactDamageDisabledDuration = 0.75f;

    public event CupcakeDeathDelegate cupcakeDeath;
 
    public void Awake()
    {
        actor = GetComponent<Actor>();
        aiActor = GetComponent<AIActor>();
        health = GetComponent<Health>();
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
        contactDamage = GetComponentInChildren<ContactDamage>();
        // The ice block is created once, parented to the actor and hidden; after that it is only
        // shown or hidden.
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
            //set the contact damage aside 
            contactDamage.isActive = false;

            //get hurt lol 
            health.TakeDamage(args);
            stunTime = args.StunDuration;
            if (stunTime != 0 || !stunRunning)
            {
                // Stopping first restarts the timer, so a new hit extends the stun instead of
                // running two timers side by side. The coroutine is started by name so that the
                // stop by name can find it. A zero stun leaves a running stun alone.
                StopCoroutine("StunTime");
                StartCoroutine("StunTime");
            }

            if (args.DamageType == DamageEventArgs.DamageTypes.Freeze)
            {
                actor.Rigidbody2D.velocity = Vector2.zero;

                actor.SetInputVelocityX(0, 0);
                actor.AnimationController.Pause();

               
                if (!freezeSprite.activeInHierarchy)
                {
                    freezeSprite.SetActive(true);
                }

                freezeSprite.transform.position = actor.transform.position;

                // Scaled to twice the collider width on both axes; for example, a width of 0.5
                // gives a 1 by 1 scale.
                freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2, 1.0f);
                aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.CherryBombAttack]);

            }

            if (health.CurrentHitPoints == 0)
            {
                string[] possibleDeathSFX = { "sfx_npc_cupcake_death1", "sfx_npc_cupcake_death2" };

                // With integer arguments Random.Range excludes the upper bound, so index 0 or 1 is
                // picked.
                Audio.PlaySoundEffect(possibleDeathSFX[Random.Range(0, possibleDeathSFX.Length)]);
                // Subscribers run before Die destroys the object.
                cupcakeDeath();
                contactDamage.isActive = false;
                IsHurt = false;
                isAlive = false;
                Die();
            }

        }
    }



    IEnumerator StunTime()
    {
        yield return new WaitForSeconds(stunTime);
   
            // The attack is pushed back after every stun, whether or not the hit was a Freeze.
            aiActor.BehaviorCollection.Push(aiActor.ValidBehaviors[AIBehavior.CherryBombAttack]);
            freezeSprite.SetActive(false);

        IsHurt = false;

        // For example, a StunDuration of 0.25 brings contact damage back 1.0 s after the hit.
        yield return new WaitForSeconds(contactDamageDisabledDuration);
        contactDamage.isActive = true;


    }

        public void Die()
    {

        psm.Play("DeathParticle", transform);

        Game.IncreaseKilledEnemies();
        Destroy(gameObject);

    }

    public bool IsHurt
    {
        get { return hurt; }
        set { hurt = value; }
    }


}
