/*
 * Throws an eraser projectile at the player. StartAttack faces the player, stores the direction
 * and its angle, and picks from that angle the animation frame to release on; the frame callback
 * spawns the projectile a set distance along that direction and hands it the properties. When the
 * animation ends the wizard laughs, and Update then resumes the path and removes the behavior. An
 * active Hurt behavior detaches the callbacks and removes it early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoodleWizardGlyphErase : AIActorBehavior
{
	private DoodleWizardAIActor DWActor;

	private DoodleWizardGlyphEraseProperties properties;

	private int frameToFireOn;

	private Vector2 fireDirection;

	private float fireAngle;

	private bool finishingAttack;

	private float finishDelayTimer;

	private float finishDelay = 2f;

	private float spawnDistance = 3f;

	public DoodleWizardGlyphErase(Actor actor, DoodleWizardGlyphEraseProperties newProperties)
	{
		base.Priority = 1;
		base.AIBehaviorType = AIBehavior.DoodleWizardErase;
		this.AIActor = (actor as AIActor);
		this.Actor = actor;
		this.properties = newProperties;
        this.properties = new DoodleWizardGlyphEraseProperties();
        // These are the values FireEraser uses: the prefab to spawn and a spawn offset of 5 units
        // toward the player, with moveSpeed reaching the projectile through InitEraser.
        this.properties.eraserProjectile = Resources.Load("Prefabs/Characters/NPC/EraserProjectile") as GameObject;
        this.properties.moveSpeed = 15f;
        this.properties.distanceToSpawnFromWizard = 5f;

		this.DWActor = (actor as DoodleWizardAIActor);
	}

	public override void Enter()
	{
		this.finishingAttack = false;
		this.DWActor.StopMainPathMovement(true);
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
		// Ends the attack once finishingAttack is set and the frame time has passed
		// finishDelayTimer.
		if (this.finishingAttack && EnhancedTime.TimeAtBeginningOfFrame > this.finishDelayTimer)
		{
			this.finishingAttack = false;
			this.DWActor.ResumePath();
			this.DWActor.BehaviorCollection.Remove(this);
		}
		// Detaching both handlers keeps a cancelled attack from firing or finishing later.
		if (this.DWActor.BehaviorCollection.Contains(this.DWActor.ValidBehaviors[AIBehavior.Hurt]))
		{
            this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnEnterFrame -= EraserOnEnterFrame;
            this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnComplete -= EraserOnComplete;
			this.DWActor.BehaviorCollection.Remove(this);
		}
		base.Update();
	}

	public void StartAttack()
	{
		this.finishingAttack = false;
		// Direction must be chosen first, since ChooseFireFrame reads the fireAngle it stores.
		this.fireDirection = ChooseFireDirection();
		this.frameToFireOn = ChooseFireFrame();
        Audio.PlaySoundEffect("sfx_boss_doodlewizard_eraserthrow");
		this.DWActor.AnimationController.Play("GlyphEraser", false, true, false);
		this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnEnterFrame += EraserOnEnterFrame;
        this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnComplete += EraserOnComplete;
	}

    private void EraserOnComplete (AfterEffectAnimation obj) {
        this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnComplete -= EraserOnComplete;
        this.DWActor.AnimationController.Play("Laugh", false, true, false);
        
        this.finishingAttack = true;
    }

    private void EraserOnEnterFrame (int currentFrame) {
        // Fires once and detaches, so any later pass over that frame spawns nothing.
        if (currentFrame == this.frameToFireOn) {
            this.DWActor.AnimationController.GetClipByName("GlyphEraser").anim.OnEnterFrame -= EraserOnEnterFrame;
            this.FireEraser(); 
            
        }
    }

	private void FireEraser()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.properties.eraserProjectile) as GameObject;
		// Adding as Vector2 drops z, so the projectile spawns at z 0: wizard at (0,0) with the
		// player straight right gives (5,0).
		gameObject.transform.position = (Vector2)this.DWActor.transform.position + this.fireDirection*this.properties.distanceToSpawnFromWizard;
		EraserProjectile component = gameObject.GetComponent<EraserProjectile>();
		component.InitEraser(this.properties, this.fireDirection, this.DWActor);
	}

	private Vector2 ChooseFireDirection()
	{
		Vector2 vector = Vector2.zero;
		if (this.DWActor.playerRef.position.x < this.DWActor.transform.position.x)
		{
            this.DWActor.SetFacingLeft();
		}
		else if (this.DWActor.playerRef.position.x > this.DWActor.transform.position.x)
		{
            this.DWActor.SetFacingRight();
		}
		vector = (Vector2)(this.DWActor.playerRef.position - this.DWActor.transform.position);
		this.fireAngle = FindAngleBetweenVectors(vector.normalized, default(Vector2));

		Vector2 fireDirection = vector.normalized;
		return fireDirection;
	}

	private int ChooseFireFrame()
	{
		// The angle runs from 0 to under 360, counterclockwise from the right: 135 (up-left) gives
		// 29, 270 (straight down) gives 31, and both 10 and 320 give 32.
		if (this.fireAngle > 90f && this.fireAngle <= 180f)
		{
			return 29;
		}
		if (this.fireAngle > 180f && this.fireAngle <= 226f)
		{
			return 30;
		}
		if (this.fireAngle > 226f && this.fireAngle <= 314f)
		{
			return 31;
		}
		if (this.fireAngle > 314f && this.fireAngle <= 360)
		{
			return 32;
		}
		if (this.fireAngle >= 0f && this.fireAngle <= 45f)
		{
			return 32;
		}
		if (this.fireAngle > 45f && this.fireAngle <= 90f)
		{
			return 33;
		}
        Debug.LogError("Something's wrong with ChooseFireFrame().");
		return 0;
	}

	/// <summary>
	/// Uses Atan2 to return the angle between two vectors
	/// </summary>
	/// <returns>A value between 0 and 360</returns>
	/// <param name="deltaXY">The Vector2 to get the angle from.</param>
	/// <param name="deltaXY2">An optional Vector2 for the second angle, if not provided Vector2.right will be used.</param>
	public float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = default(Vector2))
	{
		if (deltaXY2 == default(Vector2))
		{
			deltaXY2 = Vector2.right;
		}
		float fullTurn = 2f * Mathf.PI;
		float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);
		// A negative difference gets a full turn added before converting to degrees, so a target
		// straight below gives 270, not -90.
		if (angle < 0f)
		{
			angle += fullTurn;
		}
		angle *= Mathf.Rad2Deg;
		return angle;
	}
}
