/*
 * Drives a thrown bomb from landing to explosion. Enabling it resets its flags and starts
 * WaitToLightFuse. After fuseDelay that coroutine lights the fuse, starts a fuse sound and chains
 * into WaitDetonationDelay, which calls Detonate after detonationDelay. Touching an Attackable or
 * Enemy layer object detonates at once. While the fuse is lit and the bomb rests on Terrain,
 * Update casts short side rays for the player and kicks the bomb away from them. Detonate spawns
 * the blast, damages every Attackable or Enemy collider within blastRadius through ReactToDamage,
 * then removes the fuse sound and the bomb.
 */
using System.Collections;
using UnityEngine;

public class CandyBomb : MonoBehaviour
{
	
	public enum ThrowType
	{
		StandingThrow,
		RunningThrow
	}
	
	public float damage;
    public float blastRadius;
	public float detonationDelay;
	public float fuseDelay;
	/// <summary>
	/// Copied onto the rigidbody by InitBomb every time the bomb is enabled.
	/// </summary>
	public float gravityScale = 1.0f;
    public int launchDirection = 1;
	private Vector2 moveVelocity;
    public Vector2 knockbackVelocity;
	public bool useLineOfSightToDealDamage;
	private bool fuseLit;
	private bool detonated;
	
	private Ray2D groundedRay;
	private Ray2D leftKickRay;
	private Ray2D rightKickRay;
	
	public float bounceOffRayOffset;
	public float bounceDamage;
	/// <summary>
	/// Minimum seconds between kick impulses: a kick at time 10.0 blocks further kicks until after
	/// 10.5.
	/// </summary>
	private float kickedDelay = 0.5f;
	/// <summary>
	/// Cleared in Update whenever the bomb moves downward, and must be false for
	/// CheckForBounceCollision to bounce.
	/// </summary>
	private bool bounced;
	public Vector2 bounceVelocity;
	
	[HideInInspector]
	public Vector2 kickForce;
	/// <summary>
	/// Time before which KickLaunch ignores new kicks.
	/// </summary>
	private float kickedTimer;
	
	private GameObject fuseSoundObject;
	public ThrowType throwType;
	
	void Start()
	{
		InitBomb();
	}
	
	void OnEnable()
	{
		InitBomb();
	}
	
	// Reset the bomb state and start the fuse timer.
    void InitBomb()
	{
		fuseLit = false;
		detonated = false;
		rigidbody2D.gravityScale = gravityScale;
		StopCoroutine("WaitToLightFuse");
		StartCoroutine("WaitToLightFuse");
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		// Detonates immediately whatever the fuse state, cutting the fuse and detonation timers
		// short.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Attackable") ||
			collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
		{
			Detonate();
		}
	}
	
	// Wait to light the fuse.
	IEnumerator WaitToLightFuse()
	{
		yield return new WaitForSeconds(fuseDelay);
		fuseLit = true;
		// The fuse sound gets its own GameObject so Detonate can destroy it on its own.
		fuseSoundObject = new GameObject("sound_candybomb_fuse");
		Audio.PlaySoundEffect("sfx_powerups_candybomb_fuse", fuseSoundObject);
		// The detonation timer starts only once the fuse is lit, so from enable to blast takes
		// fuseDelay + detonationDelay, e.g. 1 + 2 = 3 seconds.
		StartCoroutine("WaitDetonationDelay");
	}

	IEnumerator WaitDetonationDelay()
	{
		yield return new WaitForSeconds(detonationDelay);
		Detonate();
	}
	
	public void Detonate()
	{
		var explosion = Instantiate(Resources.Load("Prefabs/FX/Items/CandyBomb_Blast")) as GameObject;
		explosion.transform.position = transform.position;
		explosion.GetComponentInChildren<AEAnimationTk2d>().Play();
		
		// Stop all coroutines and set this gameobject to inactive.
		StopAllCoroutines();
		// Coroutines are stopped so a pending WaitDetonationDelay cannot call Detonate a second
		// time after a collision detonation; the rest of this method still runs after
		// SetActive(false).
		gameObject.SetActive(false);
		
		// Returns colliders rather than objects, so an enemy with several colliders in range
		// receives React once per collider.
		Collider2D[] enemyColliders = Physics2D.OverlapCircleAll(transform.position, blastRadius, LayerMask.GetMask("Attackable", "Enemy"));
		
		foreach (Collider2D collider in enemyColliders)
		{
			// If this was specified to use a line of sight, then linecast from
			// the position of me to the enemy's position.  If the linecast comes
			// back as null (as in, no ground or wall was between me and the enemy),
			// then just deal damage.
			
			if (useLineOfSightToDealDamage)
			{
				int groundWallLayer = LayerMask.GetMask("Ground", "Wall");
				// Casts to the target's transform position, not its collider edge, and any Ground
				// or Wall hit skips that target.
				RaycastHit2D hit = Physics2D.Linecast(transform.position, collider.transform.position, groundWallLayer);
				if (hit.collider != null)
				{
					continue;
				}
			}
			
			// Create the damage event arguments.
			DamageEventArgs eventArgs = new DamageEventArgs();
			// Mathf.Sign gives 1 for 0, so an enemy straight above is pushed right; an enemy at
			// x=3 with the bomb at x=5 gets -1 (left).
			eventArgs.AttackDirection = Mathf.Sign(collider.transform.position.x - transform.position.x);
			eventArgs.DamageAmount = damage;
			// Apply the knockback velocity for each enemy.
			eventArgs.HorizontalVelocity = knockbackVelocity.x;
			eventArgs.VerticalVelocity = knockbackVelocity.y;
			eventArgs.StunDuration = 0.0f;
			eventArgs.DamageType = DamageEventArgs.DamageTypes.Explosion;
			
			var enemyReceiver = collider.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
			if (enemyReceiver != null)
			{
				// Send the event arguments to the damage recipient's react
				// method.
				enemyReceiver.React(eventArgs);
			}
		}
		// If there's the fuse sound playing, then destroy it.
		if (fuseSoundObject)
		{
			Destroy(fuseSoundObject);
		}
		
		Audio.PlaySoundEffect("sfx_powerups_candybomb_explode");
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Direction only mirrors x. Passing (0,0), which equals default(Vector2), falls back to
	/// bounceVelocity.
	/// </summary>
	void Bounce(float direction, Vector2 bounceVel = default(Vector2))
	{
		// Use the given bounce velocity if one was passed in; otherwise
		// use the default bounce velocity.
		
		if (bounceVel != default(Vector2))
		{
			rigidbody2D.velocity = new Vector2(bounceVel.x * direction, bounceVel.y);
		}
		else
		{
			rigidbody2D.velocity = new Vector2(bounceVelocity.x * direction, bounceVelocity.y);
		}
	}
	
	void Update()
	{
		if (rigidbody2D.velocity.y < 0)
		{
			bounced = false;
		}
		
		// Kicks are possible only after the fuse is lit and while the grounded ray finds Terrain.
		if (IsGrounded() && fuseLit)
		{
			CheckForKick();
		}
	}
	
	void CheckForBounceCollision()
	{
		// Casts one rightward ray across the bomb's full width, starting at its left edge and
		// bounceOffRayOffset above its bottom edge.
		Vector2 checkPosition = new Vector2(transform.position.x - collider2D.bounds.extents.x,
			transform.position.y - collider2D.bounds.extents.y + bounceOffRayOffset);
		RaycastHit2D hit = Physics2D.Raycast(checkPosition,
			Vector2.right, collider2D.bounds.size.x, LayerMask.GetMask("Attackable", "Enemy"));
		if (hit.collider != null && !bounced)
		{
			// Only bounce off objects tagged as enemies.
			if (hit.collider.gameObject.tag == "Enemy")
			{
				Bounce(Mathf.Sign(rigidbody2D.velocity.x));
				
				DamageEventArgs eventArgs = new DamageEventArgs();
				eventArgs.AttackDirection = 0.0f;
				eventArgs.DamageAmount = bounceDamage;
				eventArgs.DamageType = DamageEventArgs.DamageTypes.BounceDamage;
				eventArgs.HorizontalVelocity = 0.0f;
				eventArgs.VerticalVelocity = 0.0f;
				eventArgs.StunDuration = 0.0f;
				var enemyReceiver = hit.collider.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				if (enemyReceiver != null)
				{
					// Send the event arguments to the damage recipient's react
					// method.
					enemyReceiver.React(eventArgs);
				}
			}
		}
	}
	
	void CheckForKick()
	{
		// Each ray starts at a side edge at centre height and reaches half the bomb's width
		// outward.
		leftKickRay = new Ray2D(new Vector2(collider2D.bounds.center.x - collider2D.bounds.extents.x, collider2D.bounds.center.y), -Vector2.right);
		rightKickRay = new Ray2D(new Vector2(collider2D.bounds.center.x + collider2D.bounds.extents.x, collider2D.bounds.center.y), Vector2.right);
		
		RaycastHit2D leftHit = Physics2D.Raycast(leftKickRay.origin, leftKickRay.direction, 
			collider2D.bounds.extents.x, 1 << LayerMask.NameToLayer("Player"));
		RaycastHit2D rightHit = Physics2D.Raycast(rightKickRay.origin, rightKickRay.direction,
			collider2D.bounds.extents.x, 1 << LayerMask.NameToLayer("Player"));
		// A player on the left pushes the bomb right (+1). The left side is checked first, so a
		// player on both sides also pushes right.
		if (leftHit.collider != null)
		{
			KickLaunch(1);
		}
		else if (rightHit.collider != null)
		{
			KickLaunch(-1);
		}
	}

	void KickLaunch(int direction = 1)
	{
		// Strict comparison against kickedTimer throttles kicks to one per kickedDelay.
		if (EnhancedTime.TimeAtBeginningOfFrame > kickedTimer)
		{
			rigidbody2D.AddForce(new Vector2(kickForce.x * direction, kickForce.y),ForceMode2D.Impulse);
			kickedTimer = EnhancedTime.TimeAtBeginningOfFrame + kickedDelay;
		}
	}
	
	public bool IsGrounded()
	{
		// The origin is halfway between centre and bottom, and the length is extents.y. With
		// extents.y 0.5, the ray starts 0.25 below centre and reaches 0.25 below the bottom edge.
		groundedRay = new Ray2D(new Vector2(collider2D.bounds.center.x, collider2D.bounds.center.y - collider2D.bounds.extents.y / 2f), -Vector2.up);
		RaycastHit2D hit = Physics2D.Raycast(groundedRay.origin, groundedRay.direction,
			collider2D.bounds.extents.y, 1 << LayerMask.NameToLayer("Terrain"));
		if (hit.collider != null)
		{
			return true;
		}
		
		return false;
	}
}
