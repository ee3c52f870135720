/*
 * Sets up the Ice King character: registers idle, falling and hurt states, applies level-based
 * health upgrades and starts in Idle. Disabling clears all states except priority 0 and resets the
 * animation to Idle.
 */
using UnityEngine;

public class IceKingActor : CharacterActor 
{
    public IceKingActor() { }

    public override void Awake()
    {
        AddState(new IceKingIdle(this));
        AddState(new IceKingFalling(this));
        // extraKnockbackOnDamageTaken is passed by value when the hurt state is built, so it keeps
        // the value present during Awake.
        AddState(new IceKingHurt(this, extraKnockbackOnDamageTaken));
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
        // The flag makes upgrades apply once per instance. Level 4 or higher sets maximum health
        // to 10, level 2 or 3 sets it to 8, and each refills health to the new maximum. Lower
        // levels leave health as it is.
        if (!appliedHealthUpgrades)
        {
            appliedHealthUpgrades = true;
            Health health = GetComponent<Health>();
            if (Unlocks.GetLevelForCharacter(CharacterName.IceKing) >= 4)
            {
                health.SetMaximumHealth(10.0f);
                health.SetHealth(health.MaximumHitPoints);
            }
            else if (Unlocks.GetLevelForCharacter(CharacterName.IceKing) >= 2)
            {
                health.SetMaximumHealth(8.0f);
                health.SetHealth(health.MaximumHitPoints);
            }
        }
    }
}
