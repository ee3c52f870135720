/*
 * Hurt state that throws the character away from the attacker, can stun her, and ends once she is
 * grounded or LumpyMove is active. FlamePrincessReactToDamage calls Initialize with the damage
 * data before pushing this state, because Enter reads it. Enter works out the knockback and
 * FixedUpdate applies it once; while the state lasts it checks for terrain beside and above the
 * body. Exit restores gravity and resumes Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlamePrincessHurt : ActorState
{
    /// <summary>
    /// Gravity scale used during the hurt arc; Enter saves the previous scale and Exit restores it.
    /// </summary>
    float hurtingGravityScale = 2;
    float originalGravityScale;

    /// <summary>
    /// Added on top of the hit's own knockback, taken from extraKnockbackOnDamageTaken on the
    /// actor.
    /// </summary>
    Vector2 extraKnockbackVelocity;
    Vector2 force = Vector2.zero;
    float attackDirection;

    float timeStunned;
    bool stunned;

    DamageEventArgs args;

    bool applyForce;

    bool wallHit;
    bool ceilingHit;

    public FlamePrincessHurt(Actor actor, Vector2 extraKnockback)
    {
        Priority = 10;
        StateType = ActorStateType.Hurt;

        this.Actor = actor;
        extraKnockbackVelocity = extraKnockback;
    }

    public override void Enter()
    {

        //Stops us From moving in the air
        originalGravityScale = Actor.Rigidbody2D.gravityScale;
        Actor.Rigidbody2D.gravityScale = hurtingGravityScale;
        Actor.Rigidbody2D.velocity = Vector2.zero;
        Actor.SetInputVelocityX(0f, 0f);

        Actor.AnimationController.Play("Hurt", true, true, true);

        //Knockback direction
        if (args.AttackDirection == 0)
        {
            // With no direction given, she is thrown opposite her facing.
            attackDirection = Actor.GetFacing() * -1;
        }
        else
        {
            // Otherwise she is thrown away from args.Object: an attacker at x 4 and her at x 2
            // give -1, so she goes left. Equal x gives 1, because Mathf.Sign(0) is 1.
            attackDirection = Mathf.Sign(Actor.Transform.position.x - args.Object.transform.position.x); // Opposite direction of attack
        }

        //How far player gets thrown
        force.x = args.HorizontalVelocity * attackDirection;
        force.y = args.VerticalVelocity;

        // If both axes are zero, the launch in FixedUpdate is skipped.
        if (force.x != 0 || force.y != 0)
        {
            applyForce = true;
        }

        //Check Stunned
        if (args.StunDuration != 0 )
        {
            // The stun starts at Time.time, and Update ends it StunDuration seconds later.
            stunned = true;
            timeStunned = Time.time;
        }

        // Reset on every Enter so that each hurt runs both terrain checks again.
        wallHit = false;
        ceilingHit = false;

        //Sounds
        string[] clipNames = new string[] { "sfx_character_flameprincess_hurt1", "sfx_character_flameprincess_hurt2" };
        Audio.PlaySoundEffect(clipNames[UnityEngine.Random.Range(0, clipNames.Length)]);
    }

    public override void Update()
    {
        if (stunned && timeStunned + args.StunDuration <= Time.time)
        {
            stunned = false;
        }

        if (!stunned)
        {
            // She cannot leave this state while stunned, even on the ground.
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
        if (stunned)
        {
            // All input is swallowed during the stun.
            Controls.ConsumeAll();
        }
        else
        {
           // After the stun, A cancels the hurt straight into a jump; all other input is still
           // swallowed.
           if (Controls.ButtonPressed(ControlButton.AButton, true))
           {
               //Raging may Jump
               Actor.StateCollection.Remove(this);
               Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]); // the Super Typecast
               ((JumpC)Actor.ValidStates[ActorStateType.Jump]).JumpStart(true, true, true);
           }

           Controls.ConsumeAll();
        }
    }

    public override void FixedUpdate()
    {
        if (applyForce)
        {
            // Applied on the first physics step only, with the same value written to both
            // Rigidbody velocity and InputVelocity.
            Actor.Rigidbody2D.velocity = force + extraKnockbackVelocity;
            Actor.InputVelocity = force + extraKnockbackVelocity;
            applyForce = false;
        }

        // Each check runs until it first finds terrain, then stays off for the rest of this hurt.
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
        // The box is 0.3 wider than the collider on each side and 0.1 shorter at top and bottom,
        // so terrain just under the feet or just over the head does not count as a wall.
        Vector2 point1 = new Vector2(Actor.Collider2D.bounds.min.x - .3f, Actor.Collider2D.bounds.max.y - .1f);
        Vector2 point2 = new Vector2(Actor.Collider2D.bounds.max.x + .3f, Actor.Collider2D.bounds.min.y + .1f);

        Debug.DrawLine(point1, point2, Color.magenta);
        Collider2D[] terrainHits;
        terrainHits = Physics2D.OverlapAreaAll(point1, point2, LayerMask.GetMask("Terrain"));

        foreach (Collider2D hits in terrainHits)
        {
            if (hits != null)
            {
                wallHit = true;
                // A wall zeroes horizontal input velocity; vertical motion carries on.
                Actor.SetInputVelocityX(0f, 0f);
            }
        }
    }

    private void CheckForCeilingObstacles()
    {
        // The box runs from 0.2 above the feet to 0.3 above the head and is 0.1 narrower on each
        // side, so walls right beside her are not caught.
        Vector2 point1 = new Vector2(Actor.Collider2D.bounds.min.x + .1f, Actor.Collider2D.bounds.max.y + .3f);
        Vector2 point2 = new Vector2(Actor.Collider2D.bounds.max.x - .1f, Actor.Collider2D.bounds.min.y + .2f);

        Debug.DrawLine(point1, point2, Color.cyan);
        Collider2D[] terrainHits;
        terrainHits = Physics2D.OverlapAreaAll(point1, point2, LayerMask.GetMask("Terrain"));

        foreach (Collider2D hits in terrainHits)
        {
            if (hits != null)
            {
                ceilingHit = true;
                // A ceiling hit zeroes all velocity, which stops the rise.
                Actor.Rigidbody2D.velocity = Vector2.zero;
            }
        }
    }

    public override void Exit()
    {
        // Clears the stun and any pending launch so the next Enter starts fresh, then zeroes
        // motion and resumes Idle.
        stunned = false;
        applyForce = false;
        Actor.Rigidbody2D.gravityScale = originalGravityScale;
        Actor.Rigidbody2D.velocity = Vector2.zero;
        Actor.InputVelocity = Vector2.zero;
        Actor.ResumeState(ActorStateType.Idle);
    }
}
