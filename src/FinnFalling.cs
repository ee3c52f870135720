/*
 * Falling state for the hero. It limits jumps to one while airborne and leaves on landing or when
 * LumpyMove is active.
 */
using UnityEngine;

public class FinnFalling : ActorState 
{	
	public FinnFalling(Actor actor)
	{
		Priority = 2;
		StateType = ActorStateType.Falling;
		Actor = actor;
	}
	
	public override void Enter()
	{
		((JumpC)Actor.ValidStates[ActorStateType.Jump]).SetJumpsToOne();
		Actor.AnimationController.Play("Jump0", false, true, true);
		base.Enter();
	}
	
	public override void Update()
	{
		// Because && binds tighter than ||, edge grounding ends the fall even while Staged, but
		// plain grounding does not.
		if (Actor.IsGrounded() && !Staged || Actor.IsEdgeGrounded())
		{
			Actor.AnimationController.Play("Land", true, true, true);
			Actor.StateCollection.Remove(this);
		}
		if(Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove]))
		{
			Actor.StateCollection.Remove(this);
		}
	}

	public override void Continue()
	{
		Actor.AnimationController.Play("Jump0", false, true, true);
		base.Continue();
	}
}
