/*
 * Walks the actor in its facing direction and turns it around at ledges, walls and other
 * creatures. ProcessInput checks for ground ahead every frame, and Update probes for obstructions
 * at most once every 0.03 seconds. Both go through Flip, which ignores calls within 0.3 seconds of
 * the last turn, so one obstacle seen by two checks turns the actor only once.
 */
using UnityEngine;

public class Wander : AIActorBehavior
{
    public float lastCheck;
    public float lastFlipTime;

    private int direction = 1;

    public Wander(AIActor actor)
    {
        Priority = 0;
        AIBehaviorType = AIBehavior.Wander;

        Actor = actor;
        AIActor = actor;
    }

    public override void Enter()
    {
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
        StartMove();
    }

    public override void ProcessInput()
    {
        if (Actor.IsFalling())
        {
            return;
        }

        if (AIActor.GetFacing() == 1)
        {
            if (!AIActor.IsRightSideGrounded(false))
            {
                Flip();
            }
        }
        else if (AIActor.GetFacing() == -1)
        {
            if (!AIActor.IsLeftSideGrounded(false))
            {
                Flip();
            }
        }
    }

    protected virtual void Flip()
    {
        if (Time.time - lastFlipTime > .3f)
        {
            lastFlipTime = Time.time;
            if (Actor.GetFacing() == 1)
            {
                ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
                AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
                ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveLeft();
            }
            else if (Actor.GetFacing() == -1)
            {
                ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
                AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
                ((Move)AIActor.ValidStates[ActorStateType.Move]).MoveRight();
            }
            StartMove();
        }
           
    }

	public void StartMove()
	{
		if (Actor.GetFacing() == 1)
		{
			((Move)AIActor.ValidStates[ActorStateType.Move]).MoveRight();
		}
		else if (Actor.GetFacing() == -1)
		{
			((Move)AIActor.ValidStates[ActorStateType.Move]).MoveLeft();
		}
	}

    public override void Update()
    {
        // lastCheck limits obstruction probing to about 33 times a second.
        if (Time.time - lastCheck > 0.03f)
        {
            lastCheck = Time.time;

            if (Actor.IsTopFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy")))
            {
                
                Flip();
                return;

            }
            else if (Actor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy")))
            {
                
                Flip();
                return;
            }
            else if (Actor.IsBottomFacingObstructed(LayerMask.GetMask("Attackable", "Enemy")))
            {
                
                Flip();
                return;
            }
        }
    }
}
