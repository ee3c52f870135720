/*
 * An attack behavior at priority 1, above the wander and patrol behaviors at 0, that passes input
 * to the base handling only while the actor is not falling.
 */
using UnityEngine;

public class SkeletonAttack2 : AIActorBehavior
{
    public SkeletonAttack2(AIActor actor)
    {
        Priority = 1;
        AIBehaviorType = AIBehavior.SkeletonAttacking;

        Actor = actor;
        AIActor = actor;
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void ProcessInput()
    {
        if (Actor.IsFalling())
        {
            return;
        }
        base.ProcessInput();
    }

    public override void Update()
    {
        base.Update();
    }
}
