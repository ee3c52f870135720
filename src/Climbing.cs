/*
 * Drives an Actor while it hangs on vines or a ladder. ProcessInput turns d-pad presses into
 * movement, jumping off or letting go. LateUpdate zeroes gravity, stops on release, picks one of
 * the allowed directions from the touch drag, and drops the state when no climbable is under the
 * collider. FixedUpdate then applies the chosen velocity. Every exit goes through CancelClimbing,
 * which removes the state and stamps the time that Enter uses to refuse re-entry for 0.3 seconds.
 */
using UnityEngine;

public class Climbing : ActorState {
    
	// Climbing basic properties
	private bool climbing;
	private bool overLadder;
	private bool vinesAbove;
	private float ladderCenterXPos;
	private bool moving;
	private Vector2 climbDirection;
	private Vector2 climbVelocity;
		
	// Angle step between the allowed climb directions
	private float directionAngleToRoundTo;
	
	// Jiggle or choppy movement
	private bool climbingPaused;
	private float pauseClimbingTimer;
	private float resumeClimbingTimer;
	private float latchOnDelayTimer;
	private float pause_ResumeTimeLeft;
	
	private MobileControls mobileControls;
	private ClimbProperties properties;
	private float lastClimbExitTime;

	public Climbing(Actor actor, ClimbProperties properties) {
		this.Priority = 4;
		this.properties = properties;
		
		this.StateType = ActorStateType.Climb;
		this.Actor = actor;
		
		// Integer division: 8 directions give 45, but 7 would give 51, and SetDirection would then
		// match only 0.
		this.directionAngleToRoundTo = 360 / properties.climbDirections;
		
		
		mobileControls = GameHUD.manager.controlsUI.GetComponent<MobileControls>();
	}
	
	public override void Enter() {
		// If the state is pushed within 0.3 seconds of the last CancelClimbing, it removes itself
		// at once, so a jump off the vines cannot re-latch straight away.
		if (Time.time - lastClimbExitTime < 0.3f){
			Actor.StateCollection.Remove(this);
			return;
		}
			
		
		climbing = true;
		climbingPaused = false;
		overLadder = false;
			
		Actor.AnimationController.Play(properties.climbAnimation, false, true, true);
	}
	
	private void CancelClimbing(){
		Actor.AnimationController.Stop();
		lastClimbExitTime = Time.time; 
		Actor.StateCollection.Remove(this);
		climbing = false;
		overLadder = false;
	}
	
	public override void Exit() {
		// LateUpdate zeroes gravity every frame while climbing, so leaving must restore it.
		Actor.Rigidbody2D.gravityScale = 1.0f;
		
		Actor.InputVelocity = Vector2.zero;
	}
	
	public override void FixedUpdate() {
		if (moving) {
			if (properties.climbAnimation != string.Empty && !Actor.AnimationController.IsClipPlaying(properties.climbAnimation)) {
				Actor.AnimationController.Resume();
			}
			
			// On a ladder only vertical travel is allowed, and LateUpdate also snaps x to the
			// ladder center.
			if (overLadder && climbDirection.x != 0) {
				climbDirection.x = 0;
			}
			
			climbVelocity = climbDirection * properties.climbingSpeed;
			// Without the clamp, diagonals would be faster: (1,1) times speed 7 has length about
			// 9.9, which is clamped back to 7.
			climbVelocity = Vector2.ClampMagnitude(climbVelocity, properties.climbingSpeed);
			Actor.Rigidbody2D.velocity = climbVelocity;
			Actor.SetInputVelocityX(climbVelocity.x, Mathf.Abs(climbVelocity.x));
			
		}
	}
	
	public override void ProcessInput() {
		if (Controls.ButtonPressed(ControlButton.DPadUp) || Controls.ButtonPressed(ControlButton.DPadDown, false) || Controls.ButtonPressed(ControlButton.DPadLeft) || Controls.ButtonPressed(ControlButton.DPadRight) && !climbingPaused) { 
		
			bool wasHoldingDown = false;
			if (Controls.ButtonPressed(ControlButton.DPadDown,false)|| Controls.ButtonHeld(ControlButton.DPadDown, false)){
				wasHoldingDown = true;
			}
			
			// Reaching the top of a ladder with nothing climbable above, while not holding down,
			// ends the climb with a jump.
			if (!CheckForVinesAbove() && climbing && !wasHoldingDown && overLadder) {
				CancelClimbing();
				JumpC jumpState = (JumpC)Actor.ValidStates[ActorStateType.Jump];
				jumpState.ResetJumps();
				Actor.StateCollection.Push(jumpState);
				jumpState.JumpStart(false,true,true);
				return; // Skip the rest of this cycle
			}

		
			bool holdingFallDown = false;
			// Pressing down while the Actor reports grounded lets go of the vines.
			if (Controls.ButtonPressed(ControlButton.DPadDown,true) && Actor.IsGrounded()) {
				holdingFallDown = true;
				CancelClimbing();
				return;
			}
		
			if (!holdingFallDown) {
				if (Actor.AnimationController.currentClip.name != properties.climbAnimation) {
					Actor.AnimationController.Play(properties.climbAnimation, false, true, true);
				}
		
			
				Actor.AnimationController.Resume();
				ResumeMovement();
			}
		}
		
		
		
		// A jumps off with a fresh set of jumps and broadcasts ClimbDelay; B just lets go.
		if (Controls.ButtonPressed(ControlButton.AButton, false)) {
			CancelClimbing();
			
			JumpC jumpState = (JumpC)Actor.ValidStates[ActorStateType.Jump];
			jumpState.ResetJumps();
			Actor.StateCollection.Push(jumpState);
			jumpState.JumpStart(false,true,true);
			
			Messenger.Broadcast("ClimbDelay");
		}
		else if(Controls.ButtonPressed(ControlButton.BButton, false)){
			CancelClimbing();
		}
	}
	
	public override void LateUpdate() {
		// Set every frame so the climber hangs in place until Exit restores it.
		Actor.Rigidbody2D.gravityScale = 0;
		
		float dragThreshold = 0.3f;
				// A mostly vertical drag, past the y deadzone with x under 0.3, clears the left
				// and right arrow highlights.
				if (Mathf.Abs (mobileControls.touch_HitboxDeltaXY.y) > mobileControls.yJoystickDeadzone && Mathf.Abs(mobileControls.touch_HitboxDeltaXY.x) < dragThreshold){
					mobileControls.leftArrowFeedback.isPressed = false;
					mobileControls.rightArrowFeedback.isPressed = false;
				}
		// With no direction held, the climb clip pauses on its current frame and movement stops.
		if (Controls.ButtonUnpressed(ControlButton.DPadUp) && Controls.ButtonUnpressed(ControlButton.DPadDown) && 
			Controls.ButtonUnpressed(ControlButton.DPadLeft) && Controls.ButtonUnpressed(ControlButton.DPadRight)) {
			if (Actor.AnimationController.currentClip.name != properties.climbAnimation){
				Actor.AnimationController.Play(properties.climbAnimation, false, true, true);
			}
			Actor.AnimationController.Pause();
			StopMovement();
		}
		
		
		
		if (moving) {
			// Calculate angle direction
			Vector2 dirToCheck = mobileControls.touch_HitboxDeltaXY;
			// A drag of (1, 0.9) is about 42 degrees, and 42/45 rounds to 1, so the angle becomes
			// 45 and the direction up-right (1, 1).
			SetDirection(RoundToNearestDegree(FindAngleBetweenVectors(dirToCheck), directionAngleToRoundTo));
			CheckForVinesAbove();
		}
		
		// Delete self if vines are no longer valid
		if (!OverVines()) {
			CancelClimbing();
			return;
		}
		
		if (overLadder) {
			// Keeps the climber on the ladder center x found by OverVines.
			Actor.Transform.position = new Vector3(ladderCenterXPos,Actor.Transform.position.y,Actor.Transform.position.z);
		}
	}	
	
	private void ResumeMovement() {
		moving = true;
		climbingPaused = false;
	}
	
	private void StopMovement() {
		if (moving) {
			moving = false;
			climbDirection = Vector2.zero;
			// Both axes and the input speed that the actor adds each step are cleared here; once
			// moving is false, FixedUpdate stops writing velocity.
			Actor.Rigidbody2D.velocity = Vector2.zero;
			Actor.SetInputVelocityX(0f);
		}
	}
	
	/// <summary>
	/// Angles not listed leave climbDirection unchanged. 360 is listed because angles above 337.5
	/// round up to it.
	/// </summary>
	private void SetDirection(int angle) {
		switch (angle) {
		case 0:
			climbDirection = Vector2.right;
			break;
		case 45:
			climbDirection = Vector2.one;
			break;
		case 90:
			climbDirection = Vector2.up;
			break;
		case 135:
			climbDirection = new Vector2(-1, 1);
			break;
		case 180:
			climbDirection = -Vector2.right;
			break;
		case 225:
			climbDirection = -Vector2.one;
			break;
		case 270:
			climbDirection = new Vector2(0, -1);
			break;
		case 315:
			climbDirection = new Vector2(1, -1);
			break;
		case 360:
			climbDirection = Vector2.right;
			break;
		}
	}
	
	
	/// <summary>
	/// The result lies between 0 and 360 degrees, counterclockwise from deltaXY2. A default
	/// argument is replaced by right, so a zero vector can never serve as the reference.
	/// </summary>
	private float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = default(Vector2)) {
		if (deltaXY2 == default(Vector2)) {
			deltaXY2 = Vector2.right;
		}
		
		float angle = 0;
	
		float twoPI = Mathf.PI * 2;
		   
		// Angle in radians between two specified vectors:
		angle = Mathf.Atan2 (deltaXY.y, deltaXY.x) - Mathf.Atan2 (deltaXY2.y, deltaXY2.x);
	
		if (angle < 0) {
		  angle += twoPI; // Just a little correction.
		}

		angle *= Mathf.Rad2Deg; // To convert to degrees...
	
		return angle;
	} // FindAngleBetweenVectors()	
	
	private int RoundToNearestDegree(float angleToCheck, float roundToDeg = 45) {
		// For 200 degrees with a 45 step, 200/45 is about 4.44, which rounds to 4 and gives 180.
		float rounded = Mathf.Round(angleToCheck / roundToDeg) * roundToDeg; // Round to the nearest multiple of roundToDeg
		
		return (int)rounded;
	}
	

	
	/// <summary>
	/// Casts two rays rightward across the collider width, along its top and bottom edges, and the
	/// top hit takes precedence. A hit on the Ladder layer records its x for snapping. As a side
	/// effect, this sets the overLadder flag that FixedUpdate and LateUpdate read.
	/// </summary>
	public bool OverVines() {
		// Raycast to the right to see if there is anything there
		Vector2 topLeftPos = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
		RaycastHit2D hit = Physics2D.Raycast(topLeftPos, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask(new string[] {"Climbable", "Ladder"}));
		Debug.DrawRay(topLeftPos, Vector2.right * Actor.Collider2D.bounds.size.x, Color.grey);
		
		Vector2 bottomLeftPos = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
		RaycastHit2D hit2 = Physics2D.Raycast(bottomLeftPos, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask(new string[] {"Climbable", "Ladder"}));
		Debug.DrawRay(bottomLeftPos, Vector2.right * Actor.Collider2D.bounds.size.x, Color.grey);
		
		#region Original
		if (hit.collider != null) {
			// See if the layer is ACTUALLY a vine and not a chest or something else
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ladder")) {
				ladderCenterXPos = hit.collider.transform.position.x;
				overLadder = true;
			}
			else {
				overLadder = false;
			}
			
			return true;
		}
		else if (hit.collider == null && hit2.collider != null) {
			// See if the layer is ACTUALLY a vine and not a chest or something else
			if (hit2.collider.gameObject.layer == LayerMask.NameToLayer("Ladder")) {
				ladderCenterXPos = hit2.collider.transform.position.x;
				overLadder = true;
			}
			else {
				overLadder = false;
			}
			
			return true;
		}
		#endregion
		
		return false;
	}
	
	public bool CheckForVinesAbove() {
		// The ray runs across the collider width at vinesAboveCheck_YOffset above its top.
		Vector2 topLeftPos = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y + properties.vinesAboveCheck_YOffset);
		RaycastHit2D hit = Physics2D.Raycast(topLeftPos, Vector2.right, Actor.Collider2D.bounds.size.x, LayerMask.GetMask(new string[] {"Climbable", "Ladder"}));
		Debug.DrawRay(topLeftPos, Vector2.right * Actor.Collider2D.bounds.size.x, Color.black);
		
		// Raycast up a little bit to see if there is anything there
		if (hit.collider == null) {
			vinesAbove = false;
			
			// If the player is only going up, then stop
			if (climbDirection == Vector2.up) {
				climbDirection = Vector2.zero;
			}
			
			// If the player is going up and to the right, then restrict climb direction to only horizontal
			if (climbDirection == Vector2.one) {
				climbDirection = Vector2.right;
			}
			
			// If the player is going up and to the left, then restrict climb direction to only horizontal
			if (climbDirection == new Vector2(-1, 1)) {
				climbDirection = -Vector2.right;
			}
			
			return false;
		}
		else {
			return true;
		}
	}
}
