/*
 * Multi-hit combo state with priority 3. Each swing takes its clip, damage, timing and lunge from
 * per-attack lists in FinnMeleeComboAttackProperties, indexed by currentAttack. Update runs
 * ProcessAttack, which deals damage once per swing and then allows the next B press or ends the
 * state. Holding B long enough hands over to the charged attack when the actor is grounded and
 * unlock level is 2 or more. Level 3 speeds up the clips, and level 4 raises the damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinnMeleeComboAttackC : ActorState  {
	
	/// <summary>
	/// Cleared when a swing starts and set again once it reaches frameToEndOn, so presses mid-swing
	/// are ignored.
	/// </summary>
	private bool continueAttack = true;
	private bool attacking;
	private float attackTime;
	private int currentAttack = -1;
	private bool previousAttackHitEnemy;
	private float minimumTimeBetweenAttacks = .25f;
	private FinnMeleeComboAttackProperties properties;
	/// <summary>
	/// Captured on Enter and restored in Exit, because hits lower gravity to make the actor hang.
	/// </summary>
	private float originalGravityScale;
	private int attackDirection = 1;
	private bool initialAttack;
	private float attackVelocity;
	/// <summary>
	/// Reach of the hit box in front of the collider's transform position.
	/// </summary>
	private float OVERLAP_AREA_LENGTH = 4f;
	private float accumulatedHoldTime;
	private bool damaged;
	
	public FinnMeleeComboAttackC(Actor actor, FinnMeleeComboAttackProperties properties) {
		Priority = 3;
		this.properties = properties;
        StateType = ActorStateType.MeleeComboAttack;
        this.Actor = actor;
    }
	
	public override void Update() {
		if (attacking) {
			ProcessAttack();
		}
	}
	
	public override void Enter() {
		originalGravityScale = Actor.Rigidbody2D.gravityScale;
		continueAttack = true;
		initialAttack = true;
		base.Enter();
	}
	
	public override void ProcessInput() {
		if (Controls.ButtonHeld(ControlButton.BButton, false)) {
			// For example, with holdTimeToStartChargeAttack 0.3, the handover happens on the first
			// frame the hold total is at least 0.3; in the air or below level 2, the combo just
			// ends.
			if (accumulatedHoldTime >= properties.holdTimeToStartChargeAttack) {
				if (Actor.IsGrounded() && Unlocks.GetLevelForCharacter(CharacterName.Finn) >= 2) {
					CancelAttack();
					Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.MeleeChargeAttack]);
				} else {
					CancelAttack();
				}
			} else {
				accumulatedHoldTime += Time.deltaTime;
			}
		}
		
		if (Controls.ButtonReleased(ControlButton.BButton, true)) {
			accumulatedHoldTime = 0.0f;
		}
		
		// initialAttack makes Enter's first frame start a swing without waiting for a fresh press.
		if ((Controls.ButtonPressed(ControlButton.BButton, false) && continueAttack) || initialAttack) {
			continueAttack = false;
			damaged = false;
			attacking = true;
			attackDirection = Actor.GetFacing();
			attackVelocity = Actor.Rigidbody2D.velocity.x;
			currentAttack++;
			
			// The index wraps at attackCount (with 3 attacks, index 2 goes to 0). It then falls
			// back to 0 if the swing needs a prior hit that did not land, or if the actor is
			// airborne and the swing is ground-only.
			if (currentAttack == properties.attackCount) {
				currentAttack = 0;
			}
			
			if (properties.previousAttackMustHaveHitEnemy[currentAttack] && !previousAttackHitEnemy) {
				currentAttack = 0;
			}
			
			if (!properties.canBePerformedInAir[currentAttack] && !Actor.IsGrounded()) {
				currentAttack = 0;
			}
			
			if (properties.overrideNormalMovement[currentAttack]) {
				Actor.PauseState(ActorStateType.Move);
			}
			
			Actor.PauseState(ActorStateType.Idle);
			Audio.PlaySoundEffect(properties.audioClipName[currentAttack]);
			
			// The opening swing probes ahead with WillHitEnemy, so it can lunge before any hit has
			// been recorded.
			if (initialAttack && WillHitEnemy()) {
				previousAttackHitEnemy = true;
			}
			
			if (previousAttackHitEnemy) {
				// The lunge uses moveVelocity.x in the facing direction: 4 while facing -1 gives
				// -4.
				Vector2 velocity = Vector2.right * Actor.GetFacing() * properties.moveVelocity[currentAttack].x;
				Actor.SetInputVelocityX(velocity.x, Mathf.Abs(velocity.x));
			}
			
			if (Unlocks.GetLevelForCharacter(CharacterName.Finn) >= 3) {
				// A percentAttackSpeedIncreaseLevel3 of 25 gives a timeScale of 1.25.
				Actor.AnimationController.GetClipByName(properties.animationName[currentAttack]).anim.timeScale = 1f + properties.percentAttackSpeedIncreaseLevel3/100f;
			} else {
				Actor.AnimationController.GetClipByName(properties.animationName[currentAttack]).anim.timeScale = 1f;
			}
			
			Actor.AnimationController.Play(properties.animationName[currentAttack], true, true, true);
			attackTime = Time.time;
			initialAttack = false;
		}
	}
	
	private void CancelAttack() {
		Actor.StateCollection.Remove(this);
	}
	
	private void ResetAttackCount() {
		currentAttack = -1;
	}
		
	public RaycastHit2D[] BoxCastAll(Vector2 position, Vector2 size, float angle, Vector3 direction, float rayLength, int layerMask) {
		return Physics2D.BoxCastAll(position, size, angle, direction, rayLength, layerMask);
	}
	
	public Collider2D[] OverlapAreaAll(Vector2 positionA, Vector2 positionB, int layerMask) {
		return Physics2D.OverlapAreaAll(positionA, positionB, layerMask);
	}
	
	bool WillHitEnemy() {
		Collider2D[] colliders = OverlapAreaAll(new Vector2(Actor.Collider2D.transform.position.x, Actor.Collider2D.transform.position.y + Actor.Collider2D.bounds.extents.y), 
		                                   new Vector2(Actor.Collider2D.transform.position.x + OVERLAP_AREA_LENGTH  * Actor.GetFacing(), Actor.Collider2D.transform.position.y - Actor.Collider2D.bounds.extents.y), 
		                                   LayerMask.GetMask("Attackable", "Enemy"));
		if (colliders.Length > 0) {
			return true;
		}
		return false;
	}
	
	private void ProcessAttack() {
		// Damage is applied once per swing, on the first frame at or past frameToDealDamageOn.
		if (Actor.AnimationController.currentClip.anim.currentFrame >= properties.frameToDealDamageOn[currentAttack] && !damaged) {
			damaged = true;
			Collider2D[] hits = OverlapAreaAll(new Vector2(Actor.Collider2D.transform.position.x, Actor.Collider2D.transform.position.y + Actor.Collider2D.bounds.extents.y), 
			                                         new Vector2(Actor.Collider2D.transform.position.x + OVERLAP_AREA_LENGTH  * Actor.GetFacing(), Actor.Collider2D.transform.position.y - Actor.Collider2D.bounds.extents.y), 
			                                         LayerMask.GetMask("Attackable", "Enemy"));
			// Reset before the loop, so a swing that hits nothing breaks the hit chain for the
			// next one.
			previousAttackHitEnemy = false;
			
			for (int i = 0; i < hits.Length; i++) {
				if (hits[i].gameObject == Actor) {
					continue;
				}
				CameraController.manager.ShakeCamera(properties.shakeStrength, properties.shakeDecay);
				// Each hit drops gravity to 0.1 and zeroes vertical speed so the actor hangs in
				// the air; Exit restores the gravity.
				Actor.Rigidbody2D.gravityScale = .1f;
				Actor.Rigidbody2D.velocity = new Vector2(Actor.Rigidbody2D.velocity.x, 0f);
				previousAttackHitEnemy = true;
				
				DamageEventArgs args = new DamageEventArgs();
				args.AttackDirection = attackDirection;
				args.DamageAmount = properties.damage[currentAttack];
				if (Unlocks.GetLevelForCharacter(CharacterName.Finn) >= 4) {
					// Damage 10 with 20 percent gives 12.
					args.DamageAmount *= 1f + properties.percentDamageIncreaseLevel4/100f;
				}
				args.DamageType = DamageEventArgs.DamageTypes.Melee;
				args.HorizontalVelocity = properties.knockbackVelocity[currentAttack].x;
				args.VerticalVelocity = properties.knockbackVelocity[currentAttack].y;
				args.StunDuration = properties.stunTime[currentAttack];
				
				ReactToDamage victim = hits[i].gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				if (victim != null) {
					victim.React(args);
				}
			}
		}
		
		if (Actor.AnimationController.currentClip.anim.currentFrame >= properties.frameToEndOn[currentAttack]) {
			// On a missed swing, horizontal input stops and Idle resumes, and the state ends
			// unless B is still held; after a hit, the state waits for the next press.
			continueAttack = true;
			
			if (!previousAttackHitEnemy) {
				Actor.SetInputVelocityX(0f, 0f);
				Actor.ResumeState(ActorStateType.Idle);

				if (!Controls.ButtonHeld(ControlButton.BButton, false)) {
					Actor.StateCollection.Remove(this);
					return;
				}
			}
		}
		
		// The state also ends once the clip has stopped and B is not held, even after a hit.
		if (!Actor.AnimationController.IsClipPlaying(properties.animationName[currentAttack]) && !Controls.ButtonHeld(ControlButton.BButton, false)) {
			Actor.SetInputVelocityX(0f, 0f);
			Actor.StateCollection.Remove(this);
		}
	}
	
	public override void Exit() {
		currentAttack = -1;
		previousAttackHitEnemy = false;
		attacking = false;
		accumulatedHoldTime = 0.0f;
		Actor.Rigidbody2D.gravityScale = originalGravityScale;
		Actor.ResumeState(ActorStateType.Move);
		Actor.ResumeState(ActorStateType.Idle);
	}
	
	public bool IsAttacking {
		get { return attacking; }
	}
}
