/*
 * Idle behavior for the cat, registered with priority 3 and the Idle type; Enter and Exit add
 * nothing to the base.
 */
using UnityEngine;

public class DoodleCatIdle : AIActorBehavior 
{
	DoodleCatAIActor catActor;
	bool targetFound;
	public DoodleCatIdle(Actor actor)
	{
		this.Priority = 3;
		this.AIBehaviorType = AIBehavior.Idle;
		Actor = actor;
		catActor = (DoodleCatAIActor)actor;

	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void Exit()
	{
		base.Exit();
	}

	public void DetectPlayer1()
	{

	}
}
