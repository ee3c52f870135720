/*
 * Moves a thrown axe that hurts the player, turns back at a wall or, as a boomerang, at a set
 * range, and ends when its thrower catches it or it flies too far. InitializeAxe loads the
 * thrower's properties and launches the body. Update checks overlaps with the player, the thrower
 * and terrain, and LateUpdate sums horizontal travel to decide when to turn or explode. Every
 * ending goes through Die, which hands the axe back to the thrower before destroying it.
 */
using UnityEngine;
using System.Collections;

public class SkeletonAxe : MonoBehaviour
{
	AxeThrowProperties axeThrowProperties;

	float damage;
	float stunDuration;
	Vector2 knockbackVelocity;
	float projectileSpeed;
	Vector2 projectileVelocity;

	float boomerangFlipDelay;
	float boomerangReturnSpeed;
	int moveDirection;
	/// <summary>
	/// Horizontal distance since the last reset. It is reset when a boomerang starts or finishes
	/// its turn, and after an explosion.
	/// </summary>
	float distanceTravelled;

	float boomerangRange;
	/// <summary>
	/// Twice boomerangRange, so a range of 5 gives 10. A straight axe, or a boomerang that has
	/// turned, explodes after this distance.
	/// </summary>
	float maxRange;

	Vector3 previousPosition;

	bool isBoomerang;
	bool isReturning;
	bool hasFlipped;
	bool axeCatchAllowed;
	float catchTimer;
	/// <summary>
	/// Seconds after a throw before the thrower can catch the axe, so overlapping it right at
	/// release does not end the throw.
	/// </summary>
	float catchAllowedDelay = 0.5f;

	public BigSkeletonAIActor parentSkeleton;

	Collider2D[] playerHitCol = new Collider2D[1];
	Collider2D[] terrainHit = new Collider2D[1];
	DamageEventArgs attackInfo;

	ParticleSystemManager psm;

	bool terrainContacted;

	// Use this for initialization
	void Start ()
	{
		attackInfo = new DamageEventArgs();
		previousPosition = transform.position;
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
	}

	public void InitializeAxe(AxeThrowProperties properties, int direction, BigSkeletonAIActor newParent)
	{
		axeThrowProperties = properties;

		damage = properties.damage;
		stunDuration = properties.stunDuration;
		knockbackVelocity = properties.knockbackVelocity;
		isBoomerang = properties.allowBoomerang;
		boomerangFlipDelay = properties.boomerangFlipDelay;
		boomerangRange = properties.boomerangRange;
		boomerangReturnSpeed = properties.boomerangReturnSpeed;
		projectileSpeed = properties.projectileSpeed;
		moveDirection = direction;
		maxRange = boomerangRange*2;
		parentSkeleton = newParent;
		hasFlipped = false;
		axeCatchAllowed = false;
		// catchTimer holds an absolute time: an axe thrown at 12.0 becomes catchable after 12.5.
		catchTimer = catchAllowedDelay + EnhancedTime.TimeAtBeginningOfFrame;
		projectileVelocity = new Vector2(projectileSpeed * moveDirection, 0f);

		rigidbody2D.velocity = projectileVelocity;
		rigidbody2D.isKinematic = false;
		// With no gravity the axe flies level, and the impulse makes it spin.
		rigidbody2D.gravityScale = 0f;
		rigidbody2D.AddTorque(30f, ForceMode2D.Impulse);
	}

	// Update is called once per frame
	void Update ()
	{
		if(EnhancedTime.TimeAtBeginningOfFrame > catchTimer && !axeCatchAllowed)
		{
			axeCatchAllowed = true;
		}

		CheckPlayerCollision();

		CheckSkeletonCollision();

		CheckTerrainCollision();
	}

	void LateUpdate()
	{
		CheckDistanceTravelled();
	}

	void CheckPlayerCollision()
	{
		Vector2 topLeft = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
		Vector2 bottomRight = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);

		Debug.DrawLine(topLeft, bottomRight, Color.magenta);

		Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, playerHitCol, LayerMask.GetMask("Player"));
		
		if(playerHitCol[0] != null)
		{
			attackInfo.DamageAmount = damage;
			attackInfo.VerticalVelocity = knockbackVelocity.y;
			attackInfo.HorizontalVelocity = knockbackVelocity.x;
			attackInfo.StunDuration = stunDuration;
			attackInfo.Object = this.gameObject;
			// The player's x picks the knockback side. A player at 3 and an axe at 5 gives -1; an
			// equal x keeps -1.
			int moveDirection = -1;
			
			if(playerHitCol[0].gameObject.transform.position.x < transform.position.x)
			{
				moveDirection = -1;
			}
			else if(playerHitCol[0].gameObject.transform.position.x > transform.position.x)
			{
				moveDirection = 1;
			}
			
			attackInfo.AttackDirection = moveDirection;
			
			var react = playerHitCol[0].gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
			
			// Anything on the Player layer must carry ReactToDamage, or this throws.
			if(react == null)
			{
				throw new MissingComponentException("The " + playerHitCol[0].gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
			}
			
			react.React(attackInfo);
		}
		// The non-alloc query leaves the slot untouched when nothing overlaps, so clearing it
		// stops an old hit from being read again next frame.
		playerHitCol[0] = null;
	}

	void CheckSkeletonCollision()
	{
		Vector2 topLeft = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
		Vector2 bottomRight = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);
		
		var hits = Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Enemy"));

		foreach(var h in hits)
		{
			var skele = h.gameObject.GetComponent<BigSkeletonAIActor>();
			
			// Only the skeleton that threw this axe can catch it, and only after catchTimer has
			// passed; other enemies are ignored.
			if(skele != null && axeCatchAllowed && skele == parentSkeleton)
			{
				Die();
			}
		}
	}

	void CheckTerrainCollision()
	{
		Vector2 topLeft = new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
		Vector2 bottomRight = new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);
		
		Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, terrainHit, LayerMask.GetMask("Terrain"));
		
		// Terrain turns the axe at once and only once, and setting hasFlipped also stops the
		// range-based turn.
		if(terrainHit[0] != null && !hasFlipped)
		{
			Debug.Log("This Axe hit terrain", gameObject);
			hasFlipped = true;
			FlipMoveDirection();
		}

		terrainHit[0] = null;
	}

	void CheckDistanceTravelled()
	{
		distanceTravelled += Mathf.Abs(transform.position.x - previousPosition.x);

		// A boomerang begins its slowed turn once it passes boomerangRange, and its distance count
		// starts again from zero.
		if(isBoomerang && distanceTravelled >= boomerangRange && !hasFlipped && !isReturning)
		{
			isReturning = true;
			distanceTravelled = 0;
			StartCoroutine(DelayFlip());
		}
		else if(!isBoomerang && distanceTravelled >= maxRange)
		{
			DieAndExplode();
			distanceTravelled = 0;
		}
		else if(isBoomerang && distanceTravelled >= maxRange && hasFlipped)
		{
			DieAndExplode();
			distanceTravelled = 0;
		}

		previousPosition = transform.position;
	}

	/// <summary>
	/// Each half of the turn lasts boomerangFlipDelay/2. With a delay of 1, the axe slows to rest
	/// over 0.5 s and then speeds up to the reversed velocity over 0.5 s. hasFlipped and
	/// moveDirection change only at the end.
	/// </summary>
	IEnumerator DelayFlip()
	{
		rigidbody2D.velocity = Vector2.zero;

		float currentLerp = 0;
		float lerpTime = boomerangFlipDelay/2;
		float t = 0f;

		while(t < 1)
		{
			currentLerp += EnhancedTime.DeltaTimeScaled;
			
			if(currentLerp >= lerpTime)
			{
				currentLerp = lerpTime;
			}
			
			t = currentLerp / lerpTime;
			
			rigidbody2D.velocity = Vector2.Lerp(projectileVelocity, Vector2.zero, t);
			
			yield return null;
		}

		currentLerp = 0;
		t = 0;

		while(t < 1)
		{
			currentLerp += EnhancedTime.DeltaTimeScaled;
			
			if(currentLerp >= lerpTime)
			{
				currentLerp = lerpTime;
			}
			
			t = currentLerp / lerpTime;
			
			rigidbody2D.velocity = Vector2.Lerp(Vector2.zero, -projectileVelocity, t);
			
			yield return null;
		}	
		hasFlipped = true;
		moveDirection *= -1;
		distanceTravelled = 0;
	}

	void FlipMoveDirection()
	{
		rigidbody2D.velocity = rigidbody2D.velocity*-1;
		moveDirection *= -1;		
	}
	
	/// <summary>
	/// Reverses the velocity when its x sign differs from direction; Mathf.Sign treats 0 as 1. An x
	/// velocity of -4 with direction 1 becomes 4. The moveDirection field keeps its value.
	/// </summary>
	public void SetMoveDirection(int direction)
	{
		if(Mathf.Sign(rigidbody2D.velocity.x) != direction)
		{
			rigidbody2D.velocity = rigidbody2D.velocity * -1;
		}
	}

	public void Die()
	{
		if(parentSkeleton != null)
		{
			((AxeThrow)parentSkeleton.ValidBehaviors[AIBehavior.Projectile]).ReceiveAxe(this.gameObject);
		}
		
		Destroy(this.gameObject);
	}

	void DieAndExplode()
	{
		psm.Play("MiniDeathExplosion", this.transform);
		Die();
	}

	public int MoveDirection 
	{
		get { return moveDirection; }
	}
}
