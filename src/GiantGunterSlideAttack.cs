/*
 * Runs the boss's slide attack as a priority-2 behavior. Enter swaps in a low sliding box
 * collider, stops the walk, faces the player and starts the dive intro. Movement begins only when
 * the intro reaches frame 6; at that point player collision and the child ContactDamage are
 * switched off, and the overlap check in Update deals damage instead. LateUpdate probes ahead for
 * terrain, and each wall hit spends a bounce, may drop an icicle and reverses direction. When the
 * bounces run out the outro plays and removes the behavior, and Exit restores the collider, player
 * collision and walking.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiantGunterSlideAttack : AIActorBehavior {
    private GiantGunterSlideProperties properties;
    private GiantGunterAIActor GGActor;

    /// <summary>
    /// Slide direction: 1 is right and -1 is left; StartMove and FlipMoveDirection act only on
    /// these two values.
    /// </summary>
    private int direction;
    public bool inAlert = false;
    public bool moveDelayed = true;

    /// <summary>
    /// Counts down from numberOfBouncesBeforeStop, and the wall hit that takes it below zero ends
    /// the slide: a setting of 2 flips at the first two walls and plays the outro at the third.
    /// </summary>
    private int bouncesLeft;
    private bool finishedBouncing = false;
    /// <summary>
    /// Time of the last wall-hit sound; it keeps that sound at least 0.33 seconds apart while the
    /// boss stays pressed against a wall.
    /// </summary>
    private float lastPlaySoundTime = 0f;

    private BoxCollider2D boxCollider;
    private Vector2 originalSize;
    private Vector2 originalCenter;

    /// <summary>
    /// Collider shape used only while sliding; the standing shape is saved before it and restored
    /// after it.
    /// </summary>
    private Vector2 slidingColliderCenter = new Vector2(0.13f, -1.25f); 
    private Vector2 slidingColliderSize = new Vector2(5f, 2.68f);

    private Vector2 obstructedPointA = Vector2.zero;
    private Vector2 obstructedPointB = Vector2.zero;
    /// <summary>
    /// Distance in world units that the wall probes reach in front of the collider, also used for
    /// their height.
    /// </summary>
    private float offset = 0.1f;
    public GiantGunterSlideAttack(AIActor actor, GiantGunterSlideProperties newProperties)
    {
        this.Priority = 2;
        this.AIBehaviorType = AIBehavior.GiantGunterSlide;
        this.AIActor = actor;
        this.Actor = actor;
        GGActor = actor as GiantGunterAIActor;
        properties = newProperties;
    }

    public override void Enter()
    {
        SetSlidingBoxCollider();
        (AIActor.ValidBehaviors[AIBehavior.GiantGunterMove] as GiantGunterMove).StopMove();
        direction = Actor.GetFacing();
        // The player's side picks the direction, and a player at exactly the boss's x counts as
        // left.
        if (GGActor.playerRef.position.x > Actor.transform.position.x)
        {
            direction = 1;
            Actor.SetFacingRight();
        }
        else if(GGActor.playerRef.position.x <= Actor.transform.position.x)
        { 
            direction = -1;
            Actor.SetFacingLeft();
        }

		Actor.AnimationController.Play("DiveIntro", true, true, true);
        Actor.AnimationController.AddToQueue("DiveLoop", false, true);
        // Movement waits until this handler sees the intro reach frame 6.
        Actor.AnimationController.GetClipByName("DiveIntro").anim.OnEnterFrame += WaitForFrameOnDiveIntro;

        Audio.PlaySoundEffect("sfx_boss_gunter_slideintro");
        // During the slide, a newly loaded character also has its collision with the boss ignored.
        GameHUD.manager.NewCharacterLoaded += PlayerChange;

		// Holds still during the intro; the flags are reset here because the same instance is
		// reused for every slide.
		Actor.SetInputVelocityX(0f, 0f);
        bouncesLeft = properties.numberOfBouncesBeforeStop;
        finishedBouncing = false;
        inAlert = false;
        moveDelayed = true;
        base.Enter();
    }

    public override void Exit()
    {
        GameHUD.manager.NewCharacterLoaded -= PlayerChange;
        RestoreNormalBoxCollider();
        // Reports the attack as done, and pushing the walk behavior back resumes movement between
        // attacks.
        GGActor.AttackExecuted();
        StopIgnoreCollisionWithPlayer();
        AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.GiantGunterMove]);
        base.Exit();
    }

    private void FinishAlertAnimation(AfterEffectAnimation ae)
    {
        Actor.AnimationController.GetClipByName("Alert").anim.OnComplete -= FinishAlertAnimation;
        inAlert = false;
		Actor.AnimationController.Play("DiveIntro", true, true, true);
        Actor.AnimationController.AddToQueue("DiveLoop", false, true);
        Actor.AnimationController.GetClipByName("DiveIntro").anim.OnEnterFrame += WaitForFrameOnDiveIntro;
    }

    private void WaitForFrameOnDiveIntro(int obj)
    {
        if (obj == 6)
        {
            // Unsubscribing on the first match keeps later loops of the clip from restarting the
            // move.
            Actor.AnimationController.GetClipByName("DiveIntro").anim.OnEnterFrame -= WaitForFrameOnDiveIntro;
            StartMove();
            moveDelayed = false;
            IgnoreCollisionWithPlayer();
        }
    }

    public override void Update()
    {
        // After sliding has begun and until the outro, the loop clip is queued again whenever it
        // is neither playing nor queued.
        if(!inAlert && !moveDelayed && 
            !finishedBouncing && 
            !Actor.AnimationController.IsClipPlaying("DiveLoop") && 
            !Actor.AnimationController.QueueContains("DiveLoop"))
        {
            Actor.AnimationController.AddToQueue("DiveLoop", false, true);
        }
        // Runs every frame and keeps no record of earlier hits, so a target that stays in the area
        // gets React on each frame.
        CheckContactDamageWithPlayer();
        // finishedBouncing makes the outro start only once; FinishExitAnimation then removes this
        // behavior from the collection.
        if (bouncesLeft < 0 && !finishedBouncing)
        {
            finishedBouncing = true;
            CameraController.manager.ShakeCamera(1f, 0.25f);
            Actor.AnimationController.Play("DiveOutro", true, true, true);
            Actor.AnimationController.GetClipByName("DiveOutro").anim.OnComplete += FinishExitAnimation;
            Actor.AnimationController.GetClipByName("DiveOutro").anim.OnEnterFrame += WaitForLandFrameToShake;
            Audio.PlaySoundEffect("sfx_boss_gunter_wallhit-standup");
        }
        base.Update();
    }

    private void WaitForLandFrameToShake(int currentFrame)
    {
        // A second, weaker shake fires when the outro reaches frame 8.
        int landFrame = 8;
        if (currentFrame == landFrame)
        {
            CameraController.manager.ShakeCamera(1f, 0.2f);
            Actor.AnimationController.GetClipByName("DiveOutro").anim.OnEnterFrame -= WaitForLandFrameToShake;
        }
    }

    private void FinishExitAnimation(AfterEffectAnimation obj)
    {
        Actor.AnimationController.GetClipByName("DiveOutro").anim.OnComplete -= FinishExitAnimation;
        AIActor.BehaviorCollection.Remove(this);
    }

	public override void LateUpdate()
	{
        // Reads boxCollider, which Enter sets, so Enter must have run first.
        CheckObstacles();
		base.LateUpdate();
	}

    private void StartMove()
    {
        if (direction == 1)
        {
            Actor.SetFacingRight();
            Actor.SetInputVelocityX(properties.slideSpeed, properties.slideSpeed);
        }
        else if (direction == -1)
        {
            Actor.SetFacingLeft();
            Actor.SetInputVelocityX(-properties.slideSpeed, properties.slideSpeed);
        }
    }

    private void CheckObstacles()
    {
        // A hit on the top probe returns early, so a single frame spends at most one bounce.
        if (TopFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            if (Time.time - lastPlaySoundTime > 0.33f)
            {
                lastPlaySoundTime = Time.time;
                Audio.PlaySoundEffect("sfx_boss_gunter_wallhit");
            }
            SubtractFromBounces(1);
            // The hit that takes the count to -1 does not flip, so the boss stays against the wall
            // for the outro.
            if (bouncesLeft >= 0)
            {
                FlipMoveDirection();
            }
            return;
        }
        if (CenterFacingObstructed(LayerMask.GetMask("Terrain")))
        {
            if (Time.time - lastPlaySoundTime > 0.33f)
            {
                lastPlaySoundTime = Time.time;
                Audio.PlaySoundEffect("sfx_boss_gunter_wallhit");
            }
            SubtractFromBounces(1);
            if (bouncesLeft >= 0)
            {
                FlipMoveDirection();
            }
            return;
        }
    }

    public bool TopFacingObstructed(int layerMask)
    {
        // The probe box runs from the collider's top front corner 0.1 further ahead and 0.1 down:
        // with the box centred at x 0, extent 2.5 and facing right, it covers x 2.5 to 2.6.
        obstructedPointA.x = boxCollider.bounds.center.x + boxCollider.bounds.extents.x * GGActor.GetFacing();
        obstructedPointA.y = boxCollider.bounds.center.y + boxCollider.bounds.extents.y;
        obstructedPointB.x = obstructedPointA.x + offset * GGActor.GetFacing();
        obstructedPointB.y = obstructedPointA.y - offset;
        foreach (Collider2D collider2D in Physics2D.OverlapAreaAll(obstructedPointA, obstructedPointB, layerMask))
        {
            // The boss's own collider and trigger colliders never count as obstacles.
            if (collider2D != boxCollider)
            {
                if (!collider2D.isTrigger)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CenterFacingObstructed(int layerMask)
    {
        // Same probe placed at the collider's vertical centre, 0.2 tall.
        obstructedPointA.x = boxCollider.bounds.center.x + boxCollider.bounds.extents.x * GGActor.GetFacing();
        obstructedPointA.y = boxCollider.bounds.center.y + offset;
        obstructedPointB.x = obstructedPointA.x + offset * GGActor.GetFacing();
        obstructedPointB.y = boxCollider.bounds.center.y - offset;
        foreach (Collider2D collider2D in Physics2D.OverlapAreaAll(obstructedPointA, obstructedPointB, layerMask))
        {
            if (collider2D != boxCollider)
            {
                if (!collider2D.isTrigger)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void SubtractFromBounces(int num)
    {
        bouncesLeft -= num;
        Health health = GGActor.GetComponent<Health>();
        // Only the loop index equal to the new bouncesLeft can match, and that index also needs
        // the health fraction at or below 1 - 0.2 × (i + 1). With 3 bounces the thresholds are 40%
        // health at bouncesLeft 2, 60% at 1, 80% at 0 and 100% at -1, so the final hit always
        // drops an icicle; counts below -1 match no index and drop none.
        for (int i = properties.numberOfBouncesBeforeStop - 1; i >= -1; i--)
        {
            // A matching count shakes the camera, drops an icicle chosen around the player's x and
            // plays the appear sound.
            if (bouncesLeft == i && health.CurrentHitPoints / health.MaximumHitPoints <= 1 - 0.2 * (i + 1))
            {
                if (bouncesLeft == -1)
                {
                    CameraController.manager.ShakeCamera(1f, 0.1f);
                    GGActor.PickRandomIcicleDrop(GGActor.playerRef.position.x, false);
                    Audio.PlaySoundEffect("sfx_boss_gunter_icicle-appear");
                }
                else
                {
                    CameraController.manager.ShakeCamera(1f, 0.1f);
                    GGActor.PickRandomIcicleDrop(GGActor.playerRef.position.x, false);
                    Audio.PlaySoundEffect("sfx_boss_gunter_icicle-appear");
                }
            }
        }
    }

    private void FlipMoveDirection()
    {
        if (direction == 1)
        {
            direction = -1;
            StartMove();
        }
        else if (direction == -1)
        {
            direction = 1;
            StartMove();
        }
    }

    private void PlayerChange(GameObject obj)
    {
        IgnoreCollisionWithPlayer();
        if(Actor == null)
        {
            GameHUD.manager.NewCharacterLoaded -= PlayerChange;
        }
    }

    private void IgnoreCollisionWithPlayer()
    {
        // playerRef is filled from the hot-swap wheel's active character only when it is empty.
        if (GGActor.playerRef == null && BadServiceLocator.GetHotSwapWheel().activeCharacter != null)
        {
            GGActor.playerRef = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
        }

        if (GGActor.playerRef != null)
        {
            Physics2D.IgnoreCollision(Actor.Collider2D, GGActor.playerRef.collider2D, true);
        }
        if (Actor != null)
        {
            // The slide's own overlap check takes over damage while the child ContactDamage is
            // off.
            Actor.GetComponentInChildren<ContactDamage>().isActive = false;
        }
    }

    private void StopIgnoreCollisionWithPlayer()
    {
        if (GGActor.playerRef == null && BadServiceLocator.GetHotSwapWheel().activeCharacter != null)
        {
            GGActor.playerRef = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
        }

        if (GGActor.playerRef != null)
        {
            Physics2D.IgnoreCollision(Actor.Collider2D, GGActor.playerRef.collider2D, false);
        }
        if (Actor != null)
        {
            Actor.GetComponentInChildren<ContactDamage>().isActive = true;
        }
    }

    private void CheckContactDamageWithPlayer()
    {
        if (Actor == null)
        {
            return;
        }
        float num = 0.5f;
        // The damage area reaches 0.5 past each side and runs from 1.0 below the collider top down
        // to its bottom: bounds of x 0 to 5 and y 0 to 3 give x -0.5 to 5.5 and y 0 to 2.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x - num, Actor.Collider2D.bounds.max.y - num * 2);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x + num, Actor.Collider2D.bounds.min.y);
        Debug.DrawLine(topLeft, bottomRight, Color.magenta);
        foreach (Collider2D collider2D in Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask(new string[]
        {
            "Player",
            "Enemy"
        })))
        {
            if (collider2D != GGActor.Collider2D)
            {
                DamageEventArgs damageEventArgs = new DamageEventArgs();
                damageEventArgs.DamageAmount = properties.damage;
                damageEventArgs.VerticalVelocity = properties.knockbackVelocity.y;
                damageEventArgs.HorizontalVelocity = properties.knockbackVelocity.x;
                damageEventArgs.StunDuration = properties.stunDuration;
                damageEventArgs.Object = Actor.gameObject;
                // A target at exactly the boss's x is pushed left.
                int attackDirection = -1;
                if (collider2D.gameObject.transform.position.x < Actor.transform.position.x)
                {
                    attackDirection = -1;
                }
                else if (collider2D.gameObject.transform.position.x > Actor.transform.position.x)
                {
                    attackDirection = 1;
                }
                damageEventArgs.AttackDirection = attackDirection;
                ReactToDamage reactToDamage = collider2D.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                if (reactToDamage == null)
                {
                    // Every collider on these layers must carry a ReactToDamage; otherwise this
                    // throws, and later targets in the loop get no hit.
                    throw new MissingComponentException("The " + collider2D.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
                }
                reactToDamage.React(damageEventArgs);
            }
        }
    }

    private void SetSlidingBoxCollider()
    {
        boxCollider = AIActor.Collider2D as BoxCollider2D;
        // The standing shape is saved on each Enter so RestoreNormalBoxCollider can put it back on
        // Exit.
        originalCenter = boxCollider.center;
        originalSize = boxCollider.size;
        boxCollider.center = slidingColliderCenter;
        boxCollider.size = slidingColliderSize;
    }

    private void RestoreNormalBoxCollider()
    {
        boxCollider.center = originalCenter;
        boxCollider.size = originalSize;
    }
}
