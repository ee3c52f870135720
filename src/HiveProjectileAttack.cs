/*
 * Runs the hive's repeating attack cycle and keeps its own pool of projectiles. Each cycle plays
 * the Attack clip, and projectiles are fired when the clip enters the configured frame. When the
 * clip completes, the rotating object turns 90 degrees over attackDelay seconds; then the stage
 * advances and the next cycle starts. Both animation handlers unsubscribe themselves after firing,
 * so StartAttack must subscribe them again each cycle. stage toggles between 0 and 1, and the
 * alternating pattern uses it to switch between horizontal and vertical shots.
 */
using UnityEngine;
using System.Collections.Generic;

public class HiveProjectileAttack : AIActorBehavior
{
    private HiveProjectileAttackProperties properties;
    private bool readyToAttack;
    private float attackTimer;

    /// <summary>
    /// Every projectile this attack has created; none are removed, and any inactive one counts as
    /// free.
    /// </summary>
    private List<GameObject> bulletList = new List<GameObject>();

    /// <summary>
    /// Distance from the hive's position at which each projectile spawns.
    /// </summary>
    private float positionOffset = 1.5f;

    /// <summary>
    /// finalAttackDelay, attackTimer and startingRotation's x and y are not read by the shown
    /// methods.
    /// </summary>
    private float finalAttackDelay;

    private int stage;
    private bool rotatingToNextStage = false;

    /// <summary>
    /// currentLerp is elapsed seconds of the turn, lerpTime its total length, and lerpt their
    /// ratio, kept within 0 to 1 by capping currentLerp.
    /// </summary>
    private float currentLerp;
    private float lerpTime;
    private float lerpt;
    /// <summary>
    /// Z rotation captured at each cycle's start; the next turn ends 90 degrees below it.
    /// </summary>
    private Vector3 startingRotation = Vector3.zero;

    public HiveProjectileAttack(AIActor actor, HiveProjectileAttackProperties newProperties)
    {
        Priority = 2;
        AIBehaviorType = AIBehavior.Projectile;
        Actor = actor;
		AIActor = actor;

        properties = newProperties;
    }

    public override void Enter()
    {
        // Set before StartAttack so Update does not begin a second cycle.
        readyToAttack = true;
        StartAttack();

        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
    }

	void OnDisable()
	{
        readyToAttack = false;
	}

    #region Attack Controllers

    public void StartAttack()
    {
        currentLerp = 0;
        lerpTime = properties.attackDelay;
        lerpt = 0;
		// Captured fresh each cycle, so successive turns accumulate: 0, -90, -180 and so on.
		startingRotation = properties.objToRotate.eulerAngles;
		AIActor.AnimationController.Play("Attack", false, true, false);
		// Each handler is added once per cycle and removes itself when it fires, so there is one
		// subscription per cycle as long as the clip reaches the firing frame and completes.
		AIActor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame += AttackAnimationOnEnterFrame;
		AIActor.AnimationController.GetClipByName("Attack").anim.OnComplete += AttackAnimationOnComplete;
    }

	private void AttackAnimationOnComplete(AfterEffectAnimation obj)
	{
		AIActor.AnimationController.GetClipByName("Attack").anim.OnComplete -= AttackAnimationOnComplete;
		rotatingToNextStage = true;
	}

	private void AttackAnimationOnEnterFrame(int currentFrame)
	{
		// Only the configured frame number fires, and the handler unsubscribes first, so one
		// volley leaves per cycle.
		if (currentFrame == properties.frameToFireProjectiles)
		{
			AIActor.AnimationController.GetClipByName("Attack").anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
			FireProjectiles();
		}
	}

    /// <summary>
    /// Adds bullet object and turns it on
    /// </summary>
    private void FireProjectiles()
    {
        Audio.PlaySoundEffect("sfx_npc_eyeballhive_fire");

        switch (properties.hiveShotPattern)
        {
            case HiveShotPattern.FourDirectionalOneAtATime:
                FireFourDirectionalSingle();
                break;
            case HiveShotPattern.FourDirectionalSimultaneous:
                FireFourDirectionSimul();
                break;
            case HiveShotPattern.VerticalHorizontalAlternate:
                FireVerticalHorizontalAlternate();
                break;
        }
    }

    private void FireFourDirectionalSingle()
    {
        GameObject rightBullet = GetProjectile();
        rightBullet.transform.SetPosition(Actor.transform.position.x, Actor.transform.position.y + positionOffset, Actor.transform.position.z);
        rightBullet.SetActive(true);
        HiveProjectile rightProjectile = rightBullet.GetComponent<HiveProjectile>();
        rightProjectile.InitializeProjectile(properties, new Vector2(1, 0));

        GameObject topBullet = GetProjectile();
        topBullet.transform.SetPosition(Actor.transform.position.x + positionOffset, Actor.transform.position.y, Actor.transform.position.z);
        topBullet.SetActive(true);
        HiveProjectile topProjectile = topBullet.GetComponent<HiveProjectile>();
        topProjectile.InitializeProjectile(properties, new Vector2(0, -1));

        GameObject leftBullet = GetProjectile();
        leftBullet.transform.SetPosition(Actor.transform.position.x, Actor.transform.position.y - positionOffset, Actor.transform.position.z);
        leftBullet.SetActive(true);
        HiveProjectile leftProjectile = leftBullet.GetComponent<HiveProjectile>();
        leftProjectile.InitializeProjectile(properties, new Vector2(-1, 0));

        GameObject bottomBullet = GetProjectile();
        bottomBullet.transform.SetPosition(Actor.transform.position.x - positionOffset, Actor.transform.position.y, Actor.transform.position.z);
        bottomBullet.SetActive(true);
        HiveProjectile bottomProjectile = bottomBullet.GetComponent<HiveProjectile>();
        bottomProjectile.InitializeProjectile(properties, new Vector2(0, 1));   
    }

    private void FireFourDirectionSimul()
    {

    }

    private void FireVerticalHorizontalAlternate()
    {
        // Stage 0 fires right and left, stage 1 up and down; each projectile spawns offset along
        // its own direction of travel.
        switch(stage)
        {
            case 0:
                GameObject rightBullet = GetProjectile();
                rightBullet.transform.SetPosition(Actor.transform.position.x + positionOffset, Actor.transform.position.y, Actor.transform.position.z);
                rightBullet.SetActive(true);
                HiveProjectile rightProjectile = rightBullet.GetComponent<HiveProjectile>();
                rightProjectile.InitializeProjectile(properties, new Vector2(1, 0));

                GameObject leftBullet = GetProjectile();
                leftBullet.transform.SetPosition(Actor.transform.position.x - positionOffset, Actor.transform.position.y, Actor.transform.position.z);
                leftBullet.SetActive(true);
                HiveProjectile leftProjectile = leftBullet.GetComponent<HiveProjectile>();
                leftProjectile.InitializeProjectile(properties, new Vector2(-1, 0));
                break;

            case 1:
                GameObject topBullet = GetProjectile();
                topBullet.transform.SetPosition(Actor.transform.position.x, Actor.transform.position.y + positionOffset, Actor.transform.position.z);
                topBullet.SetActive(true);
                HiveProjectile topProjectile = topBullet.GetComponent<HiveProjectile>();
                topProjectile.InitializeProjectile(properties, new Vector2(0, 1));

                GameObject bottomBullet = GetProjectile();
                bottomBullet.transform.SetPosition(Actor.transform.position.x, Actor.transform.position.y - positionOffset, Actor.transform.position.z);
                bottomBullet.SetActive(true);
                HiveProjectile bottomProjectile = bottomBullet.GetComponent<HiveProjectile>();
                bottomProjectile.InitializeProjectile(properties, new Vector2(0, -1));
                break;
        }
    }

    private void RotateToNextStage()
    {
        // With attackDelay 0.5 and a scaled delta of 0.1, lerpt goes 0.2, 0.4 and reaches 1 on the
        // fifth frame. Because currentLerp is capped, the final angle is exactly 90 degrees below
        // the start.
        currentLerp += EnhancedTime.DeltaTimeScaled;
        if (currentLerp > lerpTime)
        {
            currentLerp = lerpTime;
        }

        lerpt = currentLerp / lerpTime;

        // Only z changes; Mathfx.Berp interpolates from the start angle to 90 degrees less by
        // lerpt.
        properties.objToRotate.eulerAngles = new Vector3(properties.objToRotate.eulerAngles.x, properties.objToRotate.eulerAngles.y, Mathfx.Berp(startingRotation.z, startingRotation.z - 90f, lerpt));

        if (lerpt >= 1)
        {
            stage++;
            // stage wraps from 1 back to 0, toggling the alternating pattern every cycle.
            if (stage > 1)
            {
                stage = 0;
            }

            rotatingToNextStage = false;
            // The next cycle begins as soon as the turn ends. Volleys are therefore spaced by the
            // Attack clip's length plus attackDelay.
            StartAttack();
        }
    }

    #endregion

    #region Update

    public override void Update()
    {
        // Whenever readyToAttack has been cleared, the next Update restarts the cycle from
        // StartAttack.
        if (!readyToAttack)
        {
            readyToAttack = true; 
            StartAttack();      
        }

        if (rotatingToNextStage)
        {
            RotateToNextStage();
        }

        base.Update();
    }

    #endregion

    #region Projectile Manipulation

    private GameObject GetProjectile()
    {
        // Returns the first inactive pooled projectile and creates one only when all are active.
        // The caller positions, activates and initializes it.
        for (int i = 0; i < bulletList.Count; i++)
        {
            if (!bulletList[i].activeInHierarchy)
            {
                return bulletList[i];
            }
        }

        return CreateNewProjectile();
    }

    /// <summary>
    /// Adds a new bullet object to the bullet list
    /// </summary>
    private GameObject CreateNewProjectile()
    {
        GameObject newProjectile = UnityEngine.Object.Instantiate(properties.bulletObject) as GameObject;
        // New projectiles start inactive so they follow the pool's rule that inactive means free.
        newProjectile.SetActive(false);
        bulletList.Add(newProjectile);
        return newProjectile;
    }

    #endregion
}
