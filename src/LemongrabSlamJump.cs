/*
 * Runs the jump half of the slam. Enter plays the intro clip with the hold clip queued and
 * schedules the jump for when the intro ends. While jumping, ProcessInput eases the body toward
 * the player's x and a fixed apex height. On reaching the apex it freezes gravity and velocity and
 * starts a delay. Update then restores gravity and swaps this state for LemongrabSlam.
 */
using UnityEngine;

public class LemongrabSlamJump : AIActorBehavior
{

  LemongrabAIActor LGActor;
  SlamProperties properties;
  float initialJumpDelay, jumpDelayTimer;
  Vector3 targetPosition, currentPosition;
  float groundYPosition;
  bool apexReachedChecked;
  float fallDelay, fallDelayTimer;

  bool startJump, jumping;
  float currentLerpX, currentLerpY;
  float lerpTime = 2;
  float xSpeed;
  float ySpeed = 0.1f;

  public LemongrabSlamJump(Actor actor, SlamProperties properties)
    : base() {
    Priority = 1;
    this.properties = properties;
    StateType = ActorStateType.LGSlamJump;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
    // Ground height is read once at construction, so every jump aims at apexHeight above that
    // height rather than above the height at Enter.
    groundYPosition = Actor.transform.position.y;
  }

  public override void Enter() {
    jumping = false;
    apexReachedChecked = false;
    currentLerpX = 0;
    currentLerpY = 0;
    Actor.AnimationController.Play(properties.jumpIntroAnimation, false, true, false);
    Actor.AnimationController.AddToQueue(properties.jumpHoldAnimation, false, true);
    initialJumpDelay = Actor.AnimationController.GetClipByName(properties.jumpIntroAnimation).anim.duration;
    // The jump starts once the intro clip's duration has passed.
    jumpDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + initialJumpDelay;
    startJump = true;
    Actor.SetInputVelocityX(0, 0);
    

    base.Enter();
  }

  public override void Exit() {

    Actor.AnimationController.gameObject.transform.localPosition = new Vector3(0, 0, 0);
    startJump = false;

    base.Exit();
  }

  public override void Update() {

    if (EnhancedTime.TimeAtBeginningOfFrame > jumpDelayTimer && startJump) {
      startJump = false;
      jumping = true;
      Audio.PlaySoundEffect("sfx_boss_lemongrab_jump");
    }

    // fallDelayTimer is only valid after ProcessInput sets apexReachedChecked, which this
    // condition checks first.
    if (apexReachedChecked && EnhancedTime.TimeAtBeginningOfFrame > fallDelayTimer) {
      // Gravity, set to 0 at the apex, is restored before LemongrabSlam takes over.
      Actor.Rigidbody2D.gravityScale = 1;
      jumping = false;
      Actor.StateCollection.Remove(this);
      Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGSlam]);
    }

    


    base.Update();
  }

  public override void ProcessInput() {

    if (jumping) {
      targetPosition.x = LGActor.playerRef.position.x;
      targetPosition.y = groundYPosition + properties.apexHeight;

      currentPosition = Actor.transform.position;
      

      // xSpeed is never assigned, so x progress grows only by delta time while y also gains 0.1
      // per frame; with a delta of 0.016, y reaches lerpTime 2 in about 18 frames.
      currentLerpX += EnhancedTime.DeltaTimeScaled + xSpeed;
      if (currentLerpX >= lerpTime) {
        currentLerpX = lerpTime;
      }

      currentLerpY += EnhancedTime.DeltaTimeScaled + ySpeed;
      if (currentLerpY >= lerpTime) {
        currentLerpY = lerpTime;
      }

      float percentageCompleteX = currentLerpX / lerpTime;
      float percentageCompleteY = currentLerpY / lerpTime;

      // Each frame lerps from the current position, so movement eases out, and a factor of 1 lands
      // exactly on the target.
      currentPosition.x = Mathf.Lerp(currentPosition.x, targetPosition.x, percentageCompleteX);
      currentPosition.y = Mathf.Lerp(currentPosition.y, targetPosition.y, percentageCompleteY);
      Actor.transform.position = currentPosition;

      // The clamp assigns exactly lerpTime, so 2 / 2 is exactly 1 and this equality can hold.
      if (percentageCompleteY == 1 && !apexReachedChecked) {
        apexReachedChecked = true;
        Actor.AnimationController.Play(properties.buttIntroAnimation, false, true, true);
        fallDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.slamDelayAtTopOfJump;
        Audio.PlaySoundEffect("sfx_boss_lemongrab_jumpbuttinflate");
        
        
        jumping = false;
        Actor.Rigidbody2D.gravityScale = 0;
        Actor.Rigidbody2D.velocity = Vector2.zero;
        Actor.SetInputVelocityX(0, 0);
        
      }
    }

    base.ProcessInput();
  }
}
