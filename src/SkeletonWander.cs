/*
 * A Wander that also looks for the player straight ahead and pushes the RunAt behavior when it
 * finds one.
 */
using UnityEngine;

public class SkeletonWander : Wander
{

	private Vector2 direction = Vector2.zero;

	public SkeletonWander(AIActor actor) : base(actor)
	{

	}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void Update()
	{
		base.Update();
	}

	public override void ProcessInput()
	{
		base.ProcessInput();
		// This runs after base.ProcessInput, so ledge turning still happens while both managers
		// exist; only the player search is skipped.
		if (CampaignGameStart.manager != null && StoryModeIntro.manager != null)
		{
			return;
		}
		if (Actor.IsFalling())
		{
			return;
		}
		if (AIActor.GetFacing() == 1)
		{
			direction = Vector2.right;		
	    }
		else if(AIActor.GetFacing() == -1)
		{
			direction = -Vector2.right;
	  }

		// Sweeps a 0.1 by 2 box 5 units along the facing, and the 1 << layer bit mask limits hits
		// to the Player layer.
		RaycastHit2D hit = Physics2D.BoxCast(Actor.Transform.position, new Vector2(0.1f, 2), 0, direction, 5, 1 << LayerMask.NameToLayer("Player"));
		Debug.DrawRay(Actor.Transform.position, direction * 5, Color.yellow);
		if (hit.collider != null)
		{
			AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.RunAt]);
			return;					
    	}
	}
	
}
