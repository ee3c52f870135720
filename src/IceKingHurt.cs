/*
 * Hurt state for the Ice King. Initialize must store the damage arguments before the state is
 * entered, because Enter reads them. Enter raises gravity, stops motion and records a push.
 * FixedUpdate applies that push once and runs overlap checks that stop horizontal input at a wall
 * and all velocity at a ceiling. While stunned all input is consumed; afterwards the A button
 * cancels into a jump, and landing ends the state. Exit restores gravity, stops motion and resumes
 * Idle.
 */
using UnityEngine;

public class IceKingHurt : ActorState 
{
    /// <summary>
    /// Gravity scale used while hurt; the actor's own value is saved in Enter and restored in Exit.
    /// </summary>
    private float hurtingGravityScale = 2f;
    private float originalGravityScale;
    private Vector2 extraKnockbackVelocity;
	private float attackDirection;
    private float timeStunned;
    private bool stunned;
    private DamageEventArgs args;

    private bool applyForce;
    private Vector2 force = Vector2.zero;
    private bool wallHit;
    private bool ceilingHit;

    public IceKingHurt(Actor actor, Vector2 extraKnockback)
    {
        Priority = 10;
        StateType = ActorStateType.Hurt;
        Actor = actor;
        extraKnockbackVelocity = extraKnockback;
    }

    public override void Enter()
    {
        originalGravityScale = Actor.Rigidbody2D.gravityScale;
        Actor.Rigidbody2D.gravityScale = hurtingGravityScale;
        Actor.Rigidbody2D.velocity = Vector2.zero;
        Actor.SetInputVelocityX(0f);

        Actor.AnimationController.Play("Hurt", true, true, true);
		// With no attack direction the push goes opposite to facing. Otherwise it points away from
		// the attacking object by the sign of the x difference. For example, the actor at x 3 and
		// attacker at x 5 gives -1, a push to the left.
		if (args.AttackDirection == 0)
		{
			attackDirection = Actor.GetFacing() * -1;
		}
		else
		{
			attackDirection = Mathf.Sign(Actor.Transform.position.x - args.Object.transform.position.x);
		}

        force.x = args.HorizontalVelocity * attackDirection;       
        force.y = args.VerticalVelocity;       

        if (force.x != 0 || force.y != 0)
        {
            applyForce = true;
        }
        
        // Any nonzero stun duration starts a stun timed from Time.time.
        if (args.StunDuration != 0)
        {
            stunned = true;
            timeStunned = Time.time;
        }

        wallHit = false;
        ceilingHit = false;
    }

    public override void Update()
    {
        // For example, stunned at 12.0 for 0.5 seconds ends on the first frame at or after 12.5.
        if (stunned && timeStunned + args.StunDuration <= Time.time)
        {
            stunned = false;
        }

        if (!stunned)
        {
            // Once the stun is over, landing or being in LumpyMove ends the hurt state.
            if (Actor.IsGrounded() || Actor.StateCollection.Contains(ActorStateType.LumpyMove))
            {
                Actor.StateCollection.Remove(this);
            }
        }
    }

    public void Initialize(DamageEventArgs args)
    {
        this.args = args;
    }

    public override void ProcessInput()
    {
        // While stunned, every input is swallowed and the jump cancel is unavailable.
        if (stunned)
        {
            Controls.ConsumeAll();
            return;
        }

        if (Controls.ButtonPressed(ControlButton.AButton, true))
        {
            // Pressing A leaves the hurt state at once and starts a jump.
            Actor.StateCollection.Remove(this);
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
            ((JumpC)Actor.ValidStates[ActorStateType.Jump]).JumpStart(true, true, true);
        }

        Controls.ConsumeAll();
    }

    public override void FixedUpdate()
    {
        if (applyForce)
        {
            // The extra knockback is added as is; it is not flipped by attack direction.
            Actor.Rigidbody2D.velocity = force + extraKnockbackVelocity;
            Actor.InputVelocity = force + extraKnockbackVelocity;
            applyForce = false;
        }

        // Each check stops running after its first hit, until the next Enter resets its flag.
        if (!wallHit)
        {
            CheckForWallObstacles();
        }

        if (!ceilingHit)
        {
            CheckForCeilingObstacles();
        }
    }

    private void CheckForWallObstacles()
    {
        // The box is the collider widened by 0.3 on each side and trimmed 0.1 at top and bottom;
        // any Terrain overlap zeroes horizontal input.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x - .3f, Actor.Collider2D.bounds.max.y - .1f);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x + .3f, Actor.Collider2D.bounds.min.y + .1f);

        Debug.DrawLine(topLeft, bottomRight, Color.magenta);

        Collider2D[] obstacleHit = Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Terrain"));

        foreach (Collider2D coll in obstacleHit)
        {
            if (coll != null)
            {
                wallHit = true;
                Actor.SetInputVelocityX(0f);
            }
        }
    }

    private void CheckForCeilingObstacles()
    {
        // The box is the collider narrowed by 0.1 on each side and runs from 0.2 above its bottom
        // to 0.3 above its top; any Terrain overlap stops all velocity.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x + .1f, Actor.Collider2D.bounds.max.y + .3f);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x - .1f, Actor.Collider2D.bounds.min.y + .2f);

        Debug.DrawLine(topLeft, bottomRight, Color.cyan);

        Collider2D[] obstacleHit = Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Terrain"));

        foreach (Collider2D coll in obstacleHit)
        {
            if (coll != null)
            {
                ceilingHit = true;
                Actor.Rigidbody2D.velocity = Vector2.zero;
            }
        }
    }

    public override void Exit()
    {
        stunned = false;
        applyForce = false;
        // Restores the gravity saved in Enter and zeroes both velocities before resuming Idle.
        Actor.Rigidbody2D.gravityScale = originalGravityScale;
        Actor.Rigidbody2D.velocity = Vector2.zero;
        Actor.InputVelocity = Vector2.zero;
        Actor.ResumeState(ActorStateType.Idle);
    }
}
