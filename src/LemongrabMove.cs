/*
 * Walks the boss toward where its next attack wants it. For a projected dash it heads to
 * optimalPositionRight when the player is left of it and to optimalPositionLeft when the player is
 * right of it. Within 0.05 units it stops, removes itself and records which spot it holds for
 * LemongrabIdle. For a projected slam it keeps walking toward the player. Like Idle, ProcessInput
 * pushes the dash or slam state when the attack timer is over. Enter plays the run-start clip
 * before running, and Exit plays the run-stop clip.
 */
using UnityEngine;

public class LemongrabMove : ActorState
{

  LemongrabAIActor LGActor;
  MoveProperties properties;
  Vector2 finalVelocity = Vector2.zero;
  
	public LemongrabMove(Actor actor, MoveProperties properties)
		: base() {
    Priority = 1;
    this.properties = properties;
    StateType = ActorStateType.LGMove;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
	}

  /// <summary>
  /// Pause and Resume skip the base call when already in that state, so repeated calls reach the
  /// base only once.
  /// </summary>
  public override void Pause() {
    if (this.Paused) {
      return;
    }
    base.Pause();
  }

  public override void Resume() {
    if (!this.Paused) {
      return;
    }
    base.Resume();
  }

  public override void ProcessInput() {

    if (!Staged) {
      if (LGActor.attackTimerOver) {
        if (LGActor.nextAttack == "Dash") {
          Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGDash]);
        }

        else if (LGActor.nextAttack == "Slam") {
          Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGSlamJump]);
        }
      }
      
    }

    base.ProcessInput();
  }

  public override void Update() {

    if (!Staged) {

      if (LGActor.projectedNextAttack == "Dash") {

        // These are two separate checks; when the player's x equals the boss's x, neither runs
        // that frame.
        if (LGActor.playerRef.position.x < this.Actor.transform.position.x) {
          if (LGActor.optimalPositionRight.position.x > this.Actor.transform.position.x) {
            MoveRight();
          }
          else {
            MoveLeft();
          }

          // Example: spot at 10 and boss at 9.97 gives 0.03 < 0.05, so StopMove removes this state
          // and the flags record the right spot.
          if (Mathf.Abs(LGActor.optimalPositionRight.position.x - this.Actor.transform.position.x) < 0.05f) {
            StopMove();
            LGActor.atRightOptimalPos = true;
            LGActor.atLeftOptimalPos = false;
          }
        }

        if (LGActor.playerRef.position.x > this.Actor.transform.position.x) {
          if (LGActor.optimalPositionLeft.position.x > this.Actor.transform.position.x) {
            MoveRight();
          }
          else {
            MoveLeft();
          }

          if (Mathf.Abs(LGActor.optimalPositionLeft.position.x - this.Actor.transform.position.x) < 0.05f) {
            StopMove();
            LGActor.atRightOptimalPos = false;
            LGActor.atLeftOptimalPos = true;
          }
        }
      }

      else if (LGActor.projectedNextAttack == "Slam") {
        // The slam chase has no arrival check; only a push from ProcessInput ends it.
        if (LGActor.playerRef.position.x > this.Actor.transform.position.x) {
          MoveRight();
        }
        else if (LGActor.playerRef.position.x < this.Actor.transform.position.x) {
          MoveLeft();
        }
      }

    }

    // The running clip is restarted only when it is neither playing nor queued, so the run-start
    // clip queued in Enter is not cut off.
    if (properties.runningAnimation != string.Empty && !Actor.AnimationController.IsClipPlaying(properties.runningAnimation) && !Actor.AnimationController.QueueContains(properties.runningAnimation) && !Paused && !Staged) {
      Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
    }
  }

  public virtual void StopMove() {
    Actor.SetInputVelocityX(0, 0);
    Actor.AnimationController.Stop();
    // The state removes itself; the flags set after StopMove in Update are still applied on that
    // frame.
    Actor.StateCollection.Remove(this);
  }

  public virtual void MoveRight() {
    Actor.SetFacingRight();
    // Facing is set first, so GetFacing returns 1 here and the velocity is +speed; MoveLeft gives
    // -speed the same way.
    Actor.SetInputVelocityX(Vector2.right.x * Actor.GetFacing() * properties.speed, properties.maxSpeed);
  }

  public virtual void MoveLeft() {
    Actor.SetFacingLeft();
    Actor.SetInputVelocityX(Vector2.right.x * Actor.GetFacing() * properties.speed, properties.maxSpeed);
  }

  public override void Enter() {
    if (!Staged) {
      Actor.AnimationController.Stop();
    }
    // Run-start is played only when a running clip exists to follow it in the queue.
    if (properties.runStartAnimation != string.Empty && properties.runningAnimation != string.Empty) {
      Actor.AnimationController.Play(properties.runStartAnimation, true, true, true);
      Actor.AnimationController.AddToQueue(properties.runningAnimation, false, true);
    }
    else if (properties.runningAnimation != string.Empty) {
      Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
    }
    base.Enter();
  }
  public override void Exit() {
    if (Actor.IsGrounded()) {
      Actor.AnimationController.Stop();
    }
    // The run-stop clip plays only on the ground and not while paused.
    if (Actor.IsGrounded() && !Paused && properties.runStopAnimation != string.Empty) {
      Actor.AnimationController.Play(properties.runStopAnimation, true, true, true);
    }
    base.Exit();
  }
  public override void Continue() {
    if (Actor.IsGrounded() && properties.runningAnimation != string.Empty) {
      Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
    }
    base.Continue();
  }
}
