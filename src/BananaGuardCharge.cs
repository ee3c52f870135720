/*
 * Runs one charge at the player for a spear guard. Enter picks a direction from where the player
 * stands, plays the alert animation with the charge queued, and turns spear contact damage off.
 * When the alert clip ends, Update sets the charge velocity. After that, each frame probes a box
 * ahead and damages the player through ReactToDamage. A hit, a ledge, a terrain wall or the
 * distance cap in LateUpdate stops movement and plays the finishing attack. The behavior then
 * removes itself, and Exit reports the attack to the actor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BananaGuardCharge : AIActorBehavior
{
    /// <summary>
    /// Built once in the constructor and reused for every hit; only the direction and the source
    /// object change per hit.
    /// </summary>
    private DamageEventArgs attackArgs;

    private BananaGuardChargeProperties properties;
    private BananaGuardAIActor BGActor;
    private Collider2D playerCollider;

    private bool alerted;

    private bool charging;

    private bool playerWasHit;

    private bool finishingCharge;

    private float distanceTravelled;

    private Vector3 previousPosition;

    /// <summary>
    /// Starts at -1, so the guard charges left when no player is found on either side.
    /// </summary>
    private float moveDirection = -1f;

    /// <summary>
    /// Reach in world units beyond each side of the collider scanned for the player when the charge
    /// starts.
    /// </summary>
    private float detectionRange = 10f;

    public BananaGuardCharge(AIActor actor, BananaGuardChargeProperties properties)
    {
        Priority = 3;
        AIBehaviorType = AIBehavior.BananaGuardCharge;
        Actor = actor;
        AIActor = actor;
        BGActor = actor as BananaGuardAIActor;
        this.properties = properties;

        attackArgs = new DamageEventArgs();
        attackArgs.DamageAmount = properties.chargeDamage;
        attackArgs.HorizontalVelocity = properties.knockbackVelocity.x;
        attackArgs.VerticalVelocity = properties.knockbackVelocity.y;
    }

    public override void Enter()
    {
        playerWasHit = false;
        finishingCharge = false;
        previousPosition = Actor.transform.position;
        CheckMoveDirection();
        Actor.AnimationController.Play("Alert", false, true, false);
        Actor.AnimationController.AddToQueue("Charge", false, true);
        string[] alertSounds = new string[] { "sfx_npc_banana_alert1", "sfx_npc_banana_alert2" };
        Audio.PlaySoundEffect(alertSounds[UnityEngine.Random.Range(0, alertSounds.Length)]);
        // Patrol switches spear contact damage back on in its Enter and Continue.
        BGActor.DeactivateSpearContactDamage();
        alerted = true;
        base.Enter();
    }

    public override void Exit()
    {
        BGActor.AttackExecuted();
        base.Exit();
    }

    public override void Update()
    {
        if (alerted)
        {
            // Movement begins only after the alert clip finishes. Move is called once here, and
            // later frames only check for a hit or an obstacle.
            if (!Actor.AnimationController.IsClipPlaying("Alert"))
            {
                alerted = false;
                charging = true;
                this.Move();
            }
        }
        else if (!alerted)
        {
            if (!finishingCharge)
            {
                CheckCollision();
            }

            // finishingCharge is set inside FinishCharge, so a hit stops the charge and plays the
            // attack only once.
            if (playerWasHit && !finishingCharge)
            {
                UpdateMoveDirection(0);
                FinishCharge();
            }
        }

        if(!finishingCharge)
        {
            CheckForObstacles();
        }

        // The behavior is removed only after Attack1 stops playing, so the finishing attack plays
        // in full.
        if(finishingCharge && !Actor.AnimationController.IsClipPlaying("Attack1"))
        {
            AIActor.BehaviorCollection.Remove(this);
        }
        base.Update();
    }

    public override void LateUpdate()
    {
        // Sums horizontal movement only, every frame including the alert phase.
        distanceTravelled += Mathf.Abs(AIActor.transform.position.x - previousPosition.x);
        // For example, with maxChargeMoveSpaces 5 the charge ends once the summed travel reaches 5
        // * TILE_SIZE. FinishCharge resets the sum to zero.
        if (distanceTravelled / Game.TILE_SIZE >= properties.maxChargeMoveSpaces)
        {
            UpdateMoveDirection(0);
            FinishCharge();
        }
        previousPosition = AIActor.transform.position;
        base.LateUpdate();
    }

    protected void CheckForObstacles()
    {
        // Stops at a ledge: no ground under the side the guard is facing.
        if(AIActor.GetFacing() == 1)
        {
            if(!AIActor.IsRightSideGrounded(false))
            {
                UpdateMoveDirection(0);
                FinishCharge();
            }
        }
        else if(AIActor.GetFacing() == -1)
        {
            if (!AIActor.IsLeftSideGrounded(false))
            {
                UpdateMoveDirection(0);
                FinishCharge();
            }
        }
        // Only the Terrain layer blocks a charge here, unlike the patrol, which also turns at
        // Attackable objects.
        if (AIActor.IsTopFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            UpdateMoveDirection(0);
            FinishCharge();
        }
        if (AIActor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            UpdateMoveDirection(0);
            FinishCharge();
        }
    }

    protected virtual void Move()
    {
        // Exact float comparisons; UpdateMoveDirection passes an int, which converts exactly to
        // 1f, -1f or 0f.
        if(moveDirection == 1f)
        {
            Actor.SetFacingRight();
            Actor.SetInputVelocityX(properties.chargeSpeed, properties.chargeSpeed);
        }
        else if(moveDirection == -1f)
        {
            Actor.SetFacingLeft();
            Actor.SetInputVelocityX(-properties.chargeSpeed, properties.chargeSpeed);
        }
        else if(moveDirection == 0f)
        {
            Actor.SetInputVelocityX(0f, 0f);
        }
    }

    public void FinishCharge()
    {
        distanceTravelled = 0f;
        Actor.AnimationController.Play("Attack1", false, true, false);
        string[] attackSounds = new string[] { "sfx_npc_banana_attack1", "sfx_npc_banana_attack2", "sfx_npc_banana_attack3" };
        Audio.PlaySoundEffect(attackSounds[UnityEngine.Random.Range(0, attackSounds.Length)]);
        finishingCharge = true;
    }

    public void CheckMoveDirection()
    {
        // The front box always lies to the right of the collider, whatever the facing. It spans
        // the full height and reaches detectionRange past the right edge.
        Vector2 topLeftDetection = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x,
            Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y);
        Vector2 bottomRightDetection = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + detectionRange),
            Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y);
        Vector2 topLeftDetectionBehind = new Vector2(Actor.Collider2D.bounds.center.x + -Actor.Collider2D.bounds.extents.x,
            Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y);
        Vector2 bottomRightDetectionBehind = new Vector2(Actor.Collider2D.bounds.center.x + (-Actor.Collider2D.bounds.extents.x - detectionRange),
            Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y);

        Collider2D hitFront = Physics2D.OverlapArea(topLeftDetection, bottomRightDetection, LayerMask.GetMask("Player"));
        Collider2D hitBehind = Physics2D.OverlapArea(topLeftDetectionBehind, bottomRightDetectionBehind, LayerMask.GetMask("Player"));
        // The behind box is checked second, so a player on both sides makes the guard face left.
        // With neither hit, direction and facing are unchanged.
        if (hitFront != null)
        {
            playerCollider = hitFront;
            Actor.SetFacingRight();
            moveDirection = 1f;
        }
        if (hitBehind != null)
        {
            playerCollider = hitBehind;
            Actor.SetFacingLeft();
            moveDirection = -1f;
        }
    }

    public void CheckCollision()
    {

        // The box starts at the facing edge and reaches chargeDamageRange further ahead.
        // Vertically it spans extents.y/3 above and below centre, i.e. the middle third of the
        // height: for a height of 3 that is a band 1 unit tall.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(),
            Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y / 3);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + properties.chargeDamageRange) * Actor.GetFacing(),
            Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y / 3);

        Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Player"));

        if (hit != null)
        {
            playerWasHit = true;
            attackArgs.AttackDirection = Actor.GetFacing();
            attackArgs.Object = Actor.gameObject;

            ReactToDamage react = hit.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
            // Any Player-layer collider without ReactToDamage throws instead of being skipped.
            if (react == null)
            {
                throw new MissingComponentException("The " + hit.gameObject.name +
                    " object is missing the ReactToDamage component. Attackables MUST have this component.");
            }

            react.React(attackArgs);
        }
    }

    /// <summary>
    /// Every caller passes 0, so this always stops the guard.
    /// </summary>
    private void UpdateMoveDirection(int direction)
    {
        moveDirection = direction;
        Move();
    }
}
