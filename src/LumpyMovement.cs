/*
 * Runs the potion power-up as an actor state. While it is on the actor's state stack the player
 * floats, steered by the touch direction, and can dash with the A or B button. Enter zeroes
 * gravity and velocity, removes any jump state, disables JumpOn, greys out the hot-swap button and
 * plays a start sound. Update removes the state when the effect timer passes, playing a warning
 * sound and blink three seconds before and an end clip timed to finish near expiry. Exit restores
 * gravity, the joystick deadzone, JumpOn and the hot-swap button. ResetTimer extends the effect
 * without re-entering the state.
 */
using UnityEngine;

public class LumpyMovement : ActorState 
{
	[HideInInspector]
	public bool isLumpy = false;
	
	public float lerpSpeed;

	private int currentDashes;
	
	private bool isDashing;
	
	private float dashTimer;
	private Vector2 currentDirection;
	private Vector2 targetDirection;
	
	private Vector2 previousDirection;
	
	private float lumpyEffectTimer;

	private float xLerpTime;
	private float yLerpTime;
	private float currentXLerpTime;
	private float currentYLerpTime;
	
	private float originalYDeadzone;
	
	private LumpyMoveProperties properties;
	private MobileControls mobileControls;
	private ParticleSystemManager psm;
	
	private JumpOn jumpOnScript;
	
	private bool warnedAlmostOver;
	
	private float startAudioDelayTimer;
	private bool playingStartAudio;
	private bool endAudioPlayed;
	private bool allowDashAudio;
	private bool currentlyPlayingDashAudio;
	private string currentDashAudioClip;
	private float dashAudioDelayTimer;
	private int pickedEndAudioIndex = -1;
	
	public Vector2 Direction
	{
		get { return currentDirection; }
	}
	
	public Vector2 TargetDirection
	{
		get { return targetDirection; }
		set {
			targetDirection = value;
			DirectionChanged();
		}
	}
	
	public LumpyMovement (Actor actor, LumpyMoveProperties newProperties)
	{
		Priority = 11;
		
		properties = newProperties;
		
		StateType = ActorStateType.LumpyMove;
		
		Actor = actor;
		// Reads the HUD's MobileControls when constructed, so the HUD must already exist.
		mobileControls = GameHUD.manager.controlsUI.GetComponent<MobileControls>();
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("Lumpy_Potion_Poof", ParticleSystemManager.ParticleTypes.Items);
		jumpOnScript = Actor.GetComponent<JumpOn>();
	}
	
	/// <summary>
	/// Restarts only the duration, the dash count and the warning flag, leaving sounds, physics and
	/// the deadzone as they are.
	/// </summary>
	public void ResetTimer ()
	{
		isLumpy = true;
		warnedAlmostOver = false;
		currentDashes = properties.maximumDashes;
		lumpyEffectTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.lumpyEffectDuration;
	}

	//When this is first entered, we set the objects velocity as zero and basically lock player's movement.
	public override void Enter ()
	{
		isLumpy = true;
		warnedAlmostOver = false;
	
		currentDashes = properties.maximumDashes;
		
		lumpyEffectTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.lumpyEffectDuration;
		
		// The deadzone is saved and set to zero so that small vertical touches steer while
		// floating; Exit restores the saved value.
		originalYDeadzone = mobileControls.yJoystickDeadzone;
		
		mobileControls.yJoystickDeadzone = 0.0f;
		
		// Any jump state on the stack is removed, so it no longer runs alongside the float.
		if (Actor.StateCollection.Contains(ActorStateType.Jump)) {
			Actor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Jump]);
		}
		
		// startAudioLength stays 0 when the fallback named sounds are used, so playingStartAudio
		// clears on the first dash press after entry.
		float startAudioLength = 0.0f;
		if (properties.lumpyStartSfx.Length > 0) {
			int clipIndex = Random.Range(0, properties.lumpyStartSfx.Length);
			Audio.PlaySoundEffectClip(properties.lumpyStartSfx[clipIndex]);
			startAudioLength = properties.lumpyStartSfx[clipIndex].length;
		}
		else {
			string[] startSounds = new string[] { "sfx_character_pb_lumpy_start1", "sfx_character_pb_lumpy_start2" };
			int soundIndex = Random.Range(0, startSounds.Length);
			Audio.PlaySoundEffect(startSounds[soundIndex]);
		}
		
		playingStartAudio = true;
		startAudioDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + startAudioLength;
		endAudioPlayed = false;
		allowDashAudio = true;
		// Chosen now so that Update can time the end clip against its length; with no end clips
		// the index is 0 and Update skips the end audio.
		pickedEndAudioIndex = Random.Range(0, properties.lumpyEndSfx.Length);
		
		Actor.AnimationController.Play (properties.lumpyIdleAnimation, false, true, false);
		
		// Zeroing gravity and velocity leaves the player hovering in place until input steers
		// them.
		Actor.Rigidbody2D.gravityScale = 0.0f;
		Actor.Rigidbody2D.velocity = Vector2.zero;
		
		jumpOnScript.enabled = false;
		
		DeactivateHotSwapButton();
	}
	
	//Switch back to normal movement and physics
	public override void Exit ()
	{
		Actor.Rigidbody2D.gravityScale = 1.0f;
		isLumpy = false;
		
		psm.Play("Lumpy_Potion_Poof", Actor.transform.position, Quaternion.Euler(Vector3.zero));
		Audio.PlaySoundEffect("sfx_powerups_lumpy_end");
		
		LumpyPotion.ReActiveAllLumpyPotions();
		
		jumpOnScript.enabled = true;
		
		mobileControls.yJoystickDeadzone = originalYDeadzone;

		ActivateHotSwapButton();
	}
	
	//This handles the requirements for when the player is dashing (checking for input)
	public override void ProcessInput()
	{
		// The four D-pad states are consumed every input pass; steering comes from the touch
		// direction read in FixedUpdate.
		Controls.ConsumeControlState (ControlButton.DPadLeft);
		Controls.ConsumeControlState (ControlButton.DPadRight);
		Controls.ConsumeControlState (ControlButton.DPadUp);
		Controls.ConsumeControlState (ControlButton.DPadDown);
		
		//Dash stuff
		if(Controls.ButtonPressed(ControlButton.AButton, true) || Controls.ButtonPressed(ControlButton.BButton, true))
		{
			// Dashes go toward the touch direction only when multi-direction dashing is enabled
			// and a direction exists; otherwise they go straight up.
			if (properties.allowMultiDirectionDash && targetDirection != Vector2.zero)
			{
				Dash (targetDirection.normalized, false);
			}
			else {
				Dash (Vector2.up, false);
			}
			
			if (properties.lumpyDashSfx.Length > 0) {
				Audio.PlaySoundEffect("sfx_powerups_lumpy_dash");
				
				// A voice clip plays only when none is still running, the start clip has finished
				// and the end clip has not begun.
				if (allowDashAudio && !currentlyPlayingDashAudio && !playingStartAudio) {
					int clipIndex = Random.Range(0, properties.lumpyDashSfx.Length);
					currentDashAudioClip = properties.lumpyDashSfx[clipIndex].name;
					Audio.PlaySoundEffectClip(properties.lumpyDashSfx[clipIndex]);
					currentlyPlayingDashAudio = true;
					dashAudioDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.lumpyDashSfx[clipIndex].length;
				}
			}
			else if (properties.lumpyDashSfx.Length == 0 && allowDashAudio) {
				Audio.PlaySoundEffect("sfx_powerups_lumpy_dash");
			}
			
			// These timers are checked only on a dash press, so the flags clear on the first press
			// after the clip length has passed.
			if (currentlyPlayingDashAudio && EnhancedTime.TimeAtBeginningOfFrame > dashAudioDelayTimer) {
				currentlyPlayingDashAudio = false;
			}
			
			if (playingStartAudio && EnhancedTime.TimeAtBeginningOfFrame > startAudioDelayTimer) {
				playingStartAudio = false;
			}
		}

	}
	
	public override void FixedUpdate()
	{
		if (!isDashing)
		{
			// Assigning through the property resets the lerp times in DirectionChanged on every
			// physics step.
			TargetDirection = mobileControls.touch_HitboxDeltaXY;
			//share this with the mobile controls (but only for when we are lumpy!)
		
			currentDirection = Vector2.Lerp(currentDirection, targetDirection, properties.changeDirectionSpeed*EnhancedTime.DeltaTimeScaled);
			
			// currentDirection eases toward the target by changeDirectionSpeed times scaled delta
			// each step, and velocity follows it. For example, a direction of (0.5, 0) with
			// moveSpeed 4 gives (2, 0).
			Actor.Rigidbody2D.velocity = currentDirection * properties.moveSpeed;
			
			//need to do this so the velocity is not reset to it's former state!
			Actor.SetInputVelocityX(currentDirection.x * properties.moveSpeed, properties.moveSpeed);
			
			// Dashing skips this block, so the zero gravity set in Dash holds until dashTimer
			// passes.
			Actor.Rigidbody2D.gravityScale = properties.lumpyGravityScale;

		}
		
	}

	public override void Update ()
	{
		
		if (EnhancedTime.TimeAtBeginningOfFrame > lumpyEffectTimer)
		{
			// Removes this state from the actor's stack once the effect time is up; the rest of
			// this Update still runs this frame.
			Actor.StateCollection.Remove (this);
		}
		
		// Runs once, three seconds before expiry, playing the warning sound and starting a blink
		// through FlashOnDamage.
		if (EnhancedTime.TimeAtBeginningOfFrame > lumpyEffectTimer - 3.0f && (true != warnedAlmostOver))
		{
			warnedAlmostOver = true;
			Audio.PlaySoundEffect("sfx_powerups_lumpy_endwarning");
			Actor.GetComponent<FlashOnDamage>().StartBlink(18);
		}
		
		// Starts the chosen end clip so that it finishes 0.6 seconds before expiry. For example, a
		// 2 second clip with expiry at 30 starts after 27.4, and from then on dash voice clips are
		// stopped.
		if (properties.lumpyEndSfx.Length > 0 && EnhancedTime.TimeAtBeginningOfFrame > lumpyEffectTimer - properties.lumpyEndSfx[pickedEndAudioIndex].length - 0.6f && !endAudioPlayed)
		{
			allowDashAudio = false;
			Audio.StopSoundEffect(currentDashAudioClip);
			endAudioPlayed = true;
			Audio.PlaySoundEffectClip(properties.lumpyEndSfx[pickedEndAudioIndex]);
		}

		// dashTimer starts at 0, so isDashing stays false until the first Dash.
		if (EnhancedTime.TimeAtBeginningOfFrame > dashTimer)
		{
			isDashing = false;
		}

		// Facing follows horizontal velocity; a velocity of zero keeps the current facing.
		if (Actor.Rigidbody2D.velocity.x > 0.0f)
		{
			Actor.SetFacingRight(); //good for now!
		}
		else if (Actor.Rigidbody2D.velocity.x < 0.0f)
		{
			Actor.SetFacingLeft();
		}
	}
	
	private void DirectionChanged ()
	{
		currentXLerpTime = 0;
		currentYLerpTime = 0;
		
		// Each axis difference divided by moveSpeed. For example, current (0, 0) to target (1,
		// 0.5) with moveSpeed 2 gives 0.5 and 0.25.
		Vector2 distanceSplit = new Vector2((targetDirection.x - currentDirection.x), (targetDirection.y - currentDirection.y));
		xLerpTime = distanceSplit.x / properties.moveSpeed;
		yLerpTime = distanceSplit.y / properties.moveSpeed;
	}
	
	public void Dash(Vector2 dashDirection, bool springLaunched = false)
	{
		isDashing = true;
		
		Actor.AnimationController.Play (properties.lumpyDashAnimation, true, true, false);
		Actor.AnimationController.AddToQueue(properties.lumpyIdleAnimation);
		
		Actor.Rigidbody2D.gravityScale = 0.0f;
		
		Actor.Rigidbody2D.velocity = Vector2.zero; //make sure it is zero first, otherwise it will affect overall velocity with first line below!!!
		
		// A spring launch scales both the velocity and the input speed cap by the spring
		// multiplier.
		if (!springLaunched) {
			Actor.Rigidbody2D.velocity = dashDirection * properties.dashSpeed;
			
			Actor.SetInputVelocityX(dashDirection.x * properties.dashSpeed, properties.dashSpeed);
		}
		else {
			Actor.Rigidbody2D.velocity = dashDirection * (properties.dashSpeed * properties.dashSpeedMultiplierFromSpringLauncher);
			
			Actor.SetInputVelocityX(dashDirection.x * (properties.dashSpeed * properties.dashSpeedMultiplierFromSpringLauncher), properties.dashSpeed * properties.dashSpeedMultiplierFromSpringLauncher);
		}
		
		// A dash lasts distance divided by speed; for example, distance 3 at speed 6 gives 0.5
		// seconds. The spring case multiplies both by the same factor, so its duration is the
		// same.
		dashTimer = EnhancedTime.TimeAtBeginningOfFrame + (properties.dashDistance / properties.dashSpeed);
		
		if (springLaunched) 
			dashTimer = EnhancedTime.TimeAtBeginningOfFrame + ((properties.dashDistance * properties.dashSpeedMultiplierFromSpringLauncher) / (properties.dashSpeed * properties.dashSpeedMultiplierFromSpringLauncher));
		
		currentDashes--;
	}
	
	private void ActivateHotSwapButton()
	{
		GameObject hsbutton = GameObject.Find("HotSwapButton");
		tk2dSprite hssprite = hsbutton.GetComponentInChildren<tk2dSprite>();
		CircleCollider2D hscollide = hsbutton.GetComponent<CircleCollider2D>();
		// Re-enables the collider so the button takes touches again, and resets its sprite colour.
		hscollide.enabled = true;
		hssprite.color = new Color(255, 255, 255, 1);
	}
	
	private void DeactivateHotSwapButton()
	{
		GameObject hsbutton = GameObject.Find("HotSwapButton");
		tk2dSprite hssprite = hsbutton.GetComponentInChildren<tk2dSprite>();
		CircleCollider2D hscollide = hsbutton.GetComponent<CircleCollider2D>();
		// Disabling the collider stops touches on the button while the power-up is active, and the
		// sprite is dimmed to match.
		hscollide.enabled = false;
		hssprite.color = new Color(92, 92, 92, 0.3f);
	}
}
