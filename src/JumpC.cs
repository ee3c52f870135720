/*
 * Drives an actor's jump state: button input or other callers start jumps, Update advances each
 * jump, and FixedUpdate caps fall speed. A normal jump zeroes vertical velocity and applies an
 * impulse taken from the per-jump lists in JumpProperties. After a per-jump delay, the rise is cut
 * by zeroing vertical velocity again. currentJump counts the jumps used and picks the list index.
 * Spring jumps instead drive velocity along one axis toward an end point and stop on reaching it,
 * on touching Terrain, or when vertical velocity turns. The state removes itself from the actor's
 * state stack on landing, but only while it is on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpC : ActorState
{
  private float springJumpForce = 25f;
  private float pointOffset = 0.5f;
  /// <summary>
  /// True during the rising phase of a jump. While it is set, Update runs the jump timers instead
  /// of the landing check, and ProcessVelocity leaves fall speed alone.
  /// </summary>
  private bool jump;
  /// <summary>
  /// Jumps used since the last reset, kept within 0..jumpCount. It indexes the per-jump lists for
  /// the next jump, and currentJump - 1 indexes the settings of the jump in progress.
  /// </summary>
  private int currentJump;
  private float jumpTime;
  public JumpProperties jumpProperties;
  private bool isSpringJump;
  /// <summary>
  /// Set when the A button is released or not held after a jump starts. ProcessJump uses it to
  /// shorten the first jump.
  /// </summary>
  private bool releasedJumpBtn;
  private Vector2 springDirection;
  private Vector2 springStartPosition;
  private Vector2 springEndPosition;
  private Vector2 springVelocity;
  private float springDistance;
  private bool disableJumpInterruptionInput;

  public JumpC(Actor actor, JumpProperties jumpProperties)
  {
    Priority = 2;
    this.jumpProperties = jumpProperties;
    StateType = ActorStateType.Jump;
    this.Actor = actor;
  }

  public event OnJumpHandler OnJump;

  public override void FixedUpdate()
  {
    ProcessVelocity();
  }

  public override void Update()
  {
    if (jump)
    {
      ProcessJump();
      ProcessSpringJump();
    }
    else if (Actor.IsGrounded() || Actor.IsEdgeGrounded())
    {
      // Landing ends the state only when it is on top of the stack; otherwise the check repeats on
      // later frames.
      if (Actor.StateCollection.Peek() != this)
        return;
      Actor.isSpringJumping = false;
      isSpringJump = false;
      Actor.AnimationController.Play("Land", true, true, true);
      Actor.StateCollection.Remove(this);
    }
  }

  public override void ProcessInput()
  {
    if (disableJumpInterruptionInput)
    {
      // The results of these calls are discarded; they run only for their effect on button state
      // before the A-button checks below.
      Controls.ButtonPressed(ControlButton.AButton, true);
      Controls.ButtonReleased(ControlButton.AButton, true);
      Controls.ButtonReleased(ControlButton.BButton, true);
      Controls.ButtonPressed(ControlButton.BButton, true);
      Controls.ButtonPressed(ControlButton.CButton, true);
      Controls.ButtonReleased(ControlButton.CButton, true);
    }
    if (Controls.ButtonPressed(ControlButton.AButton, true) && !Paused)
    {
      if (OnJump != null)
        OnJump();
      JumpStart();
    }
    // Either a release this frame or the button not being held counts as released.
    if (!Controls.ButtonReleased(ControlButton.AButton, true) && !Controls.ButtonUnpressed(ControlButton.AButton, true))
      return;
    releasedJumpBtn = true;
  }

  public void JumpStart(bool useJumps = true, bool disableGravity = true, bool forceJump = false)
  {
    // Jumps reset only on the ground outside a rising phase, so a press just after take-off still
    // counts as a further jump.
    if (Actor.IsGrounded() && !jump)
      ResetJumps();
    // forceJump grants one jump beyond the limit. With jumpCount 2 and both jumps used,
    // currentJump drops to 1 and the branch below runs.
    if (currentJump == jumpProperties.jumpCount && forceJump)
      ReduceJump();
    if (currentJump < jumpProperties.jumpCount)
    {
      CharacterActor actor = (CharacterActor) Actor;
      if (actor.characterName == CharacterName.BMO)
      {
        if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.BMOProjectileAttack]))
          Actor.AnimationController.Play(jumpProperties.animationName[currentJump], true, true, true);
      }
      else if (actor.characterName == CharacterName.IceKing)
      {
        if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.ProjectileAttack]))
          Actor.AnimationController.Play(jumpProperties.animationName[currentJump], true, true, true);
      }
      else
        Actor.AnimationController.Play(jumpProperties.animationName[currentJump], true, true, true);
      Audio.PlaySoundEffect(jumpProperties.audioClipName[currentJump]);
      jumpTime = Time.time;
      jump = true;
      if (Actor.IsLeftSideTouchingWall() || Actor.IsRightSideTouchingWall())
        Actor.SetInputVelocityX(0.0f, 0.0f);
      // Vertical velocity is zeroed first, so each impulse gives the same rise whether the actor
      // was falling or rising.
      Actor.Rigidbody2D.velocity = new Vector2(Actor.Rigidbody2D.velocity.x, 0f);
      Actor.Rigidbody2D.AddForce(new Vector2(Actor.Rigidbody2D.velocity.x, jumpProperties.force[currentJump]), ForceMode2D.Impulse);
      if (useJumps)
        IncrementJump();
    }
    releasedJumpBtn = false;
  }

  public void SpringJump(Vector2 direction, float distance)
  {
    ResetJumps();
    jump = true;
    float force = springJumpForce;
    // Sideways launches use 1.75 times the force, so 25 becomes 43.75.
    if ((double) direction.x != 0.0)
      force = springJumpForce * 1.75f;
    springVelocity = new Vector2(force * direction.x, force * direction.y);
    springDistance = distance;
    springDirection = direction;
    springStartPosition = new Vector2(Actor.gameObject.transform.position.x, Actor.gameObject.transform.position.y);
    // The end point lies distance along one axis; if both components are non-zero, the horizontal
    // branch overwrites it. Example: direction (1, 0) and distance 8 from x 2 give an end at x 10.
    if ((double) direction.y != 0.0)
      springEndPosition = new Vector2(springStartPosition.x, springStartPosition.y + springDistance * springDirection.y);
    if ((double) direction.x != 0.0)
      springEndPosition = new Vector2(springStartPosition.x + springDistance * springDirection.x, springStartPosition.y);
    Actor.AnimationController.Play(jumpProperties.animationName[currentJump], true, true, true);
    Audio.PlaySoundEffect(jumpProperties.audioClipName[currentJump]);
    jumpTime = Time.time;
    if ((double) direction.y == 1.0 || (double) direction.y == -1.0)
      Actor.Rigidbody2D.velocity = new Vector2(0.0f, springVelocity.y);
    // Horizontal launches turn gravity off so the actor travels level; ProcessSpringJump restores
    // scale 1 when the spring jump ends.
    if ((double) direction.x == -1.0 || (double) direction.x == 1.0)
    {
      Actor.Rigidbody2D.gravityScale = 0.0f;
      Actor.Rigidbody2D.velocity = new Vector2(springVelocity.x, 0.0f);
    }
    IncrementJump();
    isSpringJump = true;
  }

  public void GiveFinalJump()
  {
    // Leaves exactly one jump: with jumpCount 3, currentJump becomes 2, so the next jump uses
    // index 2 and then the count reaches the limit.
    currentJump = jumpProperties.jumpCount - 1;
  }

  public void DisableJumpInterruptionInput(float seconds)
  {
    Actor.StartCoroutine(ConsumeInputWhileJumping(seconds));
  }

  /// <summary>
  /// Holds the flag for the given seconds of scaled time; Exit also clears it if the state ends
  /// first.
  /// </summary>
  private IEnumerator ConsumeInputWhileJumping(float seconds)
  {
    disableJumpInterruptionInput = true;
    yield return new WaitForSeconds(seconds);
    disableJumpInterruptionInput = false;
  }

  public void OverrideJumpVelocity(Vector2 velocity)
  {
    Actor.Rigidbody2D.AddForce(velocity, ForceMode2D.Impulse);
  }

  public void JumpStop()
  {
    // An early release is ignored while falling, after the rise has already ended, or during a
    // spring jump; otherwise the rise stops at once. Off the ground the state stays until Update
    // sees the landing.
    if (Actor.IsFalling() || !jump || isSpringJump)
      return;
    jump = false;
    Actor.Rigidbody2D.velocity = new Vector2(Actor.Rigidbody2D.velocity.x, 0.0f);
    if (!Actor.IsGrounded())
      return;
    Actor.StateCollection.Remove(this);
  }

  private void ProcessVelocity()
  {
    // Caps fall speed at the terminal velocity of the jump in progress, once the rise has ended
    // and the actor is falling with at least one jump used. Example: after the second jump
    // currentJump is 2, so a fall faster than terminalVelocity[1] is set to exactly
    // -terminalVelocity[1].
    if (currentJump <= 0 || isSpringJump || (Mathf.Abs(Actor.Rigidbody2D.velocity.y) <= jumpProperties.terminalVelocity[Mathf.Max(0, currentJump - 1)] || jump) || !Actor.IsFalling())
      return;
    Actor.Rigidbody2D.velocity = new Vector2(Actor.Rigidbody2D.velocity.x, -jumpProperties.terminalVelocity[Mathf.Max(0, currentJump - 1)]);
  }

  private void ProcessJump()
  {
    // The rise lasts delayBeforeGravityEngages of the jump in progress. If the button is released
    // during the first jump, the shorter initialDelayGravity applies once it has passed. With 0.1
    // and 0.3, releasing at 0.05 ends the rise at 0.1, while holding ends it at 0.3.
    float gravityDelay = jumpProperties.delayBeforeGravityEngages[Mathf.Max(0, currentJump - 1)];
    if (currentJump == 1 && releasedJumpBtn && Time.time - jumpTime > jumpProperties.initialDelayGravity)
      gravityDelay = jumpProperties.initialDelayGravity;
    if (Time.time - jumpTime <= gravityDelay || isSpringJump)
      return;
    jump = false;
    Actor.Rigidbody2D.velocity = new Vector2(Actor.Rigidbody2D.velocity.x, 0.0f);
  }

  private void ProcessSpringJump()
  {
    if (!isSpringJump)
      return;
    if ((double) springDirection.x != 0.0)
    {
      // Horizontal launch speed is set again each frame until the actor passes the end x.
      Actor.Rigidbody2D.velocity = new Vector2(springVelocity.x, Actor.Rigidbody2D.velocity.y);
      if ((double) springDirection.x == -1.0 && (double) Actor.gameObject.transform.position.x <= (double) springEndPosition.x)
      {
        jump = false;
        isSpringJump = false;
      }
      if ((double) springDirection.x == 1.0 && (double) Actor.gameObject.transform.position.x >= (double) springEndPosition.x)
      {
        jump = false;
        isSpringJump = false;
      }
    }
    if ((double) springDirection.y != 0.0)
    {
      if ((double) springDirection.y == -1.0)
      {
        // Downward launches let input steer horizontally and keep the vertical velocity physics
        // gives them.
        Actor.Rigidbody2D.velocity = new Vector2(Actor.InputVelocity.x, Actor.Rigidbody2D.velocity.y);
        if ((double) Actor.gameObject.transform.position.y <= (double) springEndPosition.y)
        {
          jump = false;
          isSpringJump = false;
        }
      }
      if ((double) springDirection.y == 1.0)
      {
        // Upward speed is kept from going negative. In the last 3 units before the end point it
        // bleeds off at twice the gravity magnitude per second: with gravity (0, -9.81) and a 0.02
        // s frame, 0.39 is lost each frame.
        springVelocity = new Vector2(0.0f, Mathf.Max(0.0f, springVelocity.y));
        if ((double) Actor.gameObject.transform.position.y >= (double) springEndPosition.y - 3.0)
        {
          springVelocity -= Time.deltaTime * -(Physics2D.gravity * 2f);
          if ((double) Actor.gameObject.transform.position.y >= (double) springEndPosition.y)
          {
            jump = false;
            isSpringJump = false;
          }
        }
        Actor.Rigidbody2D.velocity = new Vector2(Actor.InputVelocity.x, springVelocity.y);
      }
    }
    // A launch also ends on nearby Terrain. A downward launch ends when vertical velocity reaches
    // zero or turns upward; an upward launch ends when it reaches zero or turns downward.
    CheckForObstaclesSpringJump();
    if ((double) Actor.Rigidbody2D.velocity.y >= 0.0 && (double) springDirection.y == -1.0)
    {
      isSpringJump = false;
      Actor.isSpringJumping = false;
    }
    if ((double) Actor.Rigidbody2D.velocity.y <= 0.0 && (double) springDirection.y == 1.0)
    {
      isSpringJump = false;
      Actor.isSpringJumping = false;
    }
    if (isSpringJump)
      return;
    // Gravity scale goes back to 1 once the spring jump is over, undoing the zero set for
    // horizontal launches.
    Actor.Rigidbody2D.gravityScale = 1f;
    Actor.isSpringJumping = false;
  }

  private void CheckForObstaclesSpringJump()
  {
    if ((double) springDirection.x != 0.0)
    {
      // The horizontal probe is the collider box widened by pointOffset on each side and trimmed
      // by it top and bottom, so Terrain beside the actor counts while a floor or ceiling at the
      // edge does not.
      Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x - pointOffset, Actor.Collider2D.bounds.max.y - pointOffset);
      Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x + pointOffset, Actor.Collider2D.bounds.min.y + pointOffset);
      Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Terrain"));
      Debug.DrawLine(topLeft, bottomRight, Color.magenta);
      if (hit != null)
      {
        jump = false;
        isSpringJump = false;
      }
    }
    if ((double) springDirection.y == 0.0)
      return;
    // The vertical probe keeps the collider's width and extends pointOffset above and below it.
    Vector2 verticalTopLeft = new Vector2(Actor.Collider2D.bounds.min.x, Actor.Collider2D.bounds.max.y + pointOffset);
    Vector2 verticalBottomRight = new Vector2(Actor.Collider2D.bounds.max.x, Actor.Collider2D.bounds.min.y - pointOffset);
    Collider2D verticalHit = Physics2D.OverlapArea(verticalTopLeft, verticalBottomRight, LayerMask.GetMask("Terrain"));
    Debug.DrawLine(verticalTopLeft, verticalBottomRight, Color.cyan);
    if (!(verticalHit != null))
      return;
    jump = false;
    isSpringJump = false;
  }

  private void ReduceJump()
  {
    --currentJump;
    currentJump = Mathf.Clamp(currentJump, 0, jumpProperties.jumpCount);
  }

  /// <summary>
  /// Clamped at jumpCount, so extra increments have no effect and the check in JumpStart blocks
  /// further jumps.
  /// </summary>
  private void IncrementJump()
  {
    ++currentJump;
    currentJump = Mathf.Clamp(currentJump, 0, jumpProperties.jumpCount);
  }

  public void ResetJumps()
  {
    currentJump = 0;
  }

  public void SetJumpsToOne()
  {
    currentJump = 1;
  }

  public override void Enter()
  {
    // Entering during a spring jump leaves the launch alone. Otherwise entering starts a jump,
    // resetting the count only when the state was not already on top.
    if (!Paused && !Actor.isSpringJumping)
    {
      if (Actor.StateCollection.Peek() != this)
        ResetJumps();
      JumpStart();
    }
    base.Enter();
  }

  public override void Exit()
  {
    // Clearing the spring flags keeps a later Enter from being skipped by its isSpringJumping
    // check.
    disableJumpInterruptionInput = false;
    isSpringJump = false;
    Actor.isSpringJumping = false;
    base.Exit();
  }

  public override void Continue()
  {
    Actor.AnimationController.Play(jumpProperties.animationName[0], true, true, true);
    base.Continue();
  }
}
