/*
 * Handles damage dealt to Jake. Unless the intro is running, it only acts once the invincibility
 * window since the last hit has passed, or at any time for lava, and never while Health reports
 * invincible. When it acts, it clears all states except the base one, sets up and pushes the hurt
 * state, applies the damage, and then either flashes him or plays a death sound.
 */
using UnityEngine;

public class JakeReactToDamage : MonoBehaviour, ReactToDamage
{
	private Health health;
	private Actor actor;
	private float lastTimeHit;
	private bool hurt;
	
	public string[] deathClipNames = {"sfx_character_jake_die1", "sfx_character_jake_die2", "sfx_character_jake_die3"};
	
	// once Jake is hit he has this much time before he is able to be hit again
	public float invincibilityTimeWhileHurt = 2;
	
	
	public void Awake()
	{
		health = GetComponent<Health>();
		actor = GetComponent<Actor>();
	}
	
	public void React(DamageEventArgs args)
	{
		if (CampaignGameStart.manager != null && StoryModeIntro.manager != null) { //Can't be hurt, intro active
			return;
		}
		//Hurt after the delay between hits, or by lava at any time, unless invincible
		if ((Time.time - lastTimeHit > invincibilityTimeWhileHurt && !health.IsInvincible) ||
		    (args.DamageType == DamageEventArgs.DamageTypes.Lava && !health.IsInvincible)) {
			
			lastTimeHit = Time.time;
			
			// Initialize must come before the push, because JakeHurt reads these args as soon as
			// it is entered.
			actor.StateCollection.ClearExceptPriority0();
			((JakeHurt)actor.ValidStates[ActorStateType.Hurt]).Initialize(args);
			actor.StateCollection.Push(actor.ValidStates[ActorStateType.Hurt]);
			health.TakeDamage(args);
			
			if (GetComponent<FlashOnDamage>() && health.IsAlive && gameObject.activeSelf)
				GetComponent<FlashOnDamage>().StartBlink(8);
			
			if (!health.IsAlive) {
				Audio.PlaySoundEffect(deathClipNames[Random.Range(0, deathClipNames.Length)]);
			}
		}
	}
	
	public bool IsHurt {
		get { return hurt;}
		set { hurt = value;}
	}
}
