/*
 * Walks a spear guard back and forth and hands over to the charge when the player comes near.
 * Enter and Continue push the actor's Move state and start walking, while Stage and Exit remove
 * it. LateUpdate sums horizontal travel and turns around after spacesToMove tiles. At most every
 * 0.3 seconds, Update turns the guard at ledges or walls. If the player is in range and the actor
 * allows an attack, it clears that flag and pushes the charge behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class BananaGuardPatrol : AIActorBehavior
{
    protected float distanceTravelled;

    protected Vector3 previousPosition;

    private Collider2D playerCollider;

    private BananaGuardAIActor BGActor;

    private BananaGuardReactToDamage BGReactToDamage;

    /// <summary>
    /// Time of the last throttled check; it starts at 0.
    /// </summary>
    private float lastCheck;

    private float detectionRange = 10f;

    private float closeRange = 4f;

    protected int spacesToMove = 2;

    /// <summary>
    /// Starts at -1 and Flip only negates it, so within this class it stays 1 or -1.
    /// </summary>
    private int direction = -1;

    public BananaGuardPatrol(AIActor actor, int spacesToMove)
    {
        Priority = 0;
        AIBehaviorType = AIBehavior.GuardPatrol;
        Actor = actor;
        AIActor = actor;
        BGActor = actor as BananaGuardAIActor;
        BGReactToDamage = actor.GetComponent<BananaGuardReactToDamage>();
        this.spacesToMove = spacesToMove;
        this.previousPosition = AIActor.transform.position;
    }

    public override void Update()
    {
        // The checks run only while the behavior is active and the guard is not hurt.
        if (!Staged && !BGReactToDamage.IsHurt)
        {
            // Obstacle and player checks run at most once every 0.3 seconds, not every frame.
            if (Time.time - lastCheck > 0.3f)
            {
                lastCheck = Time.time;
                CheckForObstacles();
                if (CheckPlayerDetection())
                {
                    // The flag is cleared before the push, so later checks cannot stack another
                    // charge until the actor sets it again.
                    if (BGActor.attackAvailable)
                    {
                        BGActor.attackAvailable = false;
                        float distance = Vector3.Distance(Actor.transform.position, playerCollider.transform.position);
                        AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.BananaGuardCharge]);
                    }
                }
            }
        }
        base.Update();
    }

    public bool CheckPlayerDetection()
    {
        // Both boxes span the middle half of the collider's height and reach detectionRange past
        // the right and left edges. With extents.y 1, the band is 1 unit tall.
        Vector2 topLeftDetection = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x,
            Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y / 2);
        Vector2 bottomRightDetection = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + detectionRange),
            Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y / 2);
        Vector2 topLeftDetectionBehind = new Vector2(Actor.Collider2D.bounds.center.x + -Actor.Collider2D.bounds.extents.x,
            Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y / 2);
        Vector2 bottomRightDetectionBehind = new Vector2(Actor.Collider2D.bounds.center.x + (-Actor.Collider2D.bounds.extents.x - detectionRange),
            Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y / 2);

        Collider2D hitFront = Physics2D.OverlapArea(topLeftDetection, bottomRightDetection, LayerMask.GetMask("Player"));
        Collider2D hitBehind = Physics2D.OverlapArea(topLeftDetectionBehind, bottomRightDetectionBehind, LayerMask.GetMask("Player"));
        // The front box is tested first, so when the player is on both sides, the right-hand
        // collider is stored.
        if (hitFront != null)
        {
            playerCollider = hitFront;
            return true;
        }
        if (hitBehind != null)
        {
            playerCollider = hitBehind;
            return true;
        }
        return false;
    }

    public override void Enter()
    {
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
        StartMove();
        BGActor.ActivateSpearContactDamage();
        base.Enter();
    }

    /// <summary>
    /// Runs when a stacked behavior such as the charge is removed. It restores the Move state,
    /// resumes walking in the stored direction, and re-enables spear damage, which the charge
    /// turned off.
    /// </summary>
    public override void Continue()
    {
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
        StartMove();
        BGActor.ActivateSpearContactDamage();
        base.Continue();
    }

    public override void Stage()
    {
        base.Stage();
        // Removes Move so the behavior stacked on top controls movement.
        AIActor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
    }

    public override void Exit()
    {
        AIActor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
        base.Exit();
    }

    protected void CheckForObstacles()
    {
        if(AIActor.GetFacing() == 1)
        {
            if(!AIActor.IsRightSideGrounded(false))
            {
                // Resetting the sum makes the next leg a full spacesToMove after turning at a
                // ledge.
                distanceTravelled = 0f;
                Flip();
            }
        }
        else if(AIActor.GetFacing() == -1)
        {
            if(!AIActor.IsLeftSideGrounded(false))
            {
                distanceTravelled = 0f;
                Flip();
            }
        }
        // Terrain and Attackable objects both turn the guard around.
        if (AIActor.IsTopFacingObstructed(LayerMask.GetMask("Terrain", "Attackable")))
        {
            distanceTravelled = 0f;
            Flip();
        }
        if (AIActor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain", "Attackable")))
        {
            distanceTravelled = 0f;
            Flip();
        }
    }

    protected virtual void Flip()
    {
        direction *= -1;
        StartMove();
    }

    public virtual void StartMove()
    {
        // 1 walks right and -1 walks left; 0 is never reached from this class.
        if(direction == 1)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveRight();
        }
        else if(direction == -1)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveLeft();
        }
        else if(direction == 0)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
        }
    }

    public override void LateUpdate()
    {
        // Travel is counted only while active and unhurt. previousPosition is still updated
        // meanwhile, so movement in between is not counted afterwards.
        if (!Staged && !BGReactToDamage.IsHurt)
        {
            distanceTravelled += Mathf.Abs(AIActor.transform.position.x - previousPosition.x);
            // For example, with spacesToMove 2 the guard turns after 2 * TILE_SIZE of horizontal
            // travel, giving a back-and-forth walk of that length.
            if (distanceTravelled / Game.TILE_SIZE >= spacesToMove)
            {
                Flip();
                distanceTravelled = 0f;
            }
        }
        previousPosition = AIActor.transform.position;
        base.LateUpdate();
    }
}
