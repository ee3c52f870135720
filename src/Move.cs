/*
 * Horizontal movement state for an actor. MoveLeft and MoveRight set input velocity from
 * MoveProperties scaled by speedScale. While grounded, the state plays run start, running and run
 * stop animations as it enters, stays and exits. StopMove and Exit clear the input velocity, and
 * StopMove removes the state, for character actors only when it is on top of the stack.
 */
using UnityEngine;

public class Move : ActorState
{
  private Vector2 finalVelocity = Vector2.zero;
  private float speedScale = 1f;
  public MoveProperties properties;

  public Move(Actor actor, MoveProperties properties)
  {
    Priority = 1;
    this.properties = properties;
    StateType = ActorStateType.Move;
    Actor = actor;
  }

  public override void Pause()
  {
    if (Paused)
      return;
    // Pausing stops character actors in place; other actors keep their input velocity.
    if (Actor.isCharacterActor)
      Actor.SetInputVelocityX(0.0f, 0.0f);
    base.Pause();
  }

  public override void Resume()
  {
    if (!Paused)
      return;
    base.Resume();
  }

  public override void Update()
  {
    // Restarts the running loop on the ground whenever it is neither playing nor queued, so it
    // comes back after another clip replaced it. Attack states, Lumpy movement, pause and staging
    // keep it from overriding their animations.
    if (!Actor.IsGrounded() || !(properties.runningAnimation != string.Empty) || (Actor.AnimationController.IsClipPlaying(properties.runningAnimation) || Actor.AnimationController.QueueContains(properties.runningAnimation)) || (Paused || Staged))
      return;
    bool playAnimation = true;
    if (Actor.isCharacterActor && (Actor.StateCollection.Contains(ActorStateType.MeleeComboAttack) || Actor.StateCollection.Contains(ActorStateType.MeleeChargeAttack) || (Actor.StateCollection.Contains(ActorStateType.MeleeAttackSingle) || Actor.StateCollection.Contains(ActorStateType.ProjectileAttack)) || Actor.StateCollection.Contains(ActorStateType.LumpyMove)))
      playAnimation = false;
    if (!playAnimation)
      return;
    Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
  }

  public virtual void StopMove()
  {
    Actor.SetInputVelocityX(0.0f, 0.0f);
    bool removeState = true;
    if (Actor.isCharacterActor && Actor.StateCollection.Peek() != this)
      removeState = false;
    if (!removeState)
      return;
    Actor.StateCollection.Remove(this);
  }

  public virtual void MoveRight()
  {
    // Airborne against a wall, a character stops and gets a small push away from the wall instead
    // of pressing into it.
    if (Actor.isCharacterActor && Actor.IsRightSideTouchingWall() && !Actor.IsGrounded())
    {
      StopMove();
      Actor.Rigidbody2D.AddForce(new Vector2(-3f, 0.0f));
    }
    else
    {
      Actor.SetFacingRight();
      // The first value is speed times speedScale, signed by GetFacing; the second is maxSpeed
      // times speedScale. Speed 10000, maxSpeed 10 and scale 0.5 give 5000 and 5.
      Actor.SetInputVelocityX((float) ((double) Vector2.right.x * (double) Actor.GetFacing() * (double) properties.speed * (double) speedScale), properties.maxSpeed * speedScale);
    }
  }

  public virtual void MoveLeft()
  {
    if (Actor.isCharacterActor && Actor.IsLeftSideTouchingWall() && !Actor.IsGrounded())
    {
      StopMove();
      Actor.Rigidbody2D.AddForce(new Vector2(3f, 0.0f));
    }
    else
    {
      Actor.SetFacingLeft();
      Actor.SetInputVelocityX((float) ((double) Vector2.right.x * (double) Actor.GetFacing() * (double) properties.speed * (double) speedScale), properties.maxSpeed * speedScale);
    }
  }

  public override void Enter()
  {
    if (!Staged)
      Actor.AnimationController.Stop();
    if (Actor.IsGrounded() && !Actor.StateCollection.Contains(ActorStateType.LumpyMove) && !Paused)
    {
      if (properties.runStartAnimation != string.Empty && properties.runningAnimation != string.Empty)
      {
        // The running loop is queued behind the start clip, so it follows without a further call.
        Actor.AnimationController.Play(properties.runStartAnimation, true, true, true);
        Actor.AnimationController.AddToQueue(properties.runningAnimation, false, true);
      }
      else if (properties.runningAnimation != string.Empty)
        Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
    }
    base.Enter();
  }

  public override void Exit()
  {
    if (Actor.IsGrounded())
      Actor.AnimationController.Stop();
    // The stop clip plays only on the ground and never while paused.
    if (Actor.IsGrounded() && !Paused && (properties.runStopAnimation != string.Empty))
      Actor.AnimationController.Play(properties.runStopAnimation, true, true, true);
    Actor.SetInputVelocityX(0.0f, 0.0f);
    base.Exit();
  }

  public override void Continue()
  {
    if (Actor.IsGrounded() && properties.runningAnimation != string.Empty)
      Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
    base.Continue();
  }

  public void ModifyMoveSpeed(float percentageOfOriginalMoveSpeed)
  {
    speedScale = percentageOfOriginalMoveSpeed;
  }

  public void SetMoveSpeed(float newSpeed)
  {
    // Converts an absolute speed to a fraction of maxSpeed: 5 with maxSpeed 10 gives 0.5, which
    // scales speed as well.
    speedScale = newSpeed / properties.maxSpeed;
  }
}
