/*
 * Handles damage to the doodle wizard boss: it applies each accepted hit to Health, plays a hurt
 * sound and alternating hurt animations, and turns contact damage off for a short window. It
 * pushes a knockback behavior once enough damage has built up since the last knockback. When
 * health first reaches zero it runs the death sequence once, then waits for the Disappear
 * animation to finish before Die plays effects and destroys the object. Awake caches the
 * components that React relies on, so it must run before any damage arrives.
 */
using UnityEngine;
using System.Collections;

public class DoodleWizardReactToDamage : MonoBehaviour, ReactToDamage
{
	private bool hurt;
	private bool deathTriggered;
	/// <summary>
	/// Health at the last knockback. Knockback fires when health drops more than
	/// damageToTakeBeforeKnockback below it: with 100 recorded and a threshold of 20, a hit to 79
	/// knocks back and stores 79.
	/// </summary>
	private float recordedHealth;
	private Health health;
	private DoodleWizardAIActor DWActor;
	private ContactDamage contactDamage;
	private ParticleSystemManager psm;
	/// <summary>
	/// Toggles between 0 and 1, so hits alternate between Hurt1 and Hurt2.
	/// </summary>
	private int hurtIndex;

	public float hurtDuration = 0.5f;
	private float contactDamageDisabledDuration = 0.75f;

	private string[] audioClipNames = {
		"sfx_boss_doodlewizard_hurt1",
		"sfx_boss_doodlewizard_hurt2",
		"sfx_boss_doodlewizard_hurt3",
		"sfx_boss_doodlewizard_hurt4",
		"sfx_boss_doodlewizard_hurt5"
	};
	
	public void Awake()
	{
		health = GetComponent<Health> ();
		DWActor = GetComponent<DoodleWizardAIActor> ();
		contactDamage = GetComponentInChildren<ContactDamage> ();
		psm = ScriptableObject.CreateInstance<ParticleSystemManager> ();
		psm.RegisterEffect ("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
		recordedHealth = health.CurrentHitPoints;
	}

	public void React(DamageEventArgs args)
	{
		// Hits taken during knockback, and lava or crush hits, are ignored completely, with no
		// damage, sound or animation.
		if (DWActor.BehaviorCollection.Contains (DWActor.ValidBehaviors [AIBehavior.Hurt]) || args.DamageType == DamageEventArgs.DamageTypes.Lava || args.DamageType == DamageEventArgs.DamageTypes.Crush)
			return;
		
		IsHurt = true;
		
		// Contact damage stays on while pursuing; otherwise it is turned off here and HurtTimer
		// turns it back on.
		if (!DWActor.isPursuingPlayer)
			contactDamage.isActive = false;
		
		// Restarting the timer by name means each new hit extends the hurt window instead of
		// stacking timers.
		StopCoroutine ("HurtTimer");
		StartCoroutine ("HurtTimer");
		
		//consecutive invincibility damage events should not cancel out previous events

		if (args.DamageType == DamageEventArgs.DamageTypes.Invincibility)
			args.DamageAmount = Time.deltaTime;
		
		health.TakeDamage (args);
		
		if (!DWActor.IsPlayingQuoteSfx)
			Audio.PlaySoundEffect (audioClipNames [Random.Range (0, audioClipNames.Length)]);

		// deathTriggered keeps the death sequence to one run, even if further hits land before the
		// object is destroyed.
		if (health.CurrentHitPoints <= 0 && !deathTriggered) {
			deathTriggered = true;
			IsHurt = false;
			StopCoroutine ("HurtTimer");
			contactDamage.isActive = false;
			DWActor.StateCollection.Clear ();
			DWActor.AnimationController.Play ("Disappear", true, false, true);
			DWActor.Collider2D.enabled = false;
			DWActor.Rigidbody2D.gravityScale = 0;
			DWActor.SetInputVelocityX (0, 0);
			DWActor.StopTryingToPlayQuoteSfx ();
			GameHUD.manager.CallOpenBossDoor ();
			DWActor.BehaviorCollection.Clear ();
			// Die runs only after the Disappear clip completes, and FinishDeathAnimation removes
			// this handler first.
			DWActor.AnimationController.GetClipByName("Disappear").anim.OnComplete += FinishDeathAnimation;
			
			Audio.PlaySoundEffect ("sfx_introtutorial_doodlewizard_dispatched");
				
			DWActor.StopMainPathMovement (true);
			
			// The defeat is saved only for bosses that have a GUID component.
			if (GetComponent<GUID>() != null)
			{
				GameSaveData.AddToDeaftedBoss(GetComponent<GUID>().ID);
			}

			Game.UnlockAchievementId ("ATGW_imdoodledonefor");
		} else if (health.CurrentHitPoints < recordedHealth - DWActor.damageToTakeBeforeKnockback && !DWActor.BehaviorCollection.Contains (DWActor.ValidBehaviors[AIBehavior.Hurt])) {
			recordedHealth = health.CurrentHitPoints;
			DWActor.BehaviorCollection.Push (DWActor.ValidBehaviors [AIBehavior.Hurt]);
			if (args.AttackDirection != 0)
				((DoodleWizardKnockback)DWActor.ValidBehaviors [AIBehavior.Hurt]).InitKnockback (Vector2.right * args.AttackDirection);
			else
				((DoodleWizardKnockback)DWActor.ValidBehaviors [AIBehavior.Hurt]).InitKnockback (Vector2.right);
		}
		
		//only play get hurt animation if the wizard is not doing his projectile attack
		if (!DWActor.BehaviorCollection.Contains(DWActor.ValidBehaviors[AIBehavior.Projectile]))
		{
			switch(hurtIndex)
			{
			case 0:
				DWActor.AnimationController.Play("Hurt1",false,true,false);
				hurtIndex++;
				break;
				
			case 1:
				DWActor.AnimationController.Play("Hurt2",false,true,false);
				hurtIndex = 0;
				break;
			}
		}
	}

	void FinishDeathAnimation(AfterEffectAnimation obj)
	{
		DWActor.AnimationController.GetClipByName("Disappear").anim.OnComplete -= FinishDeathAnimation;
		Die ();
	}

	/// <summary>
	/// With the defaults, IsHurt clears 0.5 s after the last hit and contact damage returns 0.75 s
	/// after that, 1.25 s in total.
	/// </summary>
	IEnumerator HurtTimer()
	{
		yield return new WaitForSeconds (hurtDuration);
		IsHurt = false;
		yield return new WaitForSeconds (contactDamageDisabledDuration);
		contactDamage.isActive = true;
	}
	
	public void Die()
	{
		Audio.PlaySoundEffect ("sfx_boss_doodlewizard_death");
		CameraController.manager.ZoomToOriginal (0.5f);
		psm.Play ("BossDeath_Explosion", DWActor.transform);

		Game.IncreaseKilledEnemies ();

		Destroy (gameObject);
	}
	public bool IsHurt
	{
		get
		{
			return hurt;
		}
		set
		{
			hurt = value;
		}
	}

}
