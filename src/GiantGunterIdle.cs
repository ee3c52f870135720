using UnityEngine;

/// <summary>
/// Idle behavior for the giant boss. While not staged, it turns to face the player, pushes the
/// rolled attack once the attack timer is over, and pushes Move when a laser is projected and the
/// player is more than 2 units away. It can also push Move after a delay set by PushMoveAfterDelay.
/// </summary>
public class GiantGunterIdle : AIActorBehavior 
{
	private GiantGunterAIActor GGActor;
	private float testTimer;
	private bool attackChecked;

	private float moveDelayTimer;
	private bool moveDelayTimerActive;

	public GiantGunterIdle(AIActor actor)
	{
		Priority = 0;
		AIBehaviorType = AIBehavior.GiantGunterIdle;
		this.AIActor = actor;
		this.Actor = actor;
		GGActor = actor as GiantGunterAIActor;
	}

	public override void ProcessInput() 
	{
		if (!Staged)
		{
			if (GGActor.attackTimerOver)
			{
				if (GGActor.nextAttack == "Slide")
				{
					AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterSlide]);
				}
				else
				if (GGActor.nextAttack == "Laser")
				{
					AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterLaser]);
				}
			}
			
			if (GGActor.projectedNextAttack == "Laser")
			{
				float distance = 2.0f;
				if (GGActor.playerRef.position.x > Actor.transform.position.x + distance)
				{
					AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterMove]);
				}
				else
				if (GGActor.playerRef.position.x < Actor.transform.position.x - distance)
				{
					AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterMove]);
				}
			}
		}
	}
	
	public override void Update()
	{
		if (!Staged)
		{
			// When the x positions are equal, the current facing is kept.
			if (GGActor.playerRef.position.x - Actor.transform.position.x > 0)
			{
				Actor.SetFacingRight();
			}
			else
			if (GGActor.playerRef.position.x - Actor.transform.position.x < 0)
			{
				Actor.SetFacingLeft();
			}

			// The one-shot delayed Move set up by PushMoveAfterDelay.
			if (EnhancedTime.TimeAtBeginningOfFrame > moveDelayTimer && moveDelayTimerActive)
			{
				moveDelayTimerActive = false;
				AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterMove]);
			}
		}
		base.Update ();
	}

	public void PushMoveAfterDelay(float delay)
	{
		moveDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + delay;
		moveDelayTimerActive = true;
	}

	public override void Enter()
	{
		// The idle animation plays only on the ground, so it does not cut into an airborne
		// animation.
		if (Actor.IsGrounded())
			Actor.AnimationController.Play ("Idle", false, true);
		base.Enter();
	}

	public override void Continue()
	{
		if (Actor.IsGrounded())
			Actor.AnimationController.Play ("Idle", true, true, true);
		base.Continue();
	}
	
	public override void Stage()
	{
		Actor.AnimationController.Stop ();
		base.Stage();
	}
}
