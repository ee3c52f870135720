/*
 * Drives a buzz-saw dash: the wizard stops its path, plays a wind-up animation, aims at the player
 * on one frame and launches on a later one, then flies in a straight line with terrain collision
 * off while checking a damage box each frame. Touching the player applies damage and knockback;
 * touching terrain that is not a ground or active hazard tile, or passing the time cap, ends the
 * dash. The first stop schedules one more dash after a delay; the second sends the wizard back to
 * its path, and the behavior removes itself once the path resumes. Animation callbacks and the
 * restart timer carry control between Update calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoodleWizardBuzzSawAttack : AIActorBehavior
{
	private DoodleWizardBuzzSawProperties properties;

	private DoodleWizardAIActor DWActor;

	/// <summary>
	/// Unit vector toward the player, set when aiming and scaled by moveSpeed every frame of the
	/// dash.
	/// </summary>
	private Vector2 moveDirection = Vector2.zero;

	private Vector3 startingPosition;

	/// <summary>
	/// True only between launch and stop; gates movement, collision checks and the timeout in
	/// Update.
	/// </summary>
	private bool attacking;

	/// <summary>
	/// False for the first dash, set true when the first stop animation finishes, so the second
	/// stop ends the attack instead of restarting it.
	/// </summary>
	private bool hasBounced;

	/// <summary>
	/// Reset by each StartAttack; chooses Laugh or StickShake when that dash's stop animation
	/// finishes.
	/// </summary>
	private bool playerHit;

    /// <summary>
    /// Seconds from the end of the first stop animation to the second dash, measured on
    /// EnhancedTime.
    /// </summary>
    private float restartDelay = 1.5f;
	private float restartTimer;

	private bool restartTimerActive;

    /// <summary>
    /// Upper limit in seconds on a single dash, compared against Time.time.
    /// </summary>
    private float attackMaxDuration = 4f;
    private float attackStartTime;

	/// <summary>
	/// Overlap buffer of two, so at most two colliders are examined per frame.
	/// </summary>
	private Collider2D[] hits = new Collider2D[2];

	private DamageEventArgs attackInfo;

	private bool rotated;

	public DoodleWizardBuzzSawAttack(Actor actor, DoodleWizardBuzzSawProperties newProperties)
	{
		base.Priority = 1;
		base.AIBehaviorType = AIBehavior.Chase;
		this.AIActor = actor as AIActor;
		this.Actor = actor;
		this.properties = newProperties;
		this.DWActor = (actor as DoodleWizardAIActor);
		this.attackInfo = new DamageEventArgs();
	}

	public override void Enter()
	{
		// Clears the rebound and restart state before the first wind-up, so a re-entered behavior
		// again gets exactly one rebound.
		this.DWActor.StopMainPathMovement(true);
		this.hasBounced = false;
		this.restartTimerActive = false;
		this.startingPosition = this.DWActor.transform.position;
		this.StartAttack();
		base.Enter();
	}

	public override void Exit()
	{
		this.DWActor.AttackExecuted();
		base.Exit();
	}

	public override void Update()
	{
		if (this.attacking)
		{
            // Velocity is reapplied every frame so the dash keeps constant speed and direction.
            this.DWActor.Rigidbody2D.velocity = this.moveDirection * this.properties.moveSpeed;
            this.DWActor.SetInputVelocityX(this.moveDirection.x * this.properties.moveSpeed, Mathf.Abs(this.moveDirection.x * this.properties.moveSpeed));
            
            this.CheckCollision();

            // A dash that meets no blocking terrain still stops: one started at 10.0 ends on the
            // first frame after 14.0.
            if (Time.time - this.attackStartTime > this.attackMaxDuration)
            {
                this.FinishAttack();
            }   
		}
		// Runs once per scheduled restart and starts the second dash from wherever the first
		// stopped; StartAttack re-aims, so it targets the player's new position.
		if (EnhancedTime.TimeAtBeginningOfFrame > this.restartTimer && this.restartTimerActive)
		{
            Debug.Log("Attack restarted");
			this.restartTimerActive = false;
			this.StartAttack();
		}
        // While a Hurt behavior is active the dash is abandoned: handlers are detached so no stale
        // callback relaunches or restarts it, terrain collision is restored, and the behavior
        // removes itself.
        if (this.DWActor.BehaviorCollection.Contains(this.DWActor.ValidBehaviors[AIBehavior.Hurt])) {
            this.DWActor.AnimationController.GetClipByName("BuzzSawStart").anim.OnEnterFrame -= BuzzSawStartOnEnterFrame;
            this.DWActor.AnimationController.GetClipByName("BuzzSawStop").anim.OnComplete -= BuzzStopOnComplete;
            this.DWActor.onResumeMainPath -= OnResumeMainPath;
            this.DWActor.IgnoreTerrainCollision(false);
            this.DWActor.BehaviorCollection.Remove(this);
        }
		base.Update();
	}

	private void StartAttack()
	{
		// Movement waits for the wind-up frame callbacks; attacking stays false until StartMove.
		this.attacking = false;
        this.rotated = false;
        this.playerHit = false;
        this.attackStartTime = Time.time;
        this.DWActor.AnimationController.Play("BuzzSawStart", true, true, true);
        this.DWActor.AnimationController.AddToQueue("BuzzSawLoop", false, true);
        this.DWActor.AnimationController.GetClipByName("BuzzSawStart").anim.OnEnterFrame += BuzzSawStartOnEnterFrame;
        Audio.PlaySoundEffect("sfx_introtutorial_doodlewizard_appear");
	}

    /// <summary>
    /// Aims on frame 5 and launches on frame 19 or any later frame once aimed, so a skipped frame
    /// 19 still starts the dash; the handler detaches itself after launching.
    /// </summary>
    private void BuzzSawStartOnEnterFrame (int obj) {
        if (obj == 5) {
            this.RotateTowardTarget();
        }
        if (obj >= 19 && this.rotated == true) {
            this.StartMove();
            this.DWActor.AnimationController.GetClipByName("BuzzSawStart").anim.OnEnterFrame -= BuzzSawStartOnEnterFrame;
        }
    }

    private void StartMove() {
        this.attacking = true;
        // Lets the body rotate so the tilt set in RotateTowardTarget holds during the dash.
        this.DWActor.Rigidbody2D.fixedAngle = false;
        this.DWActor.Rigidbody2D.velocity = this.moveDirection * this.properties.moveSpeed;
        this.DWActor.SetInputVelocityX(this.moveDirection.x * this.properties.moveSpeed, Mathf.Abs(this.moveDirection.x * this.properties.moveSpeed));
        // Terrain collision is off for the dash; CheckCollision alone decides which terrain stops
        // it.
        this.DWActor.IgnoreTerrainCollision(true);
    }

    private void RotateTowardTarget() {
        Vector2 inputVector = Vector2.zero;

        if (this.DWActor.playerRef.position.x < this.DWActor.transform.position.x)
        {
            this.DWActor.SetFacingLeft();
        }
        else if (this.DWActor.playerRef.position.x > this.DWActor.transform.position.x)
        {
            this.DWActor.SetFacingRight();
        }
            
        inputVector = (Vector2)(DWActor.playerRef.position - DWActor.transform.position);
        // Mirrors the damage area's local x to the side the wizard now faces.
        this.properties.buzzSawDamageArea.transform.SetLocalX(Mathf.Abs(this.properties.buzzSawDamageArea.transform.localPosition.x) * this.Actor.GetFacing());    

        float triggerAngle = FindAngleBetweenVectors(inputVector.normalized);

        // Facing left flips the sprite, so angles above 90 get a half turn added: a player up and
        // to the left gives 135, set as 315.
        if (triggerAngle > 90 && this.DWActor.GetFacing() == -1)
        {
            triggerAngle += 180;
        }

        this.DWActor.Rigidbody2D.fixedAngle = false;
        this.DWActor.transform.SetRotZ(triggerAngle);
        this.moveDirection = inputVector.normalized;
        this.rotated = true;
    }

	private void CheckCollision()
	{
        // Opposite corners of the damage area's bounds, each pulled in by 0.5 on both axes;
        // OverlapArea accepts any pair of opposite corners.
        Vector2 damageAreaMax = new Vector2(properties.buzzSawDamageArea.bounds.min.x + 0.5f, properties.buzzSawDamageArea.bounds.max.y - 0.5f);
        Vector2 damageAreaMin = new Vector2(properties.buzzSawDamageArea.bounds.max.x - 0.5f, properties.buzzSawDamageArea.bounds.min.y + 0.5f);

        Debug.DrawLine(damageAreaMax, damageAreaMin, Color.yellow);

        Physics2D.OverlapAreaNonAlloc(damageAreaMax, damageAreaMin, this.hits, LayerMask.GetMask("Terrain", "Player"));
        foreach (Collider2D collider2D in this.hits)
        {
            if (collider2D != null)
            {
                // OneSided colliders count as neither player nor terrain.
                if (collider2D.gameObject.tag == "OneSided")
                {
                    continue;
                }
                if (collider2D.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    // Damage is applied on every frame the player overlaps the damage box.
                    this.playerHit = true;
                    this.attackInfo.DamageAmount = this.properties.damage;
                    this.attackInfo.VerticalVelocity = this.properties.knockbackVelocity.y;
                    this.attackInfo.HorizontalVelocity = this.properties.knockbackVelocity.x;
                    this.attackInfo.StunDuration = this.properties.stunDuration;
                    this.attackInfo.Object = this.DWActor.gameObject;
                    int attackDirection = -1;
                    // Knockback points away from the wizard; with equal x it stays -1.
                    if (collider2D.gameObject.transform.position.x < this.DWActor.transform.position.x)
                    {
                        attackDirection = -1;
                    }
                    else if (collider2D.gameObject.transform.position.x > this.DWActor.transform.position.x)
                    {
                        attackDirection = 1;
                    }
                    this.attackInfo.AttackDirection = attackDirection;
                    ReactToDamage reactToDamageComponent = collider2D.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                    if (reactToDamageComponent == null)
                    {
                        throw new MissingComponentException("The " + collider2D.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
                    }
                    reactToDamageComponent.React(this.attackInfo);
                }
                
                if (collider2D.gameObject.layer == LayerMask.NameToLayer("Terrain"))
                {
                    // Walks up from the collider's parent to the first ancestor with TileInfo; if
                    // none has it, the collider's own object is used for the tile lookups.
                    Transform transform = collider2D.transform.parent;
                    TileInfo component = (transform != null) ? transform.GetComponent<TileInfo>() : null;
                    while (component == null && transform != null)
                    {
                        transform = transform.parent;
                        if (transform == null)
                        {
                            break;
                        }
                        component = transform.GetComponent<TileInfo>();
                    }
                    if (transform == null)
                    {
                        transform = collider2D.transform;
                    }
                    // Ground and active hazard tiles are passed through; any other terrain ends
                    // the dash and stops the scan.
                    if (this.DWActor.GroundTiles.ContainsValue(transform.gameObject))
                    {
                        continue;
                    }
                    if (this.DWActor.ActiveHazardTiles.ContainsValue(transform.gameObject))
                    {
                        continue;
                    }
                    this.FinishAttack();
                    break;
                }
            }
        }

		// Clears the buffer so this frame's colliders are not seen again when the next overlap
		// finds fewer.
		for (int j = 0; j < this.hits.Length; j++)
		{
			this.hits[j] = null;
		}
	}

	private void FinishAttack()
	{
		this.attacking = false;
        this.DWActor.Rigidbody2D.velocity = Vector2.zero;
        this.DWActor.SetInputVelocityX(0, 0);
        // Zeroes the tilt and locks rotation again before the stop animation plays.
        this.DWActor.transform.eulerAngles = Vector3.zero;
        this.DWActor.Rigidbody2D.fixedAngle = true;
        this.DWActor.AnimationController.Play("BuzzSawStop", true, true, true);
        this.DWActor.AnimationController.GetClipByName("BuzzSawStop").anim.OnComplete += BuzzStopOnComplete;
	}

    /// <summary>
    /// First completion schedules the second dash restartDelay later; the second sends the wizard
    /// back to its path and waits for onResumeMainPath to remove this behavior.
    /// </summary>
    private void BuzzStopOnComplete (AfterEffectAnimation obj) {
        if (!this.hasBounced) {
            this.hasBounced = true;
            this.restartTimerActive = true;
            this.restartTimer = EnhancedTime.TimeAtBeginningOfFrame + this.restartDelay;
        }
        else if (this.hasBounced) {
            this.DWActor.ReturnToPathAndResume();
            this.DWActor.onResumeMainPath += new OnResumeMainPath(this.OnResumeMainPath);
        }     
        this.DWActor.AnimationController.GetClipByName("BuzzSawStop").anim.OnComplete -= BuzzStopOnComplete;
        if (this.playerHit) {
            this.DWActor.AnimationController.Play("Laugh", false, true, false);
        }
        else {
            this.DWActor.AnimationController.Play("StickShake", false, true, false);
        }
    }

	private void OnResumeMainPath()
	{
        this.DWActor.IgnoreTerrainCollision(false);
		this.DWActor.BehaviorCollection.Remove(this);
	}

	/// <summary>
	/// Returns the counterclockwise angle in degrees from deltaXY2 (Vector2.right when omitted or
	/// zero) to deltaXY, from 0 up to under 360: for (0,-1), Atan2 gives -π/2, adding a full turn
	/// gives 3π/2, and converting to degrees gives 270.
	/// </summary>
	public float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = default(Vector2))
	{
		if (deltaXY2 == default(Vector2))
		{
			deltaXY2 = Vector2.right;
		}
		float fullTurn = 2f * Mathf.PI;
		float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);
		if (angle < 0f)
		{
			angle += fullTurn;
		}
		angle *= Mathf.Rad2Deg;
		return angle;
	}
}
