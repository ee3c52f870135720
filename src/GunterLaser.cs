/*
 * Draws the boss's laser beam and applies its damage, as a separate object that follows one of two
 * fire points each frame. InitializeLaser caches the damage values, places the beam and starts
 * firing. The beam grows from 74 to laserMaxWidth wide over 0.1 seconds, damages colliders in a
 * box ahead of it until laserDuration passes, then shrinks back and deactivates itself. It reports
 * to GiantGunterLaserAttack through LaserActiveFiring when firing starts and FinishedFiring when
 * it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunterLaser : MonoBehaviour {
    public GiantGunterAIActor GGActor;
    private GiantGunterLaserProperties properties;
    public tk2dSlicedSprite laserSprite;
    private float laserTimer;
    private bool isActive = false;
    private bool playerHit = false;
    private float initialDelay;
    private bool laserFullyActive = false;
    private bool slidingLaser = false;

    public Transform laserFirePosSliding;
    public Transform laserFirePosStanding;

    /// <summary>
    /// A single damage payload reused for every hit; its values are refreshed on each
    /// InitializeLaser.
    /// </summary>
    private DamageEventArgs damageEventArgs = new DamageEventArgs();

	private void Start()
	{
        // Unparented so the beam does not inherit the boss's transform; Update copies the fire
        // point's position instead.
        transform.parent = null;
        laserSprite.dimensions = new Vector2(74, 100);
	}

	public void InitializeLaser(GiantGunterLaserProperties newProperties, bool sliding = false)
    {
        playerHit = false;
        gameObject.SetActive(true);
        properties = newProperties;
        slidingLaser = sliding;
        damageEventArgs.DamageAmount = newProperties.damage;
        damageEventArgs.AttackDirection = GGActor.GetFacing();
        damageEventArgs.StunDuration = newProperties.stunDuration;
        damageEventArgs.HorizontalVelocity = newProperties.knockbackVelocity.x;
        damageEventArgs.VerticalVelocity = newProperties.knockbackVelocity.y;
        damageEventArgs.Object = gameObject;
        // Resets the sprite offset and anchor that RetractLaser changes.
        laserSprite.transform.localPosition = Vector3.zero;
        laserSprite.anchor = tk2dBaseSprite.Anchor.MiddleRight;

        if (slidingLaser)
        {
            transform.position = laserFirePosSliding.position;
        }
        else if (!slidingLaser)
        {
            transform.position = laserFirePosStanding.position;
        }

        InitReleaseLaser();
    }

    private IEnumerator LaserDelay()
    {
        float currentLerp = 0.0f;
        float lerpTime = 0.1f;
        float t = 0.0f;
        while (t < 1.0f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            currentLerp = currentLerp >= lerpTime ? lerpTime : currentLerp;
            t = currentLerp / lerpTime;
            yield return null;
        }

        yield return new WaitForSeconds(properties.delayBeforeLaserBeginsDealingDamage - lerpTime);
        InitReleaseLaser();
    }

    private void InitReleaseLaser()
    {
        isActive = true;
        // Firing ends once the frame start time passes this value: started at 12.0 with
        // laserDuration 1.5, Update begins retracting on the first frame after 13.5.
        laserTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.laserDuration;
        (GGActor.ValidBehaviors[AIBehavior.GiantGunterLaser] as GiantGunterLaserAttack).LaserActiveFiring();
        StartCoroutine(ReleaseLaser());
    }

    private IEnumerator ReleaseLaser()
    {
        float currentLerp = 0.0f;
        float lerpTime = 0.1f;
        float t = 0.0f;
        // A negative facing mirrors the whole beam on x.
        transform.SetScaleX(GGActor.GetFacing());
        while (t < 1.0f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            // Clamping lets t reach exactly 1, so the last frame sets the full width; at 60 frames
            // per second this takes about six frames.
            currentLerp = currentLerp >= lerpTime ? lerpTime : currentLerp;
            t = currentLerp / lerpTime;
            float targetYScale = 10000000f;
            if (slidingLaser)
            {
                targetYScale = properties.laserMaxHeight * GGActor.GetFacing() / 2f;
            }
            else
            {
                targetYScale = properties.laserMaxHeight * GGActor.GetFacing();
            }
            laserSprite.dimensions = new Vector2(Mathf.Lerp(74f, properties.laserMaxWidth, t), 100f);
            yield return null;
        }
        laserFullyActive = true;
    }

    private IEnumerator RetractLaser()
    {
        float currentLerp = 0.0f;
        float lerpTime = 0.1f;
        float t = 0.0f;
        // Anchor and offset change together so the sprite is pinned at a different edge while its
        // width shrinks; InitializeLaser undoes both.
        laserSprite.anchor = tk2dBaseSprite.Anchor.MiddleLeft;
        laserSprite.transform.localPosition = new Vector3(properties.laserMaxWidth * 3.3333f / 100f * GGActor.GetFacing(), 0, 0);
        while (t < 1.0f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            currentLerp = currentLerp >= lerpTime ? lerpTime : currentLerp;
            t = currentLerp / lerpTime;
            laserSprite.dimensions = new Vector2(Mathf.Lerp(properties.laserMaxWidth, 74f, t), 100f);
            yield return null;
        }
        StopLaser();
    }

    private void StopLaser()
    {
        (GGActor.ValidBehaviors[AIBehavior.GiantGunterLaser] as GiantGunterLaserAttack).FinishedFiring();
        laserFullyActive = false;
        // Deactivating the object also stops its Update and any running coroutines until the next
        // InitializeLaser.
        gameObject.SetActive(false);
    }

    void Update()
    {
        // The boss's death retracts the beam whatever the timer says.
        if (GGActor.health.CurrentHitPoints <= 0f)
        {
            isActive = false;
            StartCoroutine(RetractLaser());
        }
        if (isActive && EnhancedTime.TimeAtBeginningOfFrame > laserTimer)
        {
            isActive = false;
            StartCoroutine(RetractLaser());
        }

        if (isActive)
        {
            CheckPlayerCollision();
            // Keeps the standing fire point's local x on the side opposite the facing: a local x
            // of 1.5 becomes -1.5 when facing right and 1.5 when facing left.
            laserFirePosStanding.SetLocalX((float)(Mathf.Abs(laserFirePosStanding.localPosition.x) * -GGActor.GetFacing()));
        }

        if (slidingLaser)
        {
            transform.position = laserFirePosSliding.position;
        }
        else if (!slidingLaser)
        {
            transform.position = laserFirePosStanding.position;
        }
    }

    public void CheckPlayerCollision()
    {
        // The hit box starts 1 above the fire point and runs 60 units along the facing and
        // laserMaxHeight / 2 below it.
        Vector2 topLeft = new Vector2(transform.position.x, transform.position.y + 1f);
        Vector2 bottomRight = new Vector2(transform.position.x + (60 * GGActor.GetFacing()), transform.position.y - properties.laserMaxHeight / 2f);
        Debug.DrawLine(topLeft, bottomRight, Color.green);
        foreach (Collider2D collider2D in Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Player", "Enemy")))
        {
            if (collider2D != GGActor.Collider2D)
            {
                // Once a Player-layer collider is hit, every collider is skipped for the rest of
                // this firing, so the player takes one hit per laser; enemies hit before that can
                // be hit on each frame.
                if (playerHit) { continue; }
                if (collider2D.gameObject.layer == LayerMask.NameToLayer("Player")) { playerHit = true; }
                damageEventArgs.AttackDirection = GGActor.GetFacing();
                ReactToDamage reactToDamage = collider2D.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                if (reactToDamage == null)
                {
                    throw new MissingComponentException("The " + collider2D.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
                }
                reactToDamage.React(damageEventArgs);
            }
        }
    }
}
