/*
 * Runs a bug's single diving attack. Enter faces attackDirection, stretches the intro animation to
 * last warningAnimationDuration, queues the glide and schedules the attack sound. While the intro
 * plays, Update fires that sound once. When the intro ends, it drops normal collision with the
 * player, switches off contact damage and starts a diagonal dive. From then on each frame damages
 * every other Player or Enemy collider overlapping the bug and kills it; touching ground or a wall
 * also kills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BugBatAttack : AIActorBehavior
{
    private BugBatAttackProperties properties;

    /// <summary>
    /// Set before Enter: 1 dives right and -1 left. Any other value leaves facing unchanged and
    /// gives no horizontal dive speed.
    /// </summary>
    public int attackDirection;

    private bool warningMode;

    private Transform playerTransform;

    private float attackAudioDelay;

    private float attackAudioTimer;

    private bool audioPlayed;

    private string[] audioClipNames;

    private int randomIndexForAudioClips;

    /// <summary>
    /// Clip lengths in seconds, used so the attack sound ends as the intro ends.
    /// </summary>
    private float attack1AudioDuration = 0.729f;

    private float attack2AudioDuration = 0.663f;

    public BugBatAttack(AIActor actor, BugBatAttackProperties properties)
    {
        Priority = 3;
        AIBehaviorType = AIBehavior.BugBatAttack;
        Actor = actor;
        AIActor = actor;
        this.properties = properties;
        audioClipNames = new string[] { "sfx_npc_batbug_attack1", "sfx_npc_batbug_attack2" };
    }

    public override void Enter()
    {
        if(attackDirection == 1)
        {
            Actor.SetFacingRight();
        }
        else if(attackDirection == -1)
        {
            Actor.SetFacingLeft();
        }
        float clipLength = 17f / 12f; //1.41666666; clip length
        // Stretches the intro to the warning duration. For example, a warning of 2.8333 s gives a
        // timeScale of 1.41667 / 2.8333 = 0.5, so the intro plays at half speed.
        Actor.AnimationController.GetClipByName("AttackIntro").anim.timeScale = clipLength / properties.warningAnimationDuration;
        Actor.AnimationController.Play("AttackIntro", false, true, false);
        Actor.AnimationController.AddToQueue("AttackGlide", false, true);
        warningMode = true;

        //Audio Calculations
        randomIndexForAudioClips = UnityEngine.Random.Range(0, audioClipNames.Length); //Audio effects play in random order
        switch(randomIndexForAudioClips)
        {
            case 0:
                // For example, a 1.5 s warning gives a delay of 1.5 - 0.729 = 0.771 s. A warning
                // shorter than the clip still yields a positive delay because of Abs.
                attackAudioDelay = Mathf.Abs(properties.warningAnimationDuration - attack1AudioDuration);
                break;
            case 1:
                attackAudioDelay = Mathf.Abs(properties.warningAnimationDuration - attack2AudioDuration);
                break;
            default:
                UnityEngine.Debug.Log("Attack audio delay = 0");
                break;
        }
        attackAudioTimer = EnhancedTime.TimeAtBeginningOfFrame + attackAudioDelay;
        audioPlayed = false;

        // Keeps playerTransform current if the player character is reloaded; Exit removes the
        // handler.
        GameHUD.manager.NewCharacterLoaded += GetPlayerRef;
        base.Enter();
    }

    public override void Exit()
    {
        GameHUD.manager.NewCharacterLoaded -= GetPlayerRef;
        base.Exit();
    }

    public override void Update()
    {
        if(warningMode)
        {
            // Plays once per Enter, since audioPlayed is reset there.
            if(EnhancedTime.TimeAtBeginningOfFrame > attackAudioTimer && !audioPlayed)
            {
                audioPlayed = true;
                Audio.PlaySoundEffect(audioClipNames[randomIndexForAudioClips]);
            }

            // The dive starts only when the intro clip has stopped playing.
            if(!Actor.AnimationController.IsClipPlaying("AttackIntro"))
            {
                IgnoreNormalCollisionsWithPlayer();
                StartMove();
                warningMode = false;
            }
        }
        if(!warningMode)
        {
            CheckActorCollision();
            CheckTerrainCollision();
        }
        base.Update();
    }

    public void StartMove()
    {
        // Both components use diveSpeed, so the dive is at 45 degrees. For example, diveSpeed 6
        // and direction 1 give (6, -6).
        Actor.Rigidbody2D.velocity = new Vector2(properties.diveSpeed * attackDirection, -properties.diveSpeed);
        Actor.SetInputVelocityX(properties.diveSpeed * attackDirection, properties.diveSpeed);
    }

    private void GetPlayerRef(GameObject player)
    {
        playerTransform = player.transform;
    }

    public void IgnoreNormalCollisionsWithPlayer()
    {
        // Falls back to a tag lookup when the event has not supplied the player yet.
        if(playerTransform == null)
        {
            GameObject playerObj = GameObject.FindWithTag("Player");
            if(playerObj != null)
            {
                playerTransform = playerObj.transform;
            }
        }
        if (playerTransform != null)
        {
            Physics2D.IgnoreCollision(Actor.Collider2D, playerTransform.collider2D, true);
        }
        // Contact damage is disabled so the bug can hurt only through CheckActorCollision during
        // the dive.
        Actor.GetComponentInChildren<ContactDamage>().isActive = false;
    }

    public void CheckActorCollision()
    {
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x,
            Actor.Collider2D.bounds.max.y);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x,
            Actor.Collider2D.bounds.min.y);
        Debug.DrawLine(topLeft, bottomRight, Color.magenta);

        // The query area is the bug's own bounds, so it only finds colliders overlapping the bug.
        Collider2D[] hits = Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Player", "Enemy"));

        foreach(Collider2D col in hits)
        {
            // Skips the bug's own collider, which lies in its own bounds.
            if(col == Actor.Collider2D)
                continue;

            DamageEventArgs attack = new DamageEventArgs();
            attack.DamageAmount = properties.diveDamage;
            attack.VerticalVelocity = properties.knockbackVelocity.y;
            attack.HorizontalVelocity = properties.knockbackVelocity.x;
            attack.StunDuration = properties.stunTime;
            attack.Object = Actor.gameObject;

            // Knockback points away from the bug; a target at exactly the same x gets the default
            // -1.
            int attackDir = -1;

            if (col.gameObject.transform.position.x < Actor.transform.position.x)
            {
                attackDir = -1;
            }
            else if (col.gameObject.transform.position.x > Actor.transform.position.x)
            {
                attackDir = 1;
            }
            attack.AttackDirection = attackDir;

            ReactToDamage react = col.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;

            react.React(attack);

            // Each overlapping target is hit and followed by a kill of the bug.
            KillSelf();
        }
    }

    public void CheckTerrainCollision()
    {
        // Reaching the ground or a wall also ends the dive with the bug's death.
        if (Actor.IsGrounded())
        {
            KillSelf();
        }
        else if(Actor.IsFacingObstructed())
        {
            KillSelf();
        }
    }

    public void KillSelf()
    {
        // The behavior is removed first, then the bug damages itself by its current hit points
        // through its own ReactToDamage.
        this.AIActor.BehaviorCollection.Remove(this);
        DamageEventArgs deathBlow = new DamageEventArgs();
        deathBlow.DamageAmount = Actor.GetComponent<Health>().CurrentHitPoints;
        deathBlow.Object = Actor.gameObject;
        ReactToDamage react = Actor.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
        react.React(deathBlow);
    }
}
