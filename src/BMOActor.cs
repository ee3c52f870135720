/*
 * Sets up the BMO character by registering its idle, falling and hurt states and applying its
 * level-based health before the base actor initialises, then starts it on the idle state; on
 * disable it keeps only priority-0 states and returns to the idle animation.
 */
using UnityEngine;

public class BMOActor : CharacterActor {

    public override void Awake() {
        AddState(new BMOIdle(this));
        AddState(new JakeFalling(this));
        AddState(new BMOHurt(this, extraKnockbackOnDamageTaken));
        ApplyHealthUpgrades();
        base.Awake();
    }

    public override void Start() {
        base.Start();
        StateCollection.Push(ValidStates[ActorStateType.Idle]);
    }

    public void OnDisable() {
        base.OnDisable();
        StateCollection.ClearExceptPriority0();
        AnimationController.Play("Idle", false, true, false);
    }

    public override void ApplyHealthUpgrades() {
        // The flag makes the upgrade run once per object, so a second call never refills health.
        if (!appliedHealthUpgrades) {
            appliedHealthUpgrades = true;
            Health health = GetComponent<Health>();
            // At level 5 the character gets a larger health pool
            if (Unlocks.GetLevelForCharacter(CharacterName.BMO) >= 5) {
                health.SetMaximumHealth(8f);
                health.SetHealth(health.MaximumHitPoints);
            }
        }
    }
}
