/*
 * Sets up the hero's states and health. Awake registers Idle, Falling and Hurt and applies
 * unlock-based health before base setup, and Start enters Idle. The appliedHealthUpgrades flag
 * makes the health change happen only once.
 */
using UnityEngine;

public class FinnActor : CharacterActor
{
	public override void Awake()
	{
		AddState(new FinnIdle(this));
		AddState(new FinnFalling(this));
		AddState(new FinnHurt(this, extraKnockbackOnDamageTaken));
		ApplyHealthUpgrades();
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		StateCollection.Push(ValidStates[ActorStateType.Idle]);
	}

	public void OnDisable()
	{
		base.OnDisable();
		// Clearing states on disable leaves the actor idle when it is enabled again.
		StateCollection.ClearExceptPriority0();
		AnimationController.Play("Idle", false, true, false);
	}

	public override void ApplyHealthUpgrades()
	{
		if (!appliedHealthUpgrades)
		{
			appliedHealthUpgrades = true;
			Health health = GetComponent<Health>();
			// Level 5 or above gives 12 maximum health and level 1 to 4 gives 8, both refilled to
			// full; level 3, for example, gives 8.
			if (Unlocks.GetLevelForCharacter(CharacterName.Finn) >= 5)
			{
				health.SetMaximumHealth(12f);
				health.SetHealth(health.MaximumHitPoints);
			}
			else if (Unlocks.GetLevelForCharacter(CharacterName.Finn) >= 1)
			{
				health.SetMaximumHealth(8f);
				health.SetHealth(health.MaximumHitPoints);
			}
		}
	}
}
