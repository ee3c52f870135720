/*
 * Pooled hive projectile that flies in a set direction and dies on touching another hive
 * projectile. InitializeProjectile must run each time it leaves the pool. It copies damage, stun,
 * knockback, speed and range from the attack properties, sets rotation and velocity, and starts a
 * short grace period. Update checks for projectile overlaps only once initialized and after that
 * grace period. Dying deactivates the object rather than destroying it, so the pool can hand it
 * out again.
 */
using UnityEngine;
using System.Collections;

public class HiveProjectile : EnemyProjectile
{
    private bool collisionWithProjectile;
    /// <summary>
    /// Seconds between a projectile-on-projectile hit and deactivation.
    /// </summary>
    private float deathDelayAfterProjectileCollision = .04f;
    private float delayTimer;
    private bool delayed;
    private bool initialized;
    /// <summary>
    /// Seconds after launch during which overlaps with other projectiles are not checked.
    /// </summary>
    private float delayBeforeCollisionCheck = 0.25f;
    /// <summary>
    /// Two-slot buffer reused by every check so the overlap query allocates nothing. It is emptied
    /// after each check because unfilled slots would otherwise keep colliders from earlier frames.
    /// </summary>
    private Collider2D[] obstacleHit = new Collider2D[2];


    protected override void Start()
	{
		base.Start();

		allowPlayerCollisions = true;
		allowTerrainCollisions = true;
		allowAttackableCollisions = true;
	}

    protected override void Update()
    {
        if (!delayed && initialized)
        {
            CheckObstacleCollision();
        }
        else if (delayed && EnhancedTime.TimeAtBeginningOfFrame > delayTimer)
        {
            delayed = false;
        }
        base.Update();
    }

    public void InitializeProjectile(HiveProjectileAttackProperties newProperties, Vector2 direction)
    {
        initialized = true;
        delayed = true;
        // For example, launched at 10.0 seconds, overlap checks resume once a frame begins after
        // 10.25.
        delayTimer = EnhancedTime.TimeAtBeginningOfFrame + delayBeforeCollisionCheck;
        damage = newProperties.damage;
        stunDuration = newProperties.stunDuration;
        knockbackVelocity = newProperties.knockbackVelocity;
        moveSpeed = newProperties.projectileSpeed;
        maxRange = newProperties.projectileRange;
        moveDirection = direction;
        collisionWithProjectile = false;
        transform.SetRotZ(FindAngleBetweenVectors(direction, Vector2.zero));
        rigidbody2D.velocity = moveSpeed * direction;
        distanceTravelled = 0f;
        previousPosition = transform.position;
    }

    private void CheckObstacleCollision()
    {
        Vector2 topLeft = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
        Vector2 bottomRight = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);

        // At most two Proximity-layer colliders are kept. The projectile's own collider can be
        // among them, which is why it is skipped below.
        Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, obstacleHit, LayerMask.GetMask("Proximity"));

        foreach (Collider2D coll in obstacleHit)
        {
            if (coll != null && coll.gameObject.GetComponent<HiveProjectile>() != null && coll != collider2D)
            {
                collisionWithProjectile = true;
                Die();
                break;
            }
        }

        for (int i = 0; i < obstacleHit.Length; i++)
        {
            obstacleHit[i] = null;
        }
    }

    public override void Die()
    {
        // A projectile-on-projectile hit plays a splat and deactivates after a short delay. Any
        // other death explodes and deactivates at once.
        if (collisionWithProjectile)
        {
            Audio.PlaySoundEffect("sfx_npc_eyeballhive_eyesplat");
            StartCoroutine(DelayDeath(deathDelayAfterProjectileCollision));
        }
        else if(!collisionWithProjectile)
        {
            psm.Play("MiniDeathExplosion", transform.position, Quaternion.Euler(Vector3.zero));
            gameObject.SetActive(false);
        }
    }

    private IEnumerator DelayDeath(float delay)
    {
        yield return new WaitForSeconds(delay);
        initialized = false;
        psm.Play("MiniDeathExplosion", transform.position, Quaternion.Euler(Vector3.zero));
        gameObject.SetActive(false);
    }
}
