/*
 * Charged-strike state with priority 3. Enter plays the start clip, scaled to finish when the
 * charge maxes, and pauses Move and Idle. While B is held, ProcessInput counts hold time: at
 * timeToHitMax the charge is maxed, the hold clip plays and the actor flashes; holding past
 * maximumHoldTime forces the release. Releasing B strikes if the charge is maxed and otherwise
 * cancels. Once attacking, Update runs ProcessAttack, which damages once inside a frame window and
 * ends the state at endOnFrame. Exit resets all flags and resumes Move and Idle. Leaving the
 * ground removes the state at any time.
 */
using UnityEngine;

public class FinnMeleeChargeAttack : ActorState {
	
	private FinnMeleeChargeAttackProperties properties;
	private float accumulatedTime;
	private bool maxed;
	private bool attacking;
	/// <summary>
	/// Ensures one damage pass per strike.
	/// </summary>
	private bool damaged;
	
	public FinnMeleeChargeAttack(Actor actor, FinnMeleeChargeAttackProperties properties)
    {
        Priority = 3;
        StateType = ActorStateType.MeleeChargeAttack;
        this.Actor = actor;
		this.properties = properties;
    }
	
	public override void Update() {
		if (!Actor.IsGrounded()) {
			Actor.StateCollection.Remove(this);
		}
		if (attacking) {
			ProcessAttack();
		}
	}
	
	public override void Exit() {
		damaged = false;
		maxed = false;
		attacking = false;
		accumulatedTime = 0.0f;
		Actor.AnimationController.Stop();
		Actor.ResumeState(ActorStateType.Move);
		Actor.ResumeState(ActorStateType.Idle);
		
	}
	
	public override void Enter() {
		Actor.AnimationController.Play(properties.animationStartName, false, true, true);
		Actor.AnimationController.GetClipByName(properties.animationStartName).anim.timeScale = 1f;
		// Stretches the start clip to last timeToHitMax seconds: a clip with duration 0.5 and a
		// timeToHitMax of 1 gets a timeScale of 0.5.
		Actor.AnimationController.GetClipByName(properties.animationStartName).anim.timeScale = Actor.AnimationController.GetClipByName(properties.animationStartName).anim.duration/properties.timeToHitMax;
		Actor.PauseState(ActorStateType.Move);
		Actor.PauseState(ActorStateType.Idle);
		Audio.PlaySoundEffect("sfx_character_finn_chargeup");
	}
	
	public override void Stage() {
		Actor.StateCollection.Remove(this);
	}
	
	public override void ProcessInput() {		
		if (Controls.ButtonHeld(ControlButton.BButton, false) && !attacking) {
			// Once maxed, time keeps accumulating until maximumHoldTime auto-releases. With
			// timeToHitMax 1 and maximumHoldTime 3, the charge maxes at 1s and the strike fires by
			// itself at 3s.
			if (accumulatedTime >= properties.timeToHitMax && !maxed) {
				Actor.AnimationController.Play(properties.animationHoldName, false, true, false);
				Actor.GetComponent<FlashOnDamage>().StartFlash(1);
				maxed = true;
			} else if (accumulatedTime >= properties.maximumHoldTime) {
				Actor.AnimationController.Play(properties.animationReleaseName, false, true, false);
				BeginAttack();
			} else {
				accumulatedTime += Time.deltaTime;
			}
		}
		
		if (Controls.ButtonReleased(ControlButton.BButton, true) && !attacking) {
			if (maxed) {
				BeginAttack();
			} else {
				// A release before the charge is maxed cancels with no strike.
				Actor.StateCollection.Remove(this);
			}
		}
	}
	
	private void BeginAttack() {
		attacking = true;
		Actor.AnimationController.Play(properties.animationReleaseName, false, true, false);
		Audio.PlaySoundEffect("sfx_character_finn_chargerelease");
	}
	
	private void ProcessAttack() {
		if (Actor.AnimationController.currentClip.anim.currentFrame >= properties.damageOnFrame &&
		    Actor.AnimationController.currentClip.anim.currentFrame <= properties.endDamageOnFrame &&
		    !damaged) {
			// The box spans from 1.5 above the collider's top at its centre to the bottom,
			// reaching past the facing edge by meleeRange. With centre x 0, extents.x 0.5, range 5
			// and facing -1, it reaches x -5.5.
			Vector2 position = new Vector2(Actor.Collider2D.bounds.center.x, Actor.Collider2D.bounds.max.y + 1.5f);
			Vector2 endPosition = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + properties.meleeRange) * Actor.GetFacing(), Actor.Collider2D.bounds.min.y);
			Collider2D[] hits = Physics2D.OverlapAreaAll(position, endPosition, LayerMask.GetMask("Attackable", "Enemy"));
			Debug.DrawLine(position, endPosition, Color.black);
			// Set before the loop, so the area is tested on only one frame even when nothing is
			// hit.
			damaged = true;
			
			for (int i = 0; i < hits.Length; i++) {
				if (hits[i].gameObject == Actor) {
					continue;
				}
				// The camera shakes once per collider hit.
				CameraController.manager.ShakeCamera(properties.shakeStrength, properties.shakeDecay);
				DamageEventArgs args = new DamageEventArgs();
				args.AttackDirection = Actor.GetFacing();
				args.DamageAmount = properties.damage;
				args.HorizontalVelocity = properties.knockbackVelocity.x;
				args.VerticalVelocity = properties.knockbackVelocity.y;
				args.StunDuration = properties.stunDuration;
				args.DamageType = DamageEventArgs.DamageTypes.ChargedMelee;
				args.Object = this.Actor.gameObject;
				
				ReactToDamage victim = hits[i].gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				if (victim != null) {
					victim.React(args);
				}
			}
		}
		
		// The state ends at endOnFrame whether or not anything was hit.
		if (Actor.AnimationController.currentClip.anim.currentFrame >= properties.endOnFrame) {
			Actor.StateCollection.Remove(this);
		}
	}
	
}
