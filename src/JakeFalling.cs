/*
 * Falling state for Jake (and BMO, who shares it). Entering leaves one jump for the air and plays
 * Fall; the state removes itself and plays Land on landing, or when LumpyMove is active.
 */
using UnityEngine;

public class JakeFalling : ActorState 
{	
	public JakeFalling(Actor actor)
	{
		Priority = 2;
		StateType = ActorStateType.Falling;
		Actor = actor;
	}
	
	public override void Enter()
	{
		((JumpC)Actor.ValidStates[ActorStateType.Jump]).SetJumpsToOne();
		Actor.AnimationController.Play("Fall", false, true, true);
		base.Enter();
	}
	
	public override void Update()
	{
		// && binds tighter than ||, so edge grounding ends the fall even while Staged.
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
		Actor.AnimationController.Play("Fall", false, true, true);
		base.Continue();
	}
}
