/*
 * Attack behavior for the flying demon. On entering, it aims at a player within a 20 by 20 box
 * centred on the demon and plays the Attack clip, whose frame events drive the rest. Frame 9
 * starts a lunge toward the player, frames 9 to 13 each check a box in front of the demon and send
 * damage with knockback, and frame 14 unsubscribes the handler. The lunge coroutine removes the
 * behavior about 1.15 seconds after the lunge starts, and Exit raises onFlyingAttackFinished.
 */
using System.Collections;
using UnityEngine;

public class NightoDemonFlyAttack : AIActorBehavior
{
    float meleeRange = 2.67f;
    float meleeDamage = 1f;
    Vector2 knockbackVelocity = new Vector2(10f, 10f);
    float stunDuration = 0.25f;
    float attackDelay = 1f;
    float attackSpeed = 1f;
    float lungeSpeed = 40f;
    float lungeMaxDistance = 10f;
    float lungeDuration = 0.15f;
    /// <summary>
    /// One-slot buffer for the non-allocating overlap queries. Each query reads slot 0 and then
    /// clears it, because a query that finds nothing leaves the old entry in place.
    /// </summary>
    Collider2D[] playerhit = new Collider2D[1];
    
    Vector2 detectionRange = new Vector2(20f, 20f);

    /// <summary>
    /// Unit vector toward the player, set by SetUpLunge. It keeps its previous value when no player
    /// is found; before the first sighting it is zero, so the lunge does not move.
    /// </summary>
    Vector2 lungeDirection;

    NightoDemonFlyAIActor DemonAIActor;

    public event FlyingAttackFinished onFlyingAttackFinished;

    public NightoDemonFlyAttack(AIActor actor)
    {
        Priority = 1;
        AIBehaviorType = AIBehavior.SkeletonAttacking;
        Actor = actor;
        AIActor = actor;
        DemonAIActor = (NightoDemonFlyAIActor)actor;
    }

    public override void Enter()
    {
        SetUpLunge();
        StartAttack();
        base.Enter();
    }

    public override void Exit()
    {
        if(onFlyingAttackFinished != null)
        {
            onFlyingAttackFinished();
        }
        base.Exit();
    }

    public override void Update()
    {
        base.Update();
    }

    void SetUpLunge()
    {
        Vector2 topLeft = new Vector2(Actor.transform.position.x - (detectionRange.x / 2), Actor.transform.position.y + (detectionRange.y / 2));
        Vector2 bottomRight = new Vector2(Actor.transform.position.x + (detectionRange.x / 2), Actor.transform.position.y - (detectionRange.y / 2));

        Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, playerhit, LayerMask.GetMask("Player"));

        if(playerhit[0] != null)
        {
            // Equal x positions leave the facing unchanged.
            if(playerhit[0].transform.position.x < DemonAIActor.transform.position.x)
            {
                Actor.SetFacingLeft();
            }
            else if(playerhit[0].transform.position.x > DemonAIActor.transform.position.x)
            {
                Actor.SetFacingRight();
            }

            Vector2 diffrenceVector = new Vector2(playerhit[0].transform.position.x - DemonAIActor.transform.position.x,
                playerhit[0].transform.position.y - DemonAIActor.transform.position.y);

            lungeDirection = diffrenceVector.normalized;
        }

        playerhit[0] = null;
    }

    void StartAttack()
    {
        Actor.AnimationController.Play("Attack", false, true, false);

        // The handler stays subscribed until frame 14, so the clip must reach that frame to detach
        // it. Any copy left from an earlier attack is removed first so only one is ever attached.
        Actor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame -= AttackOnEnterFrame;
        Actor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame += AttackOnEnterFrame;
    }

    void AttackOnEnterFrame(int currentFrame)
    {
        if(currentFrame == 9)
        {
            Lunge();
        }

        if(currentFrame >= 9 && currentFrame <= 13)
        {
            Attack();
        }

        if (currentFrame == 14)
        {
            Actor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame -= AttackOnEnterFrame;
        }
    }

    void Attack()
    {
        // The hit box starts at the collider's front edge and reaches meleeRange beyond it in the
        // facing direction, over the middle half of the collider's height. With centre x 0,
        // half-width 1 and facing value 1, x runs from 1 to 3.67.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x * Actor.GetFacing()), Actor.Collider2D.bounds.center.y + (Actor.Collider2D.bounds.extents.y / 2));
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + ((Actor.Collider2D.bounds.extents.x + meleeRange) * Actor.GetFacing()), Actor.Collider2D.bounds.center.y - (Actor.Collider2D.bounds.extents.y / 2));

        Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, playerhit, LayerMask.GetMask("Player"));

        if (playerhit[0] != null)
        {
            // Knockback points away from the demon; a player at the same x is pushed left.
            int direction = -1;
            if (playerhit[0].transform.position.x < DemonAIActor.transform.position.x)
            {
                direction = -1;
            }
            else if(playerhit[0].transform.position.x > DemonAIActor.transform.position.x)
            {
                direction = 1;
            }

            DamageEventArgs damageEvent = new DamageEventArgs();

            damageEvent.AttackDirection = direction;
            damageEvent.DamageAmount = meleeDamage;
            damageEvent.HorizontalVelocity = knockbackVelocity.x;
            damageEvent.VerticalVelocity = knockbackVelocity.y;
            damageEvent.StunDuration = stunDuration;
            damageEvent.Object = DemonAIActor.gameObject;

            ReactToDamage reactComponent = playerhit[0].GetComponent(typeof(ReactToDamage)) as ReactToDamage;

            if (reactComponent != null)
                reactComponent.React(damageEvent);
        }

        playerhit[0] = null;
    }

    void Lunge()
    {
        DemonAIActor.StartCoroutine(Lunging());
    }

    IEnumerator Lunging()
    {
        // Sets both body velocity and input velocity, so the lunge moves at speed 40 along
        // lungeDirection and covers about 6 units in 0.15 seconds.
        DemonAIActor.Rigidbody2D.velocity = lungeDirection * lungeSpeed;
        DemonAIActor.SetInputVelocityX((lungeDirection * lungeSpeed).x, Mathf.Abs((lungeDirection * lungeSpeed).x));

        yield return new WaitForSeconds(lungeDuration);        
        // After the lunge the demon stops and idles for one more second before the behavior
        // removes itself.
        DemonAIActor.Rigidbody2D.velocity = Vector2.zero;
        DemonAIActor.SetInputVelocityX(0, 0);
        DemonAIActor.AnimationController.Play("Idle", false, true, false);
        yield return new WaitForSeconds(1f);

        DemonAIActor.BehaviorCollection.Remove(this);
    }
}
