/*
 * Sets up Jake: registers his idle, falling, hurt and grapple states (the punch registers itself
 * from JakePunchAttackProperties), applies his level-based health before the base actor
 * initialises, and starts him on the idle state. Disabling keeps only priority-0 states and
 * returns to the idle animation.
 */
using UnityEngine;

public class JakeActor : CharacterActor
{
	public override void Awake()
	{
		AddState(new JakeIdle(this));
		AddState(new JakeFalling(this));
		AddState(new JakeHurt(this, extraKnockbackOnDamageTaken));
		// The grapple reads the punch's properties, which sit on the same object.
		AddState(new JakeGrapple(this));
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
		StateCollection.ClearExceptPriority0();
		AnimationController.Play("Idle", false, true, false);
	}

	public override void ApplyHealthUpgrades()
	{
		if (!appliedHealthUpgrades)
		{
			appliedHealthUpgrades = true;
			Health health = GetComponent<Health>();
			// His shop upgrades add a heart at levels 2 and 4: level 4 or above gives 10 maximum
			// health and level 2 or 3 gives 8, both refilled to full.
			if (Unlocks.GetLevelForCharacter(CharacterName.Jake) >= 4)
			{
				health.SetMaximumHealth(10f);
				health.SetHealth(health.MaximumHitPoints);
			}
			else if (Unlocks.GetLevelForCharacter(CharacterName.Jake) >= 2)
			{
				health.SetMaximumHealth(8f);
				health.SetHealth(health.MaximumHitPoints);
			}
		}
	}
}
