/*
 * Holds the boss stuck in the ground after a slam that hit nobody. Enter lowers the sprite, plays
 * the miss clip with the stuck clip queued, and sets stuckInGround for slamMissStuckTime. Update
 * then plays the exit clip once, and its completion handler removes the state. Exit clears the
 * stuck flag and reports the attack done.
 */
using UnityEngine;

public class LemongrabSlamMiss : AIActorBehavior {

  LemongrabAIActor LGActor;
  SlamProperties properties;
  float stuckTimer;
  bool stuck, finishingStuck;
  
	public LemongrabSlamMiss(Actor actor, SlamProperties properties)
		: base() {
    Priority = 1;
    this.properties = properties;
    StateType = ActorStateType.LGSlamMiss;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
  }

  public override void Enter () {
    Actor.AnimationController.gameObject.transform.localPosition = new Vector3(0, -0.6f, 0);
    finishingStuck = false;
    Actor.AnimationController.Play(properties.buttMissAnimation, false, true, false);
    Actor.AnimationController.AddToQueue(properties.buttStuckAnimation, false, true);
    // Stuck until slamMissStuckTime seconds after entering.
    stuckTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.slamMissStuckTime;
    LGActor.stuckInGround = true;
    base.Enter();
  }

  public override void Exit() {
    LGActor.stuckInGround = false;
    // The attack is reported finished here, on every exit from this state.
    LGActor.AttackExecuted();
    base.Exit();
  }

  public override void Update() {
    // finishingStuck makes this run once, so the completion handler is subscribed only once.
    if (!finishingStuck && EnhancedTime.TimeAtBeginningOfFrame > stuckTimer) {
      Actor.AnimationController.Play(properties.buttExitAnimation, false, true, false);
      Actor.AnimationController.GetClipByName(properties.buttExitAnimation).anim.OnComplete += ExitAnimationFinished;
      Actor.AnimationController.gameObject.transform.localPosition = new Vector3(0, 0, 0);
      finishingStuck = true;
    }
    base.Update();
  }

  private void ExitAnimationFinished(AfterEffectAnimation obj) {
    Actor.AnimationController.GetClipByName(properties.buttExitAnimation).anim.OnComplete -= ExitAnimationFinished;
    Actor.StateCollection.Remove(this);
  }
}
