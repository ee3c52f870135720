/*
 * Laser attack behavior for the giant boss. Enter stops movement, starts the LaserAttack animation
 * and listens to its frames: the boss turns toward the player on frames 6 and below and fires on
 * frame 45. While LaserActiveFiring is in effect, the boss recoils and the camera shakes.
 * FinishedFiring waits for the clip to complete, then removes the behavior. Exit records the
 * firing and restarts the boss's attack timer.
 */
using UnityEngine;

public class GiantGunterLaserAttack : AIActorBehavior 
{
	private GiantGunterLaserProperties properties;
	private GiantGunterAIActor GGActor;
	
	private GunterLaser laserObj;
	
	public bool laserFiring;
	public bool inAlert;
	private float laserTimer;

	public GiantGunterLaserAttack(AIActor actor, GiantGunterLaserProperties newProperties)
	{
		Priority = 3;
		AIBehaviorType = AIBehavior.GiantGunterLaser;
		this.AIActor = actor;
		this.Actor = actor;
		GGActor = actor as GiantGunterAIActor;
		properties = newProperties;
		// The laser object starts inactive; it is used only through InitializeLaser at frame 45.
		laserObj = properties.laserProtoype.GetComponent<GunterLaser> ();		
		laserObj.gameObject.SetActive (false);
	}

	public override void Enter()
	{
		((GiantGunterMove)AIActor.ValidBehaviors[AIBehavior.GiantGunterMove]).StopMove ();
		Actor.AnimationController.Play ("LaserAttack", false, true);
		// AlertOnEnterFrame removes this handler itself once it reaches frame 45.
		Actor.AnimationController.GetClipByName ("LaserAttack").anim.OnEnterFrame += AlertOnEnterFrame;
		Audio.PlaySoundEffect ("sfx_boss_gunter_laserattack");
		laserFiring = false;
		base.Enter();
	}

	public override void Exit()
	{
		GGActor.GunterFiredLaser ();
		GGActor.AttackExecuted ();
		base.Exit();
	}
	
	private void AlertOnEnterFrame(int currentFrame)
	{	
		if (currentFrame <= 6)
		{
			if (GGActor.playerRef.position.x < Actor.transform.position.x)
			{
				Actor.SetFacingLeft();
			}
			else if (GGActor.playerRef.position.x > Actor.transform.position.x)
			{
				Actor.SetFacingRight();
			}
		}
		if (currentFrame == 45)
		{
			FireLaser ();
			Actor.AnimationController.GetClipByName ("LaserAttack").anim.OnEnterFrame -= AlertOnEnterFrame;
		}
	}
	
	private void FireLaser()
	{
		laserObj.InitializeLaser (properties);
	}
	
	public override void Update()
	{
		if (laserFiring)
		{
			CameraController.manager.ShakeCamera(0.375f, 0.01f);
			// Recoil: the boss is pushed at speed 7 opposite the direction it faces while the beam
			// is active.
			Actor.SetInputVelocityX(7 * -Actor.GetFacing(), 7);
		}
		
		base.Update ();
	}
	
	public void LaserActiveFiring()
	{
		laserFiring = true;
	}

	/// <summary>
	/// Stops the recoil, then removes the behavior only after the LaserAttack clip completes.
	/// </summary>
	public void FinishedFiring()
	{
		Actor.SetInputVelocityX (0, 0);
		laserFiring = false;
		Actor.AnimationController.GetClipByName ("LaserAttack").anim.OnComplete += FinishAttackAnimation;
	}

	void FinishAttackAnimation(AfterEffectAnimation obj)
	{
		Actor.AnimationController.GetClipByName ("LaserAttack").anim.OnComplete -= FinishAttackAnimation;
		AIActor.BehaviorCollection.Remove (this);
	}
}
