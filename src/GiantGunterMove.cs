/*
 * Drives the boss's walking between attacks from the attack choice held on GiantGunterAIActor.
 * When projectedNextAttack is "Slide" it walks to a random x position, and when it is "Laser" it
 * chases the player's x. Once attackTimerOver is set, ProcessInput pushes the matching slide or
 * laser behavior above this one. StopMove removes this behavior from the actor's collection; the
 * slide pushes it back on Exit, and the idle behavior pushes it back through PushMoveAfterDelay.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiantGunterMove : AIActorBehavior{
    private GiantGunterAIActor GGActor;
    private MoveProperties properties;
    private float targetX;
    private bool targetPosFound;

    private Vector2 finalVelocity = Vector2.zero;
    /// <summary>
    /// Half-width of the random slide target range: from x = 10 the target lands between -16 and
    /// 36.
    /// </summary>
    private float maxMoveRange = 26f;
    public GiantGunterMove(AIActor actor, MoveProperties properties)
    {
        this.Priority = 1;
        this.properties = properties;
        this.AIBehaviorType = AIBehavior.GiantGunterMove;
        this.AIActor = actor;
        this.Actor = actor;
        GGActor = actor as GiantGunterAIActor;
    }

    public override void Pause()
    {
        if (base.Paused) { return; }
        base.Pause ();
    }

    public override void Resume()
    {
        if (!base.Paused) { return; }
        base.Resume ();
    }

    public override void ProcessInput()
    {
        // Checked on every input pass while the timer flag is set; nextAttack values other than
        // "Slide" or "Laser" push nothing.
        if (GGActor.attackTimerOver)
        {
            if (GGActor.nextAttack == "Slide")
            {
                AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterSlide]);
            }
            else if (GGActor.nextAttack == "Laser")
            {
                AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterLaser]);
            }
        }
        base.ProcessInput ();
    }

	public override void Update()
	{
        // The target is picked once and kept until it is reached or a wall is hit; both clear
        // targetPosFound, so a new target is picked on the next frame.
        if (GGActor.projectedNextAttack == "Slide" &&  !targetPosFound)
        {
            targetPosFound = true;
            targetX = Actor.transform.position.x + UnityEngine.Random.Range(-maxMoveRange, maxMoveRange);
        }
        else if (GGActor.projectedNextAttack == "Laser")
        {
            // GiantGunterReactToDamage reads this flag and keeps contact damage on while it is
            // set.
            GGActor.isPursuingPlayer = true;
            // Dead zone: with the boss at x = 5 it walks right only when the player is past 7,
            // walks left only when the player is below 3, and otherwise stops.
            float playerDistThreshold = 2f;
            if (GGActor.playerRef.position.x > Actor.transform.position.x + playerDistThreshold)
            {
                MoveRight();
            }
            else if (GGActor.playerRef.position.x < Actor.transform.position.x - playerDistThreshold)
            {
                MoveLeft();
            }
            else
            {
                StopMove();
            }
        }

        if (GGActor.projectedNextAttack == "Slide" && targetPosFound)
        {
            if (targetX > Actor.transform.position.x) { MoveRight(); }
            if (targetX < Actor.transform.position.x) { MoveLeft(); }
            // Arriving within one unit stops the walk and asks the idle behavior to push this move
            // behavior again after two seconds.
            if (Mathf.Abs(targetX - Actor.transform.position.x) < 1f)
            {
                targetPosFound = false;
                (AIActor.ValidBehaviors[AIBehavior.GiantGunterIdle] as GiantGunterIdle).PushMoveAfterDelay(2f);
                StopMove();
            }
            // A terrain wall ahead drops the current target, and walking resumes toward a fresh
            // random target on the next frame.
            if (CheckObstacles()) { targetPosFound = false; }
        }

		// Keeps the run clip going: it starts at once if the idle clip is showing, and otherwise
		// it is queued behind the clip that is playing now.
		if (this.properties.runningAnimation != string.Empty && !this.Actor.AnimationController.IsClipPlaying(this.properties.runningAnimation) && !this.Actor.AnimationController.QueueContains(this.properties.runningAnimation) && !base.Paused && !base.Staged)
		{
			if (this.Actor.AnimationController.IsClipPlaying("Idle"))
			{
				this.Actor.AnimationController.Play(this.properties.runningAnimation, true, true, true);
			}
			else
			{
				this.Actor.AnimationController.AddToQueue(this.properties.runningAnimation, false, true);
			}
		}
	}

    public virtual void StopMove()
    {
        // Because this behavior leaves the collection here, stopping in the laser chase dead zone
        // also ends the behavior.
        AIActor.SetInputVelocityX(0f, 0f);
        AIActor.BehaviorCollection.Remove(this);
    }

    public virtual void MoveRight()
    {
        // Facing is set first because the velocity sign comes from GetFacing: speed 4 facing right
        // gives +4, and the same speed facing left gives -4.
        AIActor.SetFacingRight();

        AIActor.SetInputVelocityX(Vector2.right.x * AIActor.GetFacing() * properties.speed, properties.maxSpeed);
    }

    public virtual void MoveLeft()
    {
        AIActor.SetFacingLeft();

        AIActor.SetInputVelocityX(Vector2.right.x * AIActor.GetFacing() * properties.speed, properties.maxSpeed);
    }

	public override void Enter()
	{
		if (base.Staged)
		{
			this.Continue();
		}
		if (this.properties.runStartAnimation != string.Empty && this.properties.runningAnimation != string.Empty)
		{
			this.AIActor.AnimationController.Play(this.properties.runStartAnimation, true, true, true);
			this.AIActor.AnimationController.AddToQueue(this.properties.runningAnimation, false, true);
		}
		else if (this.properties.runningAnimation != string.Empty)
		{
			this.AIActor.AnimationController.Play(this.properties.runningAnimation, true, true, true);
		}
		base.Enter();
	}

	public override void Exit()
	{
		if (this.AIActor.IsGrounded())
		{
			this.AIActor.AnimationController.Stop();
		}
		if (this.AIActor.IsGrounded() && !base.Paused && this.properties.runStopAnimation != string.Empty)
		{
			this.AIActor.AnimationController.Play(this.properties.runStopAnimation, true, true, true);
		}
		base.Exit();
	}

	public override void Continue()
	{
		if (this.Actor.IsGrounded() && this.properties.runningAnimation != string.Empty)
		{
			this.Actor.AnimationController.Play(this.properties.runningAnimation, true, true, true);
		}
		base.Continue();
	}

	public override void Stage()
	{
		base.Stage();
	}

    private bool CheckObstacles()
    {
        if (Actor.IsTopFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            return true;
        }
        if (Actor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            return true;
        }
        return false;
    }
}
