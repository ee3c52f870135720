/*
 * Moves an enemy projectile, damages what it overlaps and removes it after a set range or on
 * impact. InitializeProjectile sets the velocity and hit values. Every 0.1 seconds, Update checks
 * overlap with the player, enemy, terrain and attackable layers, each enabled by its own flag.
 * LateUpdate adds up distance travelled and ends the projectile at maxRange. Die deactivates the
 * object rather than destroying it, so OnEnable resets the range count when it is reused.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
	public float damage;
	public float stunDuration;
	public Vector2 knockbackVelocity;                //Knockback velocity for the player
	public float moveSpeed;
	public Vector2 moveDirection;
	public float maxRange;
	protected Vector3 previousPosition;
	protected float distanceTravelled;
	public bool allowPlayerCollisions;
	public bool allowEnemyCollisions;
	public bool allowTerrainCollisions;
	public bool allowAttackableCollisions;
	public bool dieOnCollision = true;
	protected DamageEventArgs attackInfo;
	protected ParticleSystemManager psm;
	/// <summary>
	/// Time of the last overlap pass; it limits the checks to about ten per second.
	/// </summary>
	private float lastCheck;
	
	/// <summary>
	/// These result buffers are reused on every check to avoid allocation. The player buffer holds
	/// one hit and the others hold three. Each is nulled after use, because the non-allocating
	/// query does not clear entries it leaves unwritten.
	/// </summary>
	private Collider2D[] playerHit = new Collider2D[1];
	private Collider2D[] enemyHit = new Collider2D[3];
	private Collider2D[] terrainHit = new Collider2D[3];
	private Collider2D[] attackableHit = new Collider2D[3];

	protected virtual void Start()
	{
		attackInfo = new DamageEventArgs();
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
	}

	protected virtual void OnEnable()
	{
		// Resetting here keeps a reactivated projectile from inheriting the distance from its last
		// flight.
		previousPosition = transform.position;
		distanceTravelled = 0f;
	}
	
	protected virtual void Update()
	{
		// Checks run in a fixed order: player, enemy, terrain, then attackable. Facing is updated
		// every frame regardless.
		if(Time.time - lastCheck > .1f)
		{
			lastCheck = Time.time;
			if(allowPlayerCollisions)
			{
				CheckPlayerCollision();
			}
			if(allowEnemyCollisions)
			{
				CheckEnemyCollision();
			}
			if(allowTerrainCollisions)
			{
				CheckTerrainCollision();
			}
			if(allowAttackableCollisions)
			{
				CheckAttackableCollision();
			}
		}
		UpdateFacing();
	}
	
	protected virtual void LateUpdate()
	{
		// Distance is summed frame by frame, so a curved path counts its full length. For example,
		// a maxRange of 10 at 0.5 units per frame ends the projectile after 20 frames.
		distanceTravelled += Vector3.Distance(transform.position, previousPosition);
		if(distanceTravelled >= maxRange)
		{
			distanceTravelled = 0f;
			Die();
		}
		previousPosition = transform.position;
	}
	
	public void InitializeProjectile(float newDamage, float newStunDuration, 
	                                 Vector2 newKnockbackVelocity, float newProjectileSpeed, 
	                                 float newMaxRange, Vector2 direction)
	{
		damage = newDamage;
		stunDuration = newStunDuration;
		knockbackVelocity = newKnockbackVelocity;
		moveSpeed = newProjectileSpeed;
		moveDirection = direction;
		maxRange = newMaxRange;
		// Speed times direction gives the velocity, so a unit direction keeps moveSpeed as the
		// actual speed.
		rigidbody2D.velocity = moveSpeed * moveDirection;
		distanceTravelled = 0f;
		previousPosition = transform.position;
	}

	protected virtual bool CheckPlayerCollision()
	{
		Vector2 TopLeftCorner = new Vector2(
			collider2D.bounds.min.x, 
			collider2D.bounds.max.y);
		Vector2 BottomRightCorner = new Vector2(
			collider2D.bounds.max.x, 
			collider2D.bounds.min.y);

		// The area is the projectile's own bounds, from top-left to bottom-right corner.
		Physics2D.OverlapAreaNonAlloc(TopLeftCorner, BottomRightCorner, playerHit,
		                              LayerMask.GetMask("Player"));
		if(playerHit[0] != null)
		{
			DealDamageTo(playerHit[0].gameObject);
			if(dieOnCollision)
				Die();
			playerHit[0] = null;

			return true;
		}
		playerHit[0] = null;

		return false;
	}

	protected virtual bool CheckEnemyCollision()
	{
		Vector2 TopLeftCorner = new Vector2(
			collider2D.bounds.min.x, 
			collider2D.bounds.max.y);
		Vector2 BottomRightCorner = new Vector2(
			collider2D.bounds.max.x, 
			collider2D.bounds.min.y);
		
		Physics2D.OverlapAreaNonAlloc(TopLeftCorner, BottomRightCorner, enemyHit,
		                              LayerMask.GetMask("Enemy"));
		// Only the first non-null collider is hit, so at most one enemy takes damage per check.
		foreach(Collider2D coll in enemyHit)
		{
			if(coll != null)
			{
				DealDamageTo(coll.gameObject);
				if(dieOnCollision)
					Die();
				for(int i = 0; i < enemyHit.Length; i++)
				{
					enemyHit[i] = null;
				}
				return true;
			}
		}
		for(int i = 0; i < enemyHit.Length; i++)
		{
			enemyHit[i] = null;
		}
		return false;
	}

	protected virtual bool CheckTerrainCollision()
	{
		Vector2 TopLeftCorner = new Vector2(
			collider2D.bounds.min.x, 
			collider2D.bounds.max.y);
		Vector2 BottomRightCorner = new Vector2(
			collider2D.bounds.max.x, 
			collider2D.bounds.min.y);
		
		Physics2D.OverlapAreaNonAlloc(TopLeftCorner, BottomRightCorner, terrainHit,
		                              LayerMask.GetMask("Terrain"));
		
		// Terrain takes no damage; it only ends the projectile when dieOnCollision is set.
		foreach(Collider2D coll in terrainHit)
		{
			if(coll != null)
			{
				if(dieOnCollision)
					Die();
				for(int i = 0; i < terrainHit.Length; i++)
				{
					terrainHit[i] = null;
				}
				return true;
			}
		}
		for(int i = 0; i < terrainHit.Length; i++)
		{
			terrainHit[i] = null;
		}
		return false;
	}

	protected virtual bool CheckAttackableCollision()
	{
		Vector2 TopLeftCorner = new Vector2(
			collider2D.bounds.min.x, 
			collider2D.bounds.max.y);
		Vector2 BottomRightCorner = new Vector2(
			collider2D.bounds.max.x, 
			collider2D.bounds.min.y);
		
		Physics2D.OverlapAreaNonAlloc(TopLeftCorner, BottomRightCorner, attackableHit,
		                              LayerMask.GetMask("Attackable"));
		foreach(Collider2D attackableObj in attackableHit)
		{
			if(attackableObj != null)
			{
				DealDamageTo(attackableObj.gameObject);
				if(dieOnCollision)
					Die();
				for(int i = 0; i < attackableHit.Length; i++)
				{
					attackableHit[i] = null;
				}
				return true;
			}
		}
		for(int i = 0; i < attackableHit.Length; i++)
		{
			attackableHit[i] = null;
		}
		return false;
	}

	protected void DealDamageTo(GameObject target)
	{
		// Knockback points away from the projectile; a target at the same x keeps -1.
		int attackDirection = -1;
		if(target.transform.position.x < transform.position.x)
		{
			attackDirection = -1;
		}
		else if(target.transform.position.x > transform.position.x)
		{
			attackDirection = 1;
		}
		attackInfo.AttackDirection = attackDirection;
		attackInfo.DamageAmount = damage;
		attackInfo.HorizontalVelocity = knockbackVelocity.x;
		attackInfo.VerticalVelocity = knockbackVelocity.y;
		attackInfo.StunDuration = stunDuration;
		attackInfo.Object = gameObject;
		ReactToDamage damageReceiver = target.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
		if(damageReceiver != null)
			damageReceiver.React(attackInfo);
	}

	protected virtual void UpdateFacing()
	{
		transform.SetRotZ(FindAngleBetweenVectors(moveDirection));
	}

	public virtual void Die()
	{
		psm.Play("MiniDeathExplosion", transform.position, Quaternion.Euler(Vector3.zero));
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns the angle from deltaXY2, or from Vector2.right when that is left at its default, to
	/// deltaXY in degrees from 0 to 360. For a direction of (0,-1), atan2 gives -π/2, which wraps
	/// to 3π/2, or 270 degrees.
	/// </summary>
	protected float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2=new Vector2()) 
	{ 
	    if (deltaXY2 == default(Vector2)) 
	        deltaXY2 = Vector2.right; 
	         
	    var PIx2  = Mathf.PI*2; 
	     
	    var deltaTheta = Mathf.Atan2(deltaXY.y,deltaXY.x)-Mathf.Atan2(deltaXY2.y,deltaXY2.x); 
	     
	    if (deltaTheta<0) deltaTheta+=PIx2; 
	     
	    deltaTheta*= Mathf.Rad2Deg; 
	         
	    return deltaTheta; 
	}
}
