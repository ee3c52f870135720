/*
 * Makes the actor pause before turning at ledges, walls and creatures, and hands off to the
 * GunterSlide behavior when the player enters a box ahead of it. ProcessInput and Update only arm
 * the delay through StartFlip, which stops the actor and plays Idle. Update alone ends the delay,
 * by calling the inherited Flip. The waitingToFlip flag stops a second trigger from restarting the
 * timer while a turn is pending. While Staged, nothing is checked, and Update queues a move
 * restart for the first frame after staging ends.
 */
using UnityEngine;

public class GunterWander : Wander
{

    /// <summary>
    /// Turns the tile counts in detectionRange into world units in CheckPlayerDetection.
    /// </summary>
    private const float TILE_SIZE = 2.66667f;

    private bool waitingToFlip;
    private float flipTimer;
    private bool startMoveQueued;

    private float flipDelay = 2.5f;
    private Vector2 detectionRange = new Vector2(4, 3);
    private GunterAIActor GunterActor;

    public GunterWander(AIActor actor) : base(actor)
    {

        GunterActor = actor as GunterAIActor;

    }

    public override void ProcessInput()
    {
        if (Actor.IsFalling() || Staged)
        {
            return;
        }
        if (AIActor.GetFacing() == 1)
        {
            if (!AIActor.IsRightSideGrounded(false))
            {
                if(!waitingToFlip) {
                    StartFlip();
                }
            }
        }
        else if (AIActor.GetFacing() == -1)
        {
            if (!AIActor.IsLeftSideGrounded(false))
            {
                if (!waitingToFlip)
                {
                    StartFlip();
                }
            }
        }


    }

    public override void Update()
    {
        if (!Staged)
        {
            if (waitingToFlip && Time.time > flipTimer)
            {
                waitingToFlip = false;
                Flip();
            }

            if (Actor.IsTopFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy")) && !waitingToFlip)
            {
                StartFlip();
                return;

            }
            else if (Actor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy")) && !waitingToFlip)
            {
                StartFlip();
                return;
            }
            else if (Actor.IsBottomFacingObstructed(LayerMask.GetMask("Attackable", "Enemy")) && !waitingToFlip)
            {
                StartFlip();
                return;
            }
            // This runs after the obstruction probes, so a frame that starts a flip returns before
            // any slide can be pushed.
            if (CheckPlayerDetection() && GunterActor.attackTimerOver)
            {
                AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GunterSlide]);
            }
        }

        // startMoveQueued records that the behavior was staged, so walking starts again on the
        // first unstaged frame.
        if (Staged)
        {
            startMoveQueued = true;
        }
        if (!Staged && startMoveQueued)
        {
            startMoveQueued = false;
            StartMove();
        }

    }

    private void StartFlip()
    {
        ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
        Actor.AnimationController.Play("Idle", false, true, false);
        waitingToFlip = true;
        // Update compares Time.time with this value, so the turn happens on the first frame more
        // than 2.5 seconds later.
        flipTimer = Time.time + flipDelay;
    }

    private bool CheckPlayerDetection()
    {
        // Example, facing 1 with center (0,0) and extents (0.5,0.5): the start is (-0.5,0.5) and
        // the end is (-0.5+4*2.66667, 0.5-3*2.66667), about (10.17,-7.5). That is a box four tiles
        // wide from the rear edge and three tiles down from the top.
        Vector2 startPoint = new Vector2(Actor.Collider2D.bounds.center.x - Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y);
        Vector2 endPoint = new Vector2(Actor.Collider2D.bounds.center.x + (-Actor.Collider2D.bounds.extents.x + detectionRange.x * TILE_SIZE) * Actor.GetFacing(), Actor.Collider2D.bounds.center.y + (Actor.Collider2D.bounds.extents.y - detectionRange.y * TILE_SIZE));
        Collider2D hit = Physics2D.OverlapArea(startPoint, endPoint, LayerMask.GetMask("Player"));
        Debug.DrawLine(startPoint, endPoint, Color.magenta);
        if (hit != null)
        {
            return true;
        }
        return false;
    }

}
