/*
 * Handles hits on an icicle: each hit raises a hurt flag for hurtDuration seconds and passes the
 * damage to Health. The first hit that brings hit points to zero plays the break sound, disables
 * the colliders and plays the Death clip, and the object deactivates when that clip completes.
 * OnEnable revives the icicle, so a re-enabled one can take damage and die again.
 */
using UnityEngine;
using System.Collections;

public class IcicleReactToDamage : MonoBehaviour, ReactToDamage 
{
	private bool hurt;
	private bool deathTriggered;
	public float hurtDuration = 0.5f;
	
	private Icicle icicle;
	private Health health;
	private ContactDamage contactDamage;
	
	public void Awake()
	{
		icicle = GetComponent<Icicle>();
		health = GetComponent<Health>();
		contactDamage = GetComponentInChildren<ContactDamage>();
	}
	
	private void OnEnable()
	{
		health.IsAlive = true;
		deathTriggered = false;
	}
 	
	public void React(DamageEventArgs args)
	{
		IsHurt = true;
		// Restarting the timer by name means repeated hits extend one hurt window instead of
		// running several timers.
		StopCoroutine("HurtTimer");
		StartCoroutine("HurtTimer");
		health.TakeDamage(args);
		
		if (health.CurrentHitPoints <= 0.0f && !deathTriggered) 
		{
			deathTriggered = true;
			IsHurt = false;
			Die();
		}
	}
	
	private IEnumerator HurtTimer()
	{
		yield return new WaitForSeconds(hurtDuration);
		IsHurt = false;
	}
		
	public void Die()
	{
		Audio.PlaySoundEffect("sfx_boss_gunter_icicle-break");
		icicle.DisableColliders();
		icicle.animationController.Stop();
		icicle.animationController.Play("Death", true, false, true);
		icicle.animationController.GetClipByName("Death").anim.OnComplete += FinishDeathAnimation;
	}
	
	private void FinishDeathAnimation(AfterEffectAnimation obj)
	{
		gameObject.SetActive(false);
	}
	
	public bool IsHurt 
	{
		get {return hurt;}
		set {hurt = value;}
	}
}
