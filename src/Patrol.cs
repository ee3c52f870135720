/*
 * Walks the actor back and forth over a fixed number of tiles, keeping its own direction instead
 * of reading the facing. Enter and Continue push the Move state and start walking, and Stage and
 * Exit remove it. Each Update turns the actor at ledges and walls. Each LateUpdate adds the
 * horizontal movement since the last frame and turns the actor once spacesToMove tiles are
 * covered.
 */
using System.Collections.Generic;
using UnityEngine;

public class Patrol : AIActorBehavior
{

   
    protected float distanceTravelled;
    protected Vector3 previousPosition;
    protected int spacesToMove = 2;

    /// <summary>
    /// This starts at -1, so the first move is to the left, and Flip only negates it.
    /// </summary>
    private int direction = -1;

    public Patrol(AIActor actor, int spacesToMove)
    {
        Priority = 0;
        AIBehaviorType = AIBehavior.Patrol;

        Actor = actor;
        AIActor = actor;

        this.spacesToMove = spacesToMove;
        previousPosition = AIActor.transform.position;
    }

    public override void Enter()
    {
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
        StartMove();
        base.Enter();
    }

    public override void Continue()
    {
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
        StartMove();
        base.Continue();
    }

    public override void Stage()
    {
        base.Stage();
        AIActor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
    }

    public override void Exit()
    {
        AIActor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
        base.Exit();
    }

    protected virtual void CheckForObstacles()
    {
        if (AIActor.GetFacing() == 1)
        {
            if (!AIActor.IsRightSideGrounded(false))
            {
                // The count is reset before the turn, so the tile count starts over from the ledge
                // or wall.
                distanceTravelled = 0;
                Flip();
            }
        }
        else if (AIActor.GetFacing() == -1)
        {
            if (!AIActor.IsLeftSideGrounded(false))
            {
                distanceTravelled = 0;
                Flip();
            }
        }
        if (AIActor.IsTopFacingObstructed(LayerMask.GetMask("Terrain", "Attackable")))
        {
            distanceTravelled = 0;
            Flip();
        }
        if (AIActor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain", "Attackable")))
        {
            distanceTravelled = 0;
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
        if (direction == 1)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveRight();
        }
        else if (direction == -1)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveLeft();
        }
        else if (direction == 0)
        {
            ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
        }
    }

    public override void Update()
    {
        CheckForObstacles();
        base.Update();
    }

    public override void LateUpdate()
    {
        // Abs counts movement in either direction toward the same total.
        distanceTravelled += Mathf.Abs(AIActor.transform.position.x - previousPosition.x);
        // With spacesToMove 2, the actor turns once the summed x movement reaches 2 ×
        // Game.TILE_SIZE, and counting starts again from zero.
        if (distanceTravelled / Game.TILE_SIZE >= spacesToMove)
        {
            Flip();
            distanceTravelled = 0;
        }
        // The position is saved every frame, including the turning frame, so the next frame's
        // delta starts from here.
        previousPosition = AIActor.transform.position;
        base.LateUpdate();
    }

}
