/*
 * Falling state for the fire character. Entering leaves her one jump and plays the fall clip
 * unless she is enraged; the state removes itself on landing, or when LumpyMove is on the state
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlamePrincessFalling : ActorState
{
    FlamePrincessActor FPActor;

    public FlamePrincessFalling(Actor actor)
    {
        Priority = 2;
        StateType = ActorStateType.Falling;

        this.Actor = actor;

        // The cast requires the actor to be a FlamePrincessActor, because the state reads its
        // enraged flag.
        FPActor = (FlamePrincessActor)actor;
        
    }

    public override void Enter()
    {


        ((JumpC)Actor.ValidStates[ActorStateType.Jump]).SetJumpsToOne(); //if you fall ya can still jump ya know!

        if(!FPActor.enraged)
        {
            Actor.AnimationController.Play("Fall", false, true, true); //transition on end, abort all others
        }
             
        base.Enter();
    }


    //In here you can change the facing of the Character, check for ledge animations, key up, slam, etc.
    public override void Update()
    {
        // Edge grounding ends the fall even while the state is Staged, and plain grounding ends it
        // only when it is not. The landing clip follows the rage flag.
        if ((Actor.IsGrounded() && !Staged) || Actor.IsEdgeGrounded())
        {
            if (!FPActor.enraged)
            {
                Actor.AnimationController.Play("Land", true, true, true);
            }
            else if (FPActor.enraged)
            {
                Actor.AnimationController.Play("RageLand", true, true, true);
            }

            Actor.StateCollection.Remove(this);
        }

        if (Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove]))
        {
            Actor.StateCollection.Remove(this);
        }
    }

   public override void Continue()
    {
        if (!FPActor.enraged)
        {
            Actor.AnimationController.Play("Fall", false, true, true); //transition on end, abort all others
        }

        base.Continue();
    }
}
