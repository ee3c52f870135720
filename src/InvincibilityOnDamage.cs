/*
 * Gives a short invincibility window after each hit. It subscribes to the owner's take-damage
 * event, turns invincibility on and records an end time. Update turns invincibility off once that
 * time passes. When flashing is allowed, a self-restarting coroutine switches every child renderer
 * off and on each flashDelay seconds until the window ends, then shows them all again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Invincibility on damage class.
/// </summary>
public class InvincibilityOnDamage : MonoBehaviour
{
	public float invincibilityLength;
	public bool allowFlash;
	public float flashDelay;
	
	private float timer;
	
	private bool started;
	
	/// <summary>
	/// Health and animator component stored.
	/// </summary>
	private Health mHealth;
	private bool OnOff = false;
	private AEAnimationControllerTk2d animator;
	private Component[] animatorRenderers;
	

	// Use this for initialization.
	private void Start ()
	{
		mHealth = GetComponent<Health>();
		animator = GetComponentInChildren<AEAnimationControllerTk2d>();
		animatorRenderers = GetComponentsInChildren<Renderer>();
		// Subscribed in Start, so hits that arrive before Start runs start no invincibility.
		mHealth.OnTakeDamageEvent += StartInvincibility;
	}
	
	/// <summary>
	/// Grabs the event arguments from the damage event
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="eventArgs">Event arguments.</param>
	private void StartInvincibility (object sender, DamageEventArgs eventArgs)
	{
		started = true;
		
		// OnOff starts false, so the first flash step hides the renderers.
		OnOff = false;
		
		mHealth.TurnOnInvincibility();
		
		// Measured in the shared frame time. For example, a hit at 12.0 with invincibilityLength
		// 1.5 ends the window on the first frame after 13.5.
		timer = EnhancedTime.TimeAtBeginningOfFrame + invincibilityLength;
		if (allowFlash) {
			StartCoroutine("Flashing");
		}
	}
	
	private void Update() {
		if (started && EnhancedTime.TimeAtBeginningOfFrame > timer) {
			started = false;
			
			mHealth.TurnOffInvincibility();
		}
	}
	
	private void ToggleOnOff()
	{
		if (OnOff) {
			OnOff = false;
		}
		else if (!OnOff) {
			OnOff = true;
		}
	}
	
	private IEnumerator Flashing()
	{
		if (OnOff) {
			SetAnimationsRenderer(true);
		}
		else if (!OnOff) {
			SetAnimationsRenderer(false);
		}
		yield return new WaitForSeconds (flashDelay);
		ToggleOnOff();
		
		if (started) {
		// Each step starts a fresh coroutine instead of looping, and the first step after the
		// window ends turns all renderers back on.
		StartCoroutine(Flashing());
		}
		else if (!started) {
			ResetOpacity();
		}
	}
	
	public void SetAnimationsRenderer (bool enabled)
	{
		foreach (Renderer r in animatorRenderers) {
			r.enabled = enabled;
		}
	}
	
	private void ResetOpacity()
	{
		foreach(Renderer r in animatorRenderers) {
			r.enabled = true;
		}
	}
	
}
