/*
 * Jump-and-fire behaviour. On Enter it removes patrol and the move state, picks a horizontal
 * direction from the player's position, launches at (7 × direction, 20) and keeps gravity off for
 * 0.075 seconds. Update turns gravity on at scale 2, watches for the apex, and removes the
 * behaviour once the demon is grounded with gravity on. At the apex it hangs in the air, faces the
 * player and pushes the projectile attack. When that attack's finish event fires, the stored
 * velocity is restored with gravity scale 1. Exit pushes patrol back.
 */
using System.Collections.Generic;
using UnityEngine;

public class NightoDemonGroundJump : AIActorBehavior
{
    NightoDemonGroundAIActor DemonAIActor;

    /// <summary>
    /// Search box 20 wide and 15 tall, centred on the actor.
    /// </summary>
    Vector2 detectionRange = new Vector2(20f, 15f);

	Collider2D[] playerHit = new Collider2D[1];

    /// <summary>
    /// Distance that separates a far player, jumped toward, from a near one, jumped away from.
    /// </summary>
    float closeRange = 10f;

    /// <summary>
    /// -1, 0 or 1; zero gives a straight vertical jump.
    /// </summary>
    int jumpXDirection;

    float gravityTimer;

    float gravityDelay = 0.075f;

    bool gravityOn;

    bool checkApex;

    /// <summary>
    /// Velocity at the apex, restored after the mid-air attack.
    /// </summary>
    Vector2 recordedVelocity;


    public NightoDemonGroundJump(AIActor actor)
    {
        // Priority 2, between patrol and the projectile attack.
        base.Priority = 2;
        base.AIBehaviorType = AIBehavior.Evasive;
        this.Actor = actor;
        AIActor = actor;
        DemonAIActor = (NightoDemonGroundAIActor)actor;
    }

    public override void Enter()
    {
        DemonAIActor.BehaviorCollection.Remove(DemonAIActor.ValidBehaviors[AIBehavior.Patrol]);
        DemonAIActor.StateCollection.Remove(DemonAIActor.ValidStates[ActorStateType.Move]);

        jumpXDirection = DetectPlayerGetXDirection();

        Actor.Rigidbody2D.velocity = new Vector2(7 * jumpXDirection, 20f);

        // Gravity stays off until gravityTimer passes and Update turns it on.
        Actor.Rigidbody2D.gravityScale = 0f;

        gravityOn = false;

        checkApex = true;

        gravityTimer = EnhancedTime.TimeAtBeginningOfFrame + gravityDelay;

        base.Enter();
    }

    public override void Exit()
    {
        gravityOn = false;
        DemonAIActor.BehaviorCollection.Push(DemonAIActor.ValidBehaviors[AIBehavior.Patrol]);
        base.Exit();
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void Update()
    {
        if (!gravityOn && EnhancedTime.TimeAtBeginningOfFrame > gravityTimer)
        {
            gravityOn = true;
            Actor.Rigidbody2D.gravityScale = 2f;
        }

        if (checkApex)
        {
            CheckApex();
        }

        // Requiring gravityOn stops the behaviour ending at once while the demon is still on the
        // ground at takeoff.
        if (gravityOn && Actor.IsGrounded())
        {
            DemonAIActor.BehaviorCollection.Remove(this);
        }

        base.Update();
    }

    public void CheckApex()
    {
        if (gravityOn)
        {
            // The first frame with downward speed marks the apex; checkApex then goes false, so
            // this runs once per jump.
            if (Actor.Rigidbody2D.velocity.y < 0f)
            {
                checkApex = false;
                recordedVelocity = Actor.Rigidbody2D.velocity;
                Actor.Rigidbody2D.velocity = Vector2.zero;
                Actor.Rigidbody2D.gravityScale = 0f;
                // Blocks the actor's own scan from pushing another attack while airborne; the
                // attack's exit calls AttackExecuted, which allows attacks again.
                DemonAIActor.attackAllowed = false;
                DetectPlayerGetFacing();
                ((NightoDemonProjectileAttack)DemonAIActor.ValidBehaviors[AIBehavior.Projectile]).onAttackFinish += AttackFinishedStartFall;
                DemonAIActor.BehaviorCollection.Push(DemonAIActor.ValidBehaviors[AIBehavior.Projectile]);
            }
        }
    }

    void AttackFinishedStartFall()
    {
        ((NightoDemonProjectileAttack)DemonAIActor.ValidBehaviors[AIBehavior.Projectile]).onAttackFinish -= AttackFinishedStartFall;
        // The fall resumes with the apex velocity and gravity scale 1, lighter than the 2 used on
        // the way up.
        Actor.Rigidbody2D.velocity = recordedVelocity;
        Actor.Rigidbody2D.gravityScale = 1f;
    }

    /// <summary>
    /// A far player is jumped toward and a near one away from. A player 12 units to the left gives
    /// -1; one 4 units to the left gives 1. A distance of exactly 10, an equal x, or no player
    /// gives 0.
    /// </summary>
    public int DetectPlayerGetXDirection()
    {
        Vector2 vector = new Vector2(Actor.transform.position.x - detectionRange.x / 2f, Actor.transform.position.y + detectionRange.y / 2f);
        Vector2 vector2 = new Vector2(Actor.transform.position.x + detectionRange.x / 2f, Actor.transform.position.y - detectionRange.y / 2f);

        Debug.DrawLine(vector, vector2, Color.magenta);

        Physics2D.OverlapAreaNonAlloc(vector, vector2, playerHit, LayerMask.GetMask("Player"));

        if (playerHit[0] != null)
        {
            if (playerHit[0].transform.position.x < Actor.transform.position.x && Vector2.Distance(playerHit[0].transform.position, Actor.transform.position) > closeRange)
            {
                playerHit[0] = null;
                return -1;
            }
            else if (playerHit[0].transform.position.x > Actor.transform.position.x && Vector2.Distance(playerHit[0].transform.position, Actor.transform.position) > closeRange)
            {
                playerHit[0] = null;
                return 1;
            }
            else if (playerHit[0].transform.position.x < Actor.transform.position.x && Vector2.Distance(playerHit[0].transform.position, Actor.transform.position) < closeRange)
            {
                playerHit[0] = null;
                return 1;
            }
            else if (playerHit[0].transform.position.x > Actor.transform.position.x && Vector2.Distance(playerHit[0].transform.position, Actor.transform.position) < closeRange)
            {
                playerHit[0] = null;
                return -1;
            }
        }
        playerHit[0] = null;
        return 0;
    }

    /// <summary>
    /// Turns toward the player if one is in the box; with an equal x or no player, facing is
    /// unchanged.
    /// </summary>
    public void DetectPlayerGetFacing()
    {
        Vector2 vector = new Vector2(Actor.transform.position.x - detectionRange.x / 2f, Actor.transform.position.y + detectionRange.y / 2f);
        Vector2 vector2 = new Vector2(Actor.transform.position.x + detectionRange.x / 2f, Actor.transform.position.y - detectionRange.y / 2f);

        Debug.DrawLine(vector, vector2, Color.magenta);

        Physics2D.OverlapAreaNonAlloc(vector, vector2, playerHit, LayerMask.GetMask("Player"));

        if (playerHit[0] != null)
        {
            if (playerHit[0].transform.position.x < Actor.transform.position.x)
            {
                playerHit[0] = null;
                Actor.SetFacingLeft();
            }
            else if (playerHit[0].transform.position.x > Actor.transform.position.x)
            {
                playerHit[0] = null;
                Actor.SetFacingRight();
            }
        }
        playerHit[0] = null;
    }
    

    /// <summary>
    /// Casts 0.5 units down from the bottom centre of the collider against Terrain; Update checks
    /// the actor's IsGrounded, not this.
    /// </summary>
    bool Grounded()
    {
        Vector2 leftStart = new Vector2(Actor.Collider2D.bounds.center.x, Actor.Collider2D.bounds.min.y);
        Vector2 leftEnd = new Vector2(Actor.Collider2D.bounds.center.x, Actor.Collider2D.bounds.min.y - 0.5f);

        Debug.DrawLine(leftStart, leftEnd, Color.magenta);
        RaycastHit2D left = Physics2D.Linecast(leftStart, leftEnd, LayerMask.GetMask("Terrain"));

        if (left.collider != null)
        {
            return true;
        }
        return false;
    }

}
