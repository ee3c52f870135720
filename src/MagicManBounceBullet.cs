/*
 * Moves a boss projectile that slows down over time, reflects off terrain along each axis, and
 * dies after a fixed lifetime. InitializeBullet copies values from
 * MagicManBounceProjectileAttackProperties, sets the starting direction from an angle and arms the
 * death timer. Update then lowers speed toward its floor, runs BounceCheck, and kills the bullet
 * once the timer passes, before handing on to the base Update.
 */
using UnityEngine;

public class MagicManBounceBullet : MagicManBullet
{
    private float    delayBeforeDeath;
    private float    deathTimer;
    private int      currentBounces;
    private float    minimumSpeed, negAcceleration;

    private bool     alreadyVerticallyBounced, alreadyHorizontallyBounced;
    private float    rayOffset = .2f;

    protected override void OnEnable()
    {
        // The bounce latches are cleared on every enable, so the bullet starts each enable with no
        // axis marked as already bounced.
        currentBounces = 0;
        alreadyVerticallyBounced = false;
        alreadyHorizontallyBounced = false;

        base.OnEnable();
    }


    protected override void Update()
    {
        // Speed falls by negAcceleration per unit of scaled time and never drops below
        // minimumSpeed. For example, speed 10 with a rate of 4 and a delta of 0.5 gives 8.
        speed -= negAcceleration * EnhancedTime.DeltaTimeScaled;
        speed = Mathf.Clamp(speed, minimumSpeed, Mathf.Infinity);

        BounceCheck();

        //Die after the bullet has been alive and travelling for a time
        if (isAlive && EnhancedTime.TimeAtBeginningOfFrame > deathTimer)
        {
            // deathTimer is an absolute time set in InitializeBullet, so the bullet's lifetime is
            // counted from initialization, not from enabling.
            Die();
        }

        base.Update();
    }

    /// <summary>
    /// Empty override, so the base class's LateUpdate logic does not run for this bullet.
    /// </summary>
    protected override void LateUpdate()
    {
    }

    public void InitializeBullet(MagicManBounceProjectileAttackProperties newProperties, float angle)
    {
        damage = newProperties.damage;
        speed = newProperties.startingProjectileSpeed;
        stunDuration = newProperties.stunDuration;
        knockbackVelocity = newProperties.knockbackVelocity;

        // The angle is in degrees and is converted to a unit direction; for example, 90 gives (0,
        // 1).
        this.direction = new Vector2(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));

        delayBeforeDeath = newProperties.amountOfTimeBeforeDeath;

        deathTimer = EnhancedTime.TimeAtBeginningOfFrame + delayBeforeDeath;

        negAcceleration = newProperties.negativeAccelerationPerFrame;
        minimumSpeed    = newProperties.minimumSpeed;        

        transform.SetRotZ(angle);
        this.rigidbody2D.velocity = direction * speed;

        distanceTravelled = 0f;
        previousPosition = transform.position;

        isAlive = true;
    }

    /// <summary>
    /// Casts one ray downward through the bullet and one from left to right across it, both on the
    /// Terrain layer. The horizontal ray starts extents.x + rayOffset left of centre and is size.x
    /// + 2·rayOffset long, so it ends the same distance to the right; with extents 0.5 it spans
    /// x−0.7 to x+0.7.
    /// </summary>
    public void BounceCheck()
    {
        Vector2 raycastStartingPointV = new Vector2(transform.position.x, transform.position.y + collider2D.bounds.extents.y + rayOffset);
        Vector2 raycastStartingPointH = new Vector2(transform.position.x - collider2D.bounds.extents.x - rayOffset, transform.position.y);
        RaycastHit2D hitV = Physics2D.Raycast(raycastStartingPointV, -Vector2.up, collider2D.bounds.size.y + (rayOffset * 2), LayerMask.GetMask("Terrain"));
        RaycastHit2D hitH = Physics2D.Raycast(raycastStartingPointH, Vector2.right, collider2D.bounds.size.x + (rayOffset * 2), LayerMask.GetMask("Terrain"));

        // The latch flips the direction only on the first frame a ray touches terrain and re-arms
        // once that ray is clear. This stops the bullet from flipping back and forth every frame
        // while it stays against a surface.
        if (hitV.collider != null && !alreadyVerticallyBounced)
        {
            Debug.DrawRay(raycastStartingPointV, -Vector2.up * (collider2D.bounds.size.x + (rayOffset * 2)), Color.magenta);
            direction.y *= -1;
            transform.SetRotZ(FindAngleBetweenVectors(direction));
            alreadyVerticallyBounced = true;
        }
        else if (hitV.collider == null)
        {
            Debug.DrawRay(raycastStartingPointV, -Vector2.up * (collider2D.bounds.size.x + (rayOffset * 2)), Color.black);
            alreadyVerticallyBounced = false;
        }

        if (hitH.collider != null && !alreadyHorizontallyBounced)
        {
            Debug.DrawRay(raycastStartingPointH, Vector2.right * (collider2D.bounds.size.x + (rayOffset * 2)), Color.magenta);
            direction.x *= -1;
            transform.SetRotZ(FindAngleBetweenVectors(direction));
            alreadyHorizontallyBounced = true;
        }
        else if (hitH.collider == null)
        {
            Debug.DrawRay(raycastStartingPointH, Vector2.right * (collider2D.bounds.size.x + (rayOffset * 2)), Color.black);
            alreadyHorizontallyBounced = false;
        }
    }

    /// <summary>
    /// Returns the counter-clockwise angle in degrees, from 0 to 360, from the second vector to the
    /// first. A zero second vector, which is the default, is treated as Vector2.right. For example,
    /// direction (0, −1) gives −90°, which wraps to 270.
    /// </summary>
    private float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = new Vector2())
    {
        if (deltaXY2 == new Vector2())
        {
            deltaXY2 = Vector2.right;
        }

        float PI = Mathf.PI;
        float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);
        if (angle < 0.0)
            angle += 2 * PI;
        angle = angle * (360 / (2 * PI));

        return angle;
    }

}
