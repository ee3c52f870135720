/*
 * Keeps the boss standing still and facing the player, and decides when to leave. Once the attack
 * timer is over, it pushes the dash or slam state named by nextAttack. When a dash is projected,
 * it pushes the move state unless the boss already stands on the optimal spot it last reached. All
 * of this is skipped while Staged.
 */
using UnityEngine;

public class LemongrabIdle : ActorState {

  LemongrabAIActor LGActor;
  private float testTimer;
  private bool attackChecked;

	public LemongrabIdle(Actor actor)
		: base() {
    Priority = 0;
    StateType = ActorStateType.Idle;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
  }

  public override void ProcessInput() {

    if (!Staged) {
      

      // Plain string comparison; any value other than "Dash" or "Slam" pushes nothing.
      if (LGActor.attackTimerOver) {
        if (LGActor.nextAttack == "Dash") {
          Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGDash]);
        }

        else if (LGActor.nextAttack == "Slam") {
          Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGSlamJump]);
        }
      }

      if (LGActor.projectedNextAttack == "Dash") {

        // Within 0.05 units of the remembered spot counts as arrived; if neither flag is set, the
        // move state is always pushed.
        if (LGActor.atLeftOptimalPos) {
          if (Mathf.Abs(LGActor.optimalPositionLeft.position.x - this.Actor.transform.position.x) > 0.05f) {
            this.Actor.StateCollection.Push(this.Actor.ValidStates[ActorStateType.LGMove]);
          }
        }

        else if (LGActor.atRightOptimalPos) {
          if (Mathf.Abs(LGActor.optimalPositionRight.position.x - this.Actor.transform.position.x) > 0.05f) {
            this.Actor.StateCollection.Push(this.Actor.ValidStates[ActorStateType.LGMove]);
          }
        }

        else {
          this.Actor.StateCollection.Push(this.Actor.ValidStates[ActorStateType.LGMove]);
        }

        
      }

      
    }


    
  }

  public override void Update() {
    if (!Staged) {
			// Facing is left unchanged when the player's x equals the boss's x.
			if (LGActor.playerRef.position.x - Actor.transform.position.x > 0) {
				Actor.SetFacingRight();
			}
			else if (LGActor.playerRef.position.x - Actor.transform.position.x < 0) {
				Actor.SetFacingLeft();
			}
				Actor.AnimationController.Play("Idle", false, true, true);
    }
    base.Update();
  }
  public override void Enter() {
    // Horizontal input is cleared only when grounded, so entering in mid-air keeps the current
    // input.
    if (Actor.IsGrounded()) {
      Actor.SetInputVelocityX(0, 0);
      Actor.AnimationController.Play("Idle", false, true, false);
    }
    base.Enter();
  }
  public override void Continue() {
    Actor.AnimationController.Play("Idle", true, true, true);
		base.Continue();
  }
}
