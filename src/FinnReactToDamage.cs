/*
 * Damage handler for the hero. It applies accepted hits to Health, clears the actor's states down
 * to priority 0, pushes an initialized Hurt state, blinks while alive, and plays a random death
 * sound when health runs out.
 */
using UnityEngine;

public class FinnReactToDamage : MonoBehaviour, ReactToDamage {
	
	private Health health;
	private Actor actor;
	private float lastTimeHit;
	private bool hurt;
	public string[] deathClipNames = new string[3] {
		"sfx_character_finn_die1",
		"sfx_character_finn_die2",
		"sfx_character_finn_die3" };
	public float invincibilityTimeWhileHurt = 2.0f;
	
	public void Awake() {
		health = GetComponent<Health>();
		actor = GetComponent<Actor>();
	}
	
	public void React (DamageEventArgs args) {
		// Damage is ignored entirely while both CampaignGameStart.manager and
		// StoryModeIntro.manager exist.
		if (CampaignGameStart.manager != null && StoryModeIntro.manager != null) {
			return;
		}
		
		// With invincibilityTimeWhileHurt at 2, a hit at 10s blocks a hit at 11s, while one at
		// 12.5s lands; lava skips that window. Health.IsInvincible blocks both.
		if (((Time.time - lastTimeHit) > invincibilityTimeWhileHurt && !health.IsInvincible) || (args.DamageType == DamageEventArgs.DamageTypes.Lava && !health.IsInvincible)) {
			lastTimeHit = Time.time;
			actor.StateCollection.ClearExceptPriority0();
			((FinnHurt)actor.ValidStates[ActorStateType.Hurt]).Initialize(args);
			actor.StateCollection.Push(actor.ValidStates[ActorStateType.Hurt]);
			health.TakeDamage(args);
			if (GetComponent<FlashOnDamage>() && health.IsAlive && gameObject.activeSelf) {
				GetComponent<FlashOnDamage>().StartBlink(8);
			}
			if (!health.IsAlive) {
				// Random.Range with ints excludes the maximum, so any of the three clips can play.
				Audio.PlaySoundEffect(deathClipNames[Random.Range(0, deathClipNames.Length)]);
			}
		}
	}
	
	public bool IsHurt {
		get { return hurt;}
		set { hurt = value;}
	}
}
