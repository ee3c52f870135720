/*
 * Chase behaviour for the flying demon. While it has no target, it scans a box around itself on
 * the Player layer each frame. Once a player is found, it flies straight toward a point 2.67 units
 * short of the target on the demon's side. Within 8 units it stops, pushes the attack behaviour,
 * and stays still until that behaviour raises its finished event. Loading a new character clears
 * the target, so scanning starts again.
 */
using UnityEngine;

public class NightoDemonFlyMove : AIActorBehavior
{
	private Vector2 direction;

	private float moveSpeed = 7f;

    /// <summary>
    /// Full width and height of the search box, centred on the actor.
    /// </summary>
    Vector2 detectionRange = new Vector2(20f, 20f);


    private bool targetSet;

    private bool targetReached;

    private bool allowedToMove;

    private Transform target;

    /// <summary>
    /// One-slot buffer, so only the first overlapping player collider is ever used.
    /// </summary>
    Collider2D[] playerhit = new Collider2D[1];

    private NightoDemonFlyAIActor DemonAIActor;

	public NightoDemonFlyMove(AIActor actor)
	{
		base.Priority = 0;
		base.AIBehaviorType = AIBehavior.Chase;
		this.Actor = actor;
        AIActor = actor;
        DemonAIActor = (NightoDemonFlyAIActor)actor;

        targetSet = false;

        targetReached = false;

        allowedToMove = true;
    }

	public override void Enter()
	{
		GameHUD.manager.NewCharacterLoaded += this.NewCharacterLoaded;
		base.Enter();
	}

	public override void Exit()
	{
		GameHUD.manager.NewCharacterLoaded -= this.NewCharacterLoaded;
		base.Exit();
	}

	public override void Update()
	{
		// Restarts the Run clip whenever it is not already playing, unless the behaviour is
		// staged.
		if (!base.Staged && !DemonAIActor.AnimationController.IsClipPlaying("Run"))
		{
			DemonAIActor.AnimationController.Play("Run", true, true, true);
		}
        

        // While an attack is running, targetSet is true and allowedToMove is false, so neither
        // branch runs and the demon keeps the zero velocity StopMove left.
        if (targetSet && allowedToMove) {
            MoveTowardTarget();
            // The distance is measured to the player itself, not to the offset point the demon
            // flies toward.
            if (Vector2.Distance(target.position, DemonAIActor.transform.position) < 8f) {
                targetReached = true;
                allowedToMove = false;
                Attack();
                StopMove();
            } else {
                targetReached = false;
            }
            
        } else if (!targetSet) {
            DetectPlayer();
        }
        base.Update();
	}

    private void DetectPlayer() {
        // Top-left and bottom-right corners of the box; an actor at (0,0) gives (-10,10) and
        // (10,-10).
        Vector2 vector = new Vector2(Actor.transform.position.x - detectionRange.x / 2f, Actor.transform.position.y + detectionRange.y / 2f);
        Vector2 vector2 = new Vector2(Actor.transform.position.x + detectionRange.x / 2f, Actor.transform.position.y - detectionRange.y / 2f);

        Physics2D.OverlapAreaNonAlloc(vector, vector2, playerhit, LayerMask.GetMask("Player"));
        
        if (playerhit[0] != null)
        {
            target = playerhit[0].transform;
            targetSet = true;
        }
        // Clears the slot so the next scan cannot see a stale hit.
        playerhit[0] = null;
    }

    private void NewCharacterLoaded(GameObject obj)
    {
        // Only the flag is reset; the old transform stays in target but is unused until a new
        // detection replaces it.
        targetSet = false;
    }

    private void MoveTowardTarget()
    {
        // If the player's x equals the demon's, this stays zero, normalizes to zero, and the demon
        // stops for that frame.
        Vector2 target = Vector2.zero;

        if (this.target.position.x < DemonAIActor.transform.position.x)
        {
            Actor.SetFacingLeft();
            // Aims 2.67 units to the player's right; player x 10 with demon x 20 gives an x offset
            // of 12.67 - 20 = -7.33.
            target = new Vector2(this.target.position.x + 2.67f - DemonAIActor.transform.position.x, this.target.position.y - DemonAIActor.transform.position.y);
        }
        else if (this.target.position.x > DemonAIActor.transform.position.x)
        {
            Actor.SetFacingRight();
            target = new Vector2(this.target.position.x - 2.67f - DemonAIActor.transform.position.x, this.target.position.y - DemonAIActor.transform.position.y);
        }

        direction = target.normalized;

        // Velocity and input velocity are both set so the rigidbody and the actor's own movement
        // input agree.
        DemonAIActor.Rigidbody2D.velocity = direction * moveSpeed;
        DemonAIActor.SetInputVelocityX(direction.x * moveSpeed, Mathf.Abs(direction.x * moveSpeed));
    }

    private void StopMove()
    {
        DemonAIActor.Rigidbody2D.velocity = Vector2.zero;
        DemonAIActor.SetInputVelocityX(0f, 0f);
    }

    private void Attack()
    {
        // The attack is pushed first, then the handler subscribes to learn when the attack
        // finishes.
        DemonAIActor.BehaviorCollection.Push(DemonAIActor.ValidBehaviors[AIBehavior.SkeletonAttacking]);
        ((NightoDemonFlyAttack)DemonAIActor.ValidBehaviors[AIBehavior.SkeletonAttacking]).onFlyingAttackFinished += AttackFinishedResumeFlight;
    }

    /// <summary>
    /// Unsubscribes before resuming, so each Attack call leaves exactly one handler attached for
    /// one attack.
    /// </summary>
    private void AttackFinishedResumeFlight()
    {
        ((NightoDemonFlyAttack)DemonAIActor.ValidBehaviors[AIBehavior.SkeletonAttacking]).onFlyingAttackFinished -= AttackFinishedResumeFlight;
        allowedToMove = true;
    }
}
