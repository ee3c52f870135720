/*
 * Puts the hero into a hurt state that knocks him away from whatever hit him, optionally stuns
 * him, and returns control once he lands. JakeReactToDamage passes the damage data in through
 * Initialize before pushing the state, and Enter reads that data. Enter raises gravity, works out
 * the knockback and starts the stun. FixedUpdate applies the knockback velocity once, then probes
 * for walls and ceilings so he stops against terrain. Exit restores gravity and resumes Idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class JakeHurt : ActorState {
	private float originalGravityScale;
	private Vector2 force = Vector2.zero;
	private Vector2 extraKnockbackVelocity;
	private float attackDirection;
	private float timeStunned;
	private bool stunned;
	private DamageEventArgs args;
	private bool applyForce;
	private bool wallHit;
	private bool ceilingHit;
	/// <summary>
	/// While hurt, gravity is set to this value. The value that was in place before is saved in
	/// Enter and put back in Exit.
	/// </summary>
	private float hurtingGravityScale = 2.0f;
	
	protected string[] hurtClipNames = {"sfx_character_jake_hurt1", "sfx_character_jake_hurt2"};
	
	public JakeHurt(Actor actor, Vector2 extraKnockback)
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
		Actor.SetInputVelocityX(0, 0);
		Actor.AnimationController.Play("Hurt", true, true, true);
		// With no attack direction, he is knocked backwards relative to his facing. Otherwise he
		// is pushed away from the attacker: for Jake at x=3 and an attacker at x=5, Sign(-2) gives
		// -1, so force.x is the negative of HorizontalVelocity.
		if (args.AttackDirection == 0) {
			attackDirection = Actor.GetFacing() * -1;
		}
		else {
			attackDirection = Mathf.Sign(Actor.Transform.position.x - args.Object.transform.position.x);
		}
		
		force.x = args.HorizontalVelocity * attackDirection;
		force.y = args.VerticalVelocity;
		if (force.x != 0 || force.y != 0) {
			applyForce = true;
		}
		
		// A stun duration of zero skips the stun, so he can jump out of the hurt state at once.
		if (args.StunDuration != 0) {
			stunned = true;
			timeStunned = Time.time;
		}
		
		wallHit = false;
		ceilingHit = false;
		Audio.PlaySoundEffect(hurtClipNames[Random.Range(0, hurtClipNames.Length)]);
	}
	
	public override void Update()
	{
		// Stunned Control
		if (stunned 
		    && timeStunned + args.StunDuration <= Time.time) {
			stunned = false;
		}
		
		if (!stunned) {
			if(Actor.IsGrounded() || Actor.StateCollection.Contains(ActorStateType.LumpyMove)) {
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
		// Input is consumed in both branches, so while hurt the only press that can do anything is
		// A, used to jump out once the stun is over.
		if (stunned) {
			Controls.ConsumeAll();
		}
		else {
			if (Controls.ButtonPressed(ControlButton.AButton, true)) {
				Actor.StateCollection.Remove(this);
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
				((JumpC)Actor.ValidStates[ActorStateType.Jump]).JumpStart(true, true, true);
			}
			Controls.ConsumeAll();
		}
	}
		
	public override void FixedUpdate()
	{
		if (applyForce) {
			// The knockback is applied once, on the first physics step. Rigidbody velocity and
			// input velocity both get the same total of hit force plus the extra knockback given
			// to the constructor.
			Actor.Rigidbody2D.velocity = force + extraKnockbackVelocity;
			Actor.InputVelocity = force + extraKnockbackVelocity;
			applyForce = false;
		}
				
		// Each probe latches after its first hit, so it acts at most once per hurt state. Enter
		// clears the latches.
		if (!wallHit) {
			CheckForWallObstacles();
		}
				
		if (!ceilingHit) {
			CheckForCeilingObstacles();
		}
	}
	
	private void CheckForWallObstacles() {
	
		// The probe box reaches 0.3 past each side of the collider and stops 0.1 inside its top
		// and bottom. Any Terrain collider inside it cancels horizontal input velocity.
		Vector2 a = new Vector2(Actor.Collider2D.bounds.min.x - 0.3f, Actor.Collider2D.bounds.max.y - 0.1f);
		Vector2 b = new Vector2(Actor.Collider2D.bounds.max.x + 0.3f, Actor.Collider2D.bounds.min.y + 0.1f);
		Debug.DrawLine(a, b, Color.magenta);
		
		Collider2D[] collisions = Physics2D.OverlapAreaAll(a, b, LayerMask.GetMask("Terrain"));
		foreach (Collider2D collider in collisions) {
			if (collider != null) {
				wallHit = true;
				Actor.SetInputVelocityX(0, 0);
			}
		}
	}
	
	private void CheckForCeilingObstacles() {
		
		// The probe box starts 0.3 above the collider's top and stops 0.2 above its bottom, inset
		// 0.1 on each side. Any Terrain collider inside it zeroes the whole body velocity.
		Vector2 a = new Vector2(Actor.Collider2D.bounds.min.x + 0.1f, Actor.Collider2D.bounds.max.y + 0.3f);
		Vector2 b = new Vector2(Actor.Collider2D.bounds.max.x - 0.1f, Actor.Collider2D.bounds.min.y + 0.2f);
		Debug.DrawLine(a, b, Color.cyan);
		
		Collider2D[] collisions = Physics2D.OverlapAreaAll(a, b, LayerMask.GetMask("Terrain"));
		foreach (Collider2D collider in collisions) {
			if (collider != null) {
				ceilingHit = true;
				Actor.Rigidbody2D.velocity = Vector2.zero;
			}
		}
	}
	
	public override void Exit()
	{
		stunned = false;
		applyForce = false;
		Actor.Rigidbody2D.gravityScale = originalGravityScale;
		Actor.Rigidbody2D.velocity = Vector2.zero;
		Actor.InputVelocity = Vector2.zero;
		Actor.ResumeState(ActorStateType.Idle);
	}
}
