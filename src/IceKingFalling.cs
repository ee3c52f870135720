/*
 * Falling state for the Ice King. Entering limits remaining jumps to one and plays Fall. It
 * removes itself and plays Land when grounded and not staged, or when edge-grounded.
 */
using UnityEngine;

public class IceKingFalling : ActorState 
{
    public IceKingFalling(Actor actor)
    {
        Priority = 2;
        StateType = ActorStateType.Falling;
        Actor = actor;
    }

    public override void Enter()
    {
        ((JumpC)Actor.ValidStates[ActorStateType.Jump]).SetJumpsToOne();

        Actor.AnimationController.Play("Fall", false, true, true);
    }

    public override void Update()
    {
        // && binds tighter than ||, so being edge-grounded ends the fall even while staged.
        if (Actor.IsGrounded() && !Staged || Actor.IsEdgeGrounded())
        {
            Actor.AnimationController.Play("Land", true, true, true);
            Actor.StateCollection.Remove(this);
        }
    }

    public override void Continue()
    {
        Actor.AnimationController.Play("Fall", false, true, true);
        base.Continue();
    }
}
