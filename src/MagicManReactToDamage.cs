/*
 * Handles hits on the boss: it ignores lava and crush damage, marks the boss hurt, briefly
 * switches off contact damage and applies the damage to Health. On the first drop to zero or below
 * it stops states and behaviors, opens the boss door, records the defeat by GUID and waits for the
 * death clip. Die then broadcasts the fight-over message, which removes remaining bullets, and
 * destroys the boss.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class MagicManReactToDamage : MonoBehaviour, ReactToDamage
{
	private bool hurt = false;
	
	public bool IsHurt
	{
		get { return hurt; }
		set { hurt = value; }
	}
	
	public float hurtDuration = 0.5f;
	private float contactDamageDisabledDuration = 0.75f;
	private bool deathTriggered = false;
	
	private Health health;
	private MagicManAIActor MMActor;
	private ContactDamage contactDamage;
	
	private ParticleSystemManager psm;

	// Use this for initialization
	public void Awake () 
	{
		health = GetComponent<Health>();
		MMActor = GetComponent<MagicManAIActor>();
		contactDamage = GetComponentInChildren<ContactDamage>();

		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
	}
	
	public void React (DamageEventArgs args)
	{
		if(args.DamageType == DamageEventArgs.DamageTypes.Lava || args.DamageType == DamageEventArgs.DamageTypes.Crush)
			return;
		
		IsHurt = true;
		
		// Contact damage stays on while the boss is pursuing the player.
		if(!MMActor.isPursuingPlayer)
			contactDamage.isActive = false;

		// Starting by name lets StopCoroutine restart the timer, so contact damage returns 1.25
		// seconds after the latest hit (0.5 hurt plus 0.75).
		StopCoroutine ("HurtTimer");
		StartCoroutine ("HurtTimer");
		
		if (args.DamageType == DamageEventArgs.DamageTypes.Invincibility) 
		{
			// Invincibility hits deal damage equal to the frame time, about 0.017 at 60 frames per
			// second.
			args.DamageAmount = Time.deltaTime;
		}
		
		health.TakeDamage(args);
		
		if (health.CurrentHitPoints <= 0 && !deathTriggered) 
		{
			// The flag makes the death sequence run once, even if more hits arrive.
			deathTriggered = true;

			Audio.PlaySoundEffect("sfx_boss_magicman_death");

			IsHurt = false;
			StopCoroutine ("HurtTimer");
			contactDamage.isActive = false;

			MMActor.StateCollection.Clear();


			MMActor.AnimationController.Play("Death", true, false, true);
			
			MMActor.Collider2D.enabled = false;
			MMActor.Rigidbody2D.gravityScale = 0;
			MMActor.SetInputVelocityX(0.0f, 0f);
			
			GameHUD.manager.CallOpenBossDoor();

			MMActor.BehaviorCollection.Clear();
			
			MMActor.AnimationController.GetClipByName("Death").anim.OnComplete += FinishDeathAnimation;
			
			//save killed boss.
			if(GetComponent<GUID>() != null)
			{
				GameSaveData.AddToDeaftedBoss(GetComponent<GUID>().ID);
			}
		}
	}
	
	private void FinishDeathAnimation( AfterEffectAnimation obj )
	{
		MMActor.AnimationController.GetClipByName("Death").anim.OnComplete -= FinishDeathAnimation;

		Die();
	}
	
	IEnumerator HurtTimer()
	{
		yield return new WaitForSeconds(hurtDuration);
		
		IsHurt = false;

		yield return new WaitForSeconds(contactDamageDisabledDuration);
		
		contactDamage.isActive = true;
	}
	
	public void Die()
	{
		Game.IncreaseKilledEnemies();
		
		// Bullets listen for this message and destroy themselves.
		Messenger.Broadcast("MagicManFightOver");
		
		CameraController.manager.ZoomToOriginal(0.5f);

		psm.Play("BossDeath_Explosion", MMActor.transform);

		psm.DestroyAllOfName("MagicMan_Magic_Impact_Particle");
		
		Destroy(this.gameObject);
	}
}
