/*
 * Gives a skeleton a dash. Enter adds facing × dashSpeedMultiplier to its velocity modifier unless
 * ReactToDamage reports the actor hurt, and Exit subtracts the same amount if a modifier is still
 * set.
 */
using UnityEngine;

public class RunAt : AIActorBehavior
{
	private SkeletonAIActor skeleActor;
	private ReactToDamage reactToDamage;

	private Vector2 direction = Vector2.zero;
	
	public RunAt( AIActor actor )
	{
		Priority = 0;
		AIBehaviorType = AIBehavior.RunAt;
		
		Actor = actor;
		AIActor = actor;

		// This direct cast throws if the actor is not a SkeletonAIActor.
		skeleActor = (SkeletonAIActor)actor;
		reactToDamage = Actor.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
	}

	public override void Enter()
	{
		if(reactToDamage != null && reactToDamage.IsHurt) {
			return;
		}
		Actor.ModifyVelocityAdd(new Vector2(Actor.GetFacing() * skeleActor.dashSpeedMultiplier, 0));
		base.Enter();
	}

	public override void Exit()
	{
		if(Actor.GetModVelocity() != Vector2.zero) {
			Actor.ModifyVelocityAdd(new Vector2(-(Actor.GetFacing() * skeleActor.dashSpeedMultiplier), 0));
		}
		base.Exit();
	}

	public override void ProcessInput()
	{
        
        
	}

}
