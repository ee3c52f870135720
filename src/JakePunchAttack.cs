/*
 * Runs the stretching punch. On each Update the fist slides out at speedOut until it reaches
 * maximumDistance or hits an enemy, then slides back at speedIn. The arm sprite is stretched to
 * span from the body to the fist. While the fist goes out, a box around it deals damage once per
 * enemy, and touching Terrain hands over to the JakeGrapple state at that wall's edge. A separate
 * slap path swaps the fist for a slap hand after a delay and hits the enemies that
 * CheckIfSlapIsValid collected. Enter refuses to start during cooldown, freezes the body and
 * pauses the Idle, Jump and Move states. Exit undoes all of this through EndAttack.
 */
using UnityEngine;
using System.Collections.Generic;

public class JakePunchAttack : ActorState {
	private JakePunchAttackProperties properties;
	private bool attacking;
	private bool punchingOut;
	private bool punchingIn;
	private float currentDistance;
	private DamageEventArgs damageEventArgs = new DamageEventArgs();
	private Vector2 pointA = Vector2.zero;
	private Vector2 pointB = Vector2.zero;
	private float PUNCH_OFFSET = 0.4f;
	private float ARM_SCALE_FACTOR = 1.67f;
	/// <summary>
	/// Enemies already damaged during the current extension are kept here, so an enemy that stays
	/// in the box is hit only once.
	/// </summary>
	private List<Collider2D> previousEnemiesHit = new List<Collider2D>();
	private int terrainOverlapLayerMask;
	
	private float punchDelayTimer;
	private float groundPunchDelayTimer;
	
	private int lastHitIndex;
	
	// Slapping
	private bool slapping;
	private Collider2D[] slappedEnemies;
	private float slappedTime;
	private bool slapped;
	
	private float knockbackVelocity = 5.0f;
	
	public JakePunchAttack(Actor actor, JakePunchAttackProperties properties)
	{
		Priority = 3;
		this.properties = properties;
		StateType = ActorStateType.JakePunchAttack;
		Actor = actor;
		
		properties.jakeArm.SetActive(false);
		properties.jakeFist.SetActive(false);
		properties.jakesSlap.SetActive(false);
		
		// Builds a single-bit mask for the Terrain layer. The & 31 keeps the shift inside an int.
		// For layer 8 the mask is 256.
		terrainOverlapLayerMask |= 1 << (LayerMask.NameToLayer("Terrain") & 31);
	}
	
	public override void Update()
	{
		if (attacking) {
			ProcessAttack();
		}
	}
	
	public override void ProcessInput()
	{
	}
	
	private void CancelAttack()
	{
		Actor.StateCollection.Remove(this);
	}
	
	private void CalculateJakesArmScale()
	{
		// The arm length is the horizontal gap between fist and body minus PUNCH_OFFSET, signed by
		// facing. With the fist 2.4 ahead and facing -1, the scale is -2.0, which mirrors the arm.
		// Its local x is mirrored the same way.
		float scaleArm = (Mathf.Abs(properties.jakeFist.transform.position.x - Actor.transform.position.x) - PUNCH_OFFSET) * Actor.GetFacing();
		properties.jakeArmSprite.scale = new Vector3(scaleArm, 1, 1);
		properties.jakeArmSprite.transform.SetLocalX(Mathf.Abs(properties.jakeArmSprite.transform.localPosition.x) * Actor.GetFacing());

	}
	
	private void PunchOut()
	{
		// The fist is placed at the distance from before this frame's step, then the distance
		// grows. With speedOut 10 and dt 0.02 the fist moves 0.2 per frame, so a maximumDistance
		// of 3 takes about 15 frames.
		if (currentDistance < properties.maximumDistance) {
			properties.jakeFist.transform.SetScaleX(Actor.GetFacing());
			properties.jakeFist.transform.SetLocalX(((properties.jakeFistStartPosition.x + currentDistance) * Actor.GetFacing()));
			currentDistance += Time.deltaTime * properties.speedOut;
			CalculateJakesArmScale();
		}
		else {
			// At full reach the distance is clamped, the punch turns back, and the hit list is
			// cleared.
			currentDistance = properties.maximumDistance;
			properties.jakeFist.transform.SetScaleX(Actor.GetFacing());
			properties.jakeFist.transform.SetLocalX((properties.jakeFistStartPosition.x + properties.maximumDistance) * Actor.GetFacing());
			punchingOut = false;
			punchingIn = true;
			previousEnemiesHit.Clear();
			CalculateJakesArmScale();
		}
	}
	
	private void PunchIn()
	{
		if (currentDistance > 0) {
			properties.jakeFist.transform.SetScaleX(Actor.GetFacing());
			properties.jakeFist.transform.SetLocalX((properties.jakeFistStartPosition.x + currentDistance) * Actor.GetFacing());
			currentDistance -= Time.deltaTime * properties.speedIn;
			CalculateJakesArmScale();
		}
		else {
			// The aerial cooldown is set only when the punch finishes in the air. Enter checks it.
			if (!Actor.IsGrounded()) {
				punchDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.aerialPunchDelayBeforePunchAgain;
			}
			Actor.StateCollection.Remove(this);
		}
	}
	
	private void ProcessAttack()
	{
		properties.jakeArm.SetActive(true);
		properties.jakeFist.SetActive(true);
		
		// Order matters here: the fist moves first, then the hit box is rebuilt from its new
		// position, then enemies are checked before terrain. An enemy against a wall is therefore
		// damaged before the grapple takes over.
		if (punchingOut) {
			PunchOut();
			CalculateOverlapPosition();
			CheckIfEnemiesHitAndDealDamage();
			CheckIfTerrainHitAndGotoGrappleMode();
		}
		else if (punchingIn) {
			PunchIn();
		}
		else if (slapping) {
			Slapping();
		}
	}
	
	public bool CheckIfSlapIsValid()
	{
		CalculateOverlapPosition();
		
		// The enemies found here are kept, and Slapping damages exactly these. The stored time
		// starts the punch-to-slap delay.
		slappedEnemies = Physics2D.OverlapAreaAll(pointA, pointB, LayerMask.GetMask("Attackable", "Enemy"));
		
		if (slappedEnemies.Length == 0)
			return false;
		
		slappedTime = Time.time;
		return true;
	}
	
	public void Slapping()
	{
		
		// After delayTurningPunchIntoSlap, the slap fires once. The slapped flag guards it, and
		// the slap uses the base damage with no level check.
		if (slappedTime + properties.delayTurningPunchIntoSlap < Time.time && !slapped) {
			slapped = true;
			properties.jakesSlap.SetActive(true);
			properties.jakeFist.SetActive(false);
			properties.jakesSlap.transform.localPosition = properties.jakeFist.transform.localPosition;
			properties.jakesSlap.GetComponentInChildren<Animator>().Play("Jake_HandSlap");
			
			for (int i = 0; i < slappedEnemies.Length; i++) {
				Audio.PlaySoundEffect("sfx_character_jake_slap");
				damageEventArgs.DamageAmount = properties.damage;
				damageEventArgs.AttackDirection = Actor.GetFacing();
				damageEventArgs.HorizontalVelocity = knockbackVelocity;
				damageEventArgs.StunDuration = properties.stunTime;
				previousEnemiesHit.Add(slappedEnemies[i]);
				ReactToDamage reactToDamage = slappedEnemies[i].GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				
				if (reactToDamage != null) {
					reactToDamage.React(damageEventArgs);
				}
			}
			// Resetting the time makes delayTurningSlapIntoPunch count from the moment of the
			// slap, not from CheckIfSlapIsValid.
			slappedTime = Time.time;
		}
		if (slappedTime + properties.delayTurningSlapIntoPunch < Time.time && slapped) {
			properties.jakeFist.SetActive(true);
			properties.jakesSlap.SetActive(false);
			slapping = false;
			punchingIn = true;
		}
		
		
	}
	
	private void CalculateOverlapPosition()
	{
		// The box is built from the fist's extents e. Facing 1, it spans x from fist−2e to fist.
		// Facing -1, it spans from fist−e to fist+3e. Vertically it covers fist±e.y. For e=0.5
		// facing -1, that is fist−0.5 to fist+1.5.
		float facing1 = Actor.GetFacing() == 1 ? 2 : 1;
		float facing2 = Actor.GetFacing() == -1 ? 2 : 1;
		
		pointA.x = properties.jakeFist.transform.position.x - (properties.jakeFistSprite.GetBounds().extents.x * facing1);
		pointA.y = properties.jakeFist.transform.position.y + (properties.jakeFistSprite.GetBounds().extents.y);
		pointB.x = pointA.x + (properties.jakeFistSprite.GetBounds().extents.x * (2 * facing2));
		pointB.y = pointA.y - (properties.jakeFistSprite.GetBounds().extents.y * 2);
	}
	
	private void CheckIfEnemiesHitAndDealDamage()
	{
		Collider2D[] collisions = Physics2D.OverlapAreaAll(pointA, pointB, LayerMask.GetMask("Attackable", "Enemy"));
		
		for (int i = 0; i < collisions.Length; i++) {
			
			if (previousEnemiesHit.Contains(collisions[i])) {
				continue;
			}

			CameraController.manager.ShakeCamera(properties.shakeStrength, properties.shakeDecay);
			Audio.PlaySoundEffect("sfx_character_jake_attack-attach");
			// Damage depends on Jake's unlock level. Level 3 or higher uses damageAtLevel3.
			if (Unlocks.GetLevelForCharacter(CharacterName.Jake) >= 3) {
				damageEventArgs.DamageAmount = properties.damageAtLevel3;
			}
			else {
				damageEventArgs.DamageAmount = properties.damage;
			}
			
			// One DamageEventArgs instance is refilled and passed to every enemy hit, never newly
			// created.
			damageEventArgs.AttackDirection = Actor.GetFacing();
			damageEventArgs.HorizontalVelocity = knockbackVelocity;
			damageEventArgs.StunDuration = properties.stunTime;
			previousEnemiesHit.Add(collisions[i]);
			ReactToDamage reactToDamage = collisions[i].GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				
			if (reactToDamage != null) {
				reactToDamage.React(damageEventArgs);
			}
			
			// The first new hit turns the punch back. Other enemies found in the same overlap are
			// still damaged in this loop.
			if (punchingOut) {
				punchingOut = false;
				punchingIn = true;
			}
		}
	}
	
	private void CheckIfTerrainHitAndGotoGrappleMode()
	{
		Collider2D collider = Physics2D.OverlapArea(pointA, pointB, terrainOverlapLayerMask);
		
		if (collider != null) {
			
			//can't directly copy the value from the jake grapple because they are setup on different pivot points
			float wallX = collider.bounds.center.x + (-Actor.GetFacing() * collider.bounds.size.x / 2f);
			float forceX = (Mathf.Abs(wallX - Actor.transform.position.x) - PUNCH_OFFSET) * Actor.GetFacing();
			
			properties.jakeArmSprite.scale = new Vector3(forceX, 1, 1);
			
			JakeGrapple state = (JakeGrapple)Actor.ValidStates[ActorStateType.JakeGrapple];
			state.SetEdgeOfWall(wallX);
			Actor.StateCollection.Remove(this);
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.JakeGrapple]);
		}
	}
	
	public override void Enter()
	{
		// Two cooldowns are checked. The aerial one is set by PunchIn. groundPunchDelayTimer is
		// set on every punch that starts, whether on the ground or in the air. With
		// groundPunchDelay 0.5, a punch at t=2 blocks new punches until frame time reaches 2.5.
		if (EnhancedTime.TimeAtBeginningOfFrame < punchDelayTimer) {
			Actor.StateCollection.Remove(this);
			return;
		}
		
		if (EnhancedTime.TimeAtBeginningOfFrame < groundPunchDelayTimer) {
			Actor.StateCollection.Remove(this);
			return;
		}
		
		attacking = true;
		punchingOut = true;
		
		groundPunchDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.groundPunchDelay;
		
		if (Actor.IsGrounded()) {
			Actor.AnimationController.Play(properties.attackAnimation, true, true, true);	
		}
		else {
			Actor.AnimationController.Play(properties.attackAnimationAir, true, true, true);
		}
		
		// Fist and arm are reset to the rest positions cached by JakePunchAttackProperties.Awake.
		properties.jakeArm.transform.localPosition = properties.jakeArmStartPosition;
		properties.jakeFist.transform.localPosition = properties.jakeFistStartPosition;
		
		// The movement states are paused, the body is made kinematic and its velocity zeroed. This
		// holds Jake still, even in mid-air, while the arm extends.
		Actor.PauseState(ActorStateType.Idle);
		Actor.PauseState(ActorStateType.Jump);
		Actor.PauseState(ActorStateType.Move);
		
		Actor.SetInputVelocityX(0, 0);
		Actor.SetVelocityModifier(Vector2.zero, 0);
		Actor.Rigidbody2D.isKinematic = true;
		Actor.Rigidbody2D.velocity = Vector2.zero;
		
		Audio.PlaySoundEffect("sfx_character_jake_attackstart");
	}
	
	private void EndAttack()
	{
		// Clears every attack flag and the distance, puts the fist back, restores physics and
		// resumes the paused states, so the next Enter starts from a clean state.
		previousEnemiesHit.Clear();
		lastHitIndex = 0;
		Actor.Rigidbody2D.isKinematic = false;
		currentDistance = 0;
		properties.jakeFist.transform.SetLocalX(properties.jakeFistStartPosition.x);
		attacking = false;
		punchingIn = false;
		punchingOut = false;
		slapping = false;
		slapped = false;
		properties.jakeArm.SetActive(false);
		properties.jakeFist.SetActive(false);
		Actor.ResumeState(ActorStateType.Idle);
		Actor.ResumeState(ActorStateType.Jump);
		Actor.ResumeState(ActorStateType.Move);
	}
	
	public override void Exit()
	{
		properties.jakesSlap.SetActive(false);
		EndAttack();
	}
}
