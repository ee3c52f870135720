/*
 * Damage handler for the Ice King. It applies accepted hits to Health, clears the actor's states
 * down to priority 0, pushes his Hurt state after handing it the hit, blinks while he is alive and
 * plays a death sound when health runs out.
 */
using UnityEngine;

public class IceKingReactToDamage : MonoBehaviour, ReactToDamage
{
	private Health health;
	private Actor actor;
	private float lastTimeHit;
	private bool hurt;

	public string[] deathClipNames = new string[] { "sfx_character_iceking_die1" };
	public float invincibilityTimeWhileHurt = 2f;

	public void Awake()
	{
		health = GetComponent<Health>();
		actor = GetComponent<Actor>();
	}

	public void React(DamageEventArgs args)
	{
		// No hit lands while the story intro runs.
		if (CampaignGameStart.manager != null && StoryModeIntro.manager != null)
		{
			return;
		}

		// A hit lands once the window since the last one has passed, or at any time for lava,
		// unless Health reports him invincible.
		if ((Time.time - lastTimeHit > invincibilityTimeWhileHurt && !health.IsInvincible) || (args.DamageType == DamageEventArgs.DamageTypes.Lava && !health.IsInvincible))
		{
			lastTimeHit = Time.time;
			// IceKingHurt reads the hit as soon as it is entered, so it gets it before the push.
			actor.StateCollection.ClearExceptPriority0();
			((IceKingHurt)actor.ValidStates[ActorStateType.Hurt]).Initialize(args);
			actor.StateCollection.Push(actor.ValidStates[ActorStateType.Hurt]);
			health.TakeDamage(args);
			if (GetComponent<FlashOnDamage>() && health.IsAlive && gameObject.activeSelf)
			{
				GetComponent<FlashOnDamage>().StartBlink(8);
			}
			if (!health.IsAlive)
			{
				Audio.PlaySoundEffect(deathClipNames[Random.Range(0, deathClipNames.Length)]);
			}
		}
	}

	public bool IsHurt
	{
		get { return hurt; }
		set { hurt = value; }
	}
}
