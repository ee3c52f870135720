/*
 * Drives the falling half of the slam. Enter lowers the sprite, plays the hold pose and sends the
 * body straight down at slamDownSpeed. Each Update tests an enlarged box around the boss for the
 * player and damages them. On the first frame the collider bottom touches Terrain, it fires both
 * shockwaves and shakes the camera. A landing after a hit plays the contact clip and ends through
 * ContactAnimationFinished, which reports the attack done; otherwise it swaps straight to the
 * slam-miss state. Exit puts the sprite back in place.
 */
using UnityEngine;

public class LemongrabSlam : AIActorBehavior {

  LemongrabAIActor LGActor;
  SlamProperties properties;
  bool playerWasHit;
  bool finishingSlam;
  bool screenShaken;
  bool groundHit;
  GameObject shockwaveObj0, shockwaveObj1;
  DamageEventArgs attackInfo;

  public LemongrabSlam(Actor actor, SlamProperties properties)
    : base() {
    Priority = 1;
    this.properties = properties;
    StateType = ActorStateType.LGSlam;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
    attackInfo = new DamageEventArgs();

    // Both children must exist under the actor, or reading gameObject from the null FindChild
    // result throws; they stay hidden until FireShockwave.
    shockwaveObj0 = Actor.transform.FindChild("Shockwave1").gameObject;
    shockwaveObj1 = Actor.transform.FindChild("Shockwave0").gameObject;
    shockwaveObj0.SetActive(false);
    shockwaveObj1.SetActive(false);

  }

  public override void Enter() {
    finishingSlam = false;
    playerWasHit = false;
    screenShaken = false;
    groundHit = false;
    // The sprite is drawn 0.6 units lower during the slam; Exit resets it.
    Actor.AnimationController.gameObject.transform.localPosition = new Vector3(0, -0.6f, 0);
    Actor.AnimationController.Play(properties.buttHoldAnimation, false, true, false);
    
    Actor.Rigidbody2D.velocity = new Vector2(0, -properties.slamDownSpeed);
    Actor.SetInputVelocityX(0, 0);
    

    base.Enter();
  }

  public override void Exit() {

    Actor.AnimationController.gameObject.transform.localPosition = new Vector3(0, 0, 0);
    
    base.Exit();

  }

  public override void Update() {

    // This runs before the ground check, so contact made on the landing frame still counts as a
    // hit.
    CheckForPlayerCollision();


    // groundHit limits this block to the first frame on the ground.
    if (SlamOnGround() && !groundHit) {

      groundHit = true;

      FireShockwave();

      if(!screenShaken) {
				CameraController.manager.ShakeCamera(1, .1f);
        screenShaken = true;
      }

      if (playerWasHit && !finishingSlam) {
        Actor.AnimationController.Play(properties.buttContactAnimation, false, true, true);
        Actor.AnimationController.GetClipByName(properties.buttContactAnimation).anim.OnComplete += ContactAnimationFinished;
        finishingSlam = true;
        Audio.PlaySoundEffect("sfx_boss_lemongrab_hitground-notstuck");
      }
      else {
        // Removed before pushing, so the miss state replaces the slam; the miss state reports the
        // attack done on its own exit.
        Actor.StateCollection.Remove(this);
        Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGSlamMiss]);
        Audio.PlaySoundEffect("sfx_boss_lemongrab_hitground-stuck");
      }
    }
    


    base.Update();
  }

  private void ContactAnimationFinished(AfterEffectAnimation obj) {

    Actor.AnimationController.GetClipByName(properties.buttContactAnimation).anim.OnComplete -= ContactAnimationFinished;
    Actor.StateCollection.Remove(this);

    LGActor.AttackExecuted();

  }

  void CheckForPlayerCollision() {

    float additionalLeeway = 0.5f;

    // Box grows 0.5 beyond the collider on every side; a collider spanning x 2 to 4 and y 0 to 3
    // is checked over x 1.5 to 4.5 and y -0.5 to 3.5.
    Vector2 posToCheck = new Vector2(Actor.Collider2D.bounds.min.x - additionalLeeway, Actor.Collider2D.bounds.max.y + additionalLeeway);
    Vector2 posToCheck2 = new Vector2(Actor.Collider2D.bounds.max.x + additionalLeeway, Actor.Collider2D.bounds.min.y - additionalLeeway);
    Collider2D player = Physics2D.OverlapArea(posToCheck, posToCheck2, LayerMask.GetMask("Player"));

    if (player != null) {

      Actor playerActor = player.gameObject.GetComponent<Actor>();
      // A player already in Hurt is skipped, so the slam does not apply damage again on every
      // frame of the fall.
      if (playerActor != null && playerActor.StateCollection.Contains(ActorStateType.Hurt)) {
        return;
      }

      // Equal x values keep the default of -1.
      int facing = -1;
      if (player.gameObject.transform.position.x < Actor.transform.position.x) {
        facing = -1;
      }
      else if (player.gameObject.transform.position.x > Actor.transform.position.x) {
        facing = 1;
      }

      attackInfo.AttackDirection = facing;
      attackInfo.DamageAmount = properties.slamDamage;
      attackInfo.HorizontalVelocity = 0;
      attackInfo.VerticalVelocity = properties.slamDownSpeed;
      attackInfo.StunDuration = 0.5f;
      attackInfo.Object = Actor.gameObject;

      ReactToDamage react = player.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
      if (react == null) {
        throw new MissingComponentException("The " + player.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
      }
      react.React(attackInfo);
      playerWasHit = true;
    }
  }

  bool SlamOnGround() {

    float checkRange = 0.1f;

    Vector2 posToCheck = new Vector2(Actor.Collider2D.bounds.min.x, Actor.Collider2D.bounds.min.y);
    // Thin strip from the collider bottom to 0.1 units below it.
    Vector2 posToCheck2 = new Vector2(Actor.Collider2D.bounds.max.x, Actor.Collider2D.bounds.min.y - checkRange);
    Collider2D hit = Physics2D.OverlapArea(posToCheck, posToCheck2, LayerMask.GetMask("Terrain"));
    
    if (hit != null) {
      return true;
    }
    return false;
  }

  void FireShockwave() {
    // A wave still active from an earlier slam does not get OnEnable again, so it keeps its
    // remaining travel from the new position.
    shockwaveObj0.SetActive(true);
    shockwaveObj1.SetActive(true);

    shockwaveObj0.transform.position = new Vector3(Actor.Collider2D.bounds.center.x, Actor.Collider2D.bounds.min.y);
    shockwaveObj1.transform.position = new Vector3(Actor.Collider2D.bounds.center.x, Actor.Collider2D.bounds.min.y);
  }
}
