/*
 * A projectile that, after Init and IsActive(true), travels from its emitter a set number of tiles
 * in one of four directions. It moves in the emitter's local space. On reaching its target, or on
 * touching any trigger, it plays a theme-specific burst particle and destroys itself. A touched
 * object that has ReactToDamage first receives fire damage with the stored knockback and stun.
 */
using UnityEngine;

public class HazardBall : MonoBehaviour
{
	Vector3 lerpTarget = Vector3.zero;
	Vector3 direction = Vector3.zero;
	Vector3 emitPosition = Vector3.zero;
	Theme theme = Theme.None;
	
	int spaces;
	float speed;
	int damage;
	
	HazardBallEmitType emitType;
	EmitDirection emitDirection;
	
	float stunTime;
	float horizontalKnockback;
	float verticalKnockback;
	
	bool isActive;
	Variant variant;
	
	Transform emitTransform;
	float lerpTime;
	float distance;
	
	GameObject particleEffect;
	
	tk2dSprite sprite;
	
	public void Init(Theme theme, Variant variant, Transform emitTransform, int spaces, float speed, int damage, HazardBallEmitType emitType, EmitDirection emitDirection, float stunTime, float horizontalKB, float verticalKB)
	{
		sprite = GetComponentInChildren<tk2dSprite>();
		// Parented to the emitter and placed at its origin, so all movement below is local to it.
		transform.parent = emitTransform;
		transform.localPosition = Vector3.zero;
		emitPosition = Vector3.zero;
		transform.SetScale(1, 1, 1);
		
		this.emitTransform = emitTransform;
		this.spaces = spaces;
		this.speed = speed;
		this.damage = damage;
		this.emitType = emitType;
		this.emitDirection = emitDirection;
		this.stunTime = stunTime;
		this.horizontalKnockback = horizontalKB;
		this.verticalKnockback = verticalKB;
		this.theme = theme;
		this.variant = variant;
		
		
		switch(emitDirection)
		{
		case EmitDirection.Up:
			direction = Vector3.up;
			sprite.gameObject.transform.SetRotZ(0);
			break;
		case EmitDirection.Down:
			direction = -Vector3.up;
			sprite.gameObject.transform.SetRotZ(-180);
			break;
		case EmitDirection.Left:
			direction = -Vector3.right;
			sprite.gameObject.transform.SetRotZ(90f);
			break;
		case EmitDirection.Right:
			direction = Vector3.right;
			sprite.gameObject.transform.SetRotZ(-90f);
			break; 
		}
		
		// Example: 4 spaces to the Right gives a local target 4 tiles along x.
		lerpTarget = ((spaces * Game.TILE_SIZE) * direction) + emitPosition;
		distance = Vector3.Distance(lerpTarget, emitPosition);
		
		if(theme != Theme.None)
		{
			// The particle prefab path is built from the theme and the variant's integer value.
			// The particle is instantiated without a parent, so it outlives the ball, and it stays
			// hidden until Explode.
			Object obj = Resources.Load("Prefabs/Environments/" + theme + "/Hazard/hazard_hazardball_explode_particleEffect_variant" + (int)variant);
			if(obj != null)
			{
				particleEffect = Instantiate(obj) as GameObject;
				particleEffect.SetActive(false);
			}
			else
			{
				Debug.LogError("Hazard ball explosion particle resource was null.");
				Debug.LogError("Hazard ball explosion particleTheme: " + theme.ToString());
				Debug.LogError("Hazard ball explosion particle Variant: " + (int)variant);
				Debug.LogError("Hazard ball explosion particle Path: " + "Prefabs/Environments/" + theme + "/Hazard/hazard_hazardball_explode_particleEffect_variant" + (int)variant);
			}
		}
	}
	
	public void Update()
	{
		// Nothing moves until IsActive(true) is called.
		if(!isActive)
			return;
		
		switch(emitType)
		{
		case HazardBallEmitType.OutAndExplode:
			EmitOutAndExplode();
			break;
		case HazardBallEmitType.OutAndReturn:
			EmitOutAndReturn();
			break;		
		}
	}
	
	public void OnTriggerEnter2D(Collider2D hit)
	{
		// Damage is applied before the burst and the removal. Any trigger contact ends the ball,
		// whether or not the other object can take damage.
		DealDamage(hit);	
		Explode();
		Remove();
	}
	
	void DealDamage(Collider2D hit)
	{
		DamageEventArgs damageInfo = new DamageEventArgs();
		
		damageInfo.AttackDirection = 0f;
		damageInfo.DamageAmount = damage;
		damageInfo.DamageType = DamageEventArgs.DamageTypes.Fire;
		damageInfo.HorizontalVelocity = horizontalKnockback;
		damageInfo.VerticalVelocity = verticalKnockback;
		damageInfo.Object = gameObject;
		damageInfo.StunDuration = stunTime;
		
		ReactToDamage damageReaction = hit.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
		
		if(damageReaction != null)
		{
			damageReaction.React(damageInfo);
		}
	}
	
	/// <summary>
	/// Clears only some settings; direction, target and the particle object are left as they are.
	/// </summary>
	public void Reset()
	{
		spaces = 0;
		speed = 0;
		damage = 0;
		emitPosition = Vector3.zero;
		theme = Theme.None;
	}
	
	void EmitOutAndExplode()
	{
		// MoveTowards returns the exact target once it is within one step, so the equality check
		// below is reached. speed is in units per second of Time.deltaTime rather than
		// EnhancedTime.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, lerpTarget, Time.deltaTime * speed);
		
		if(transform.localPosition == lerpTarget)
		{
			Explode();
			Remove();
		}
	}
	
	void Explode()
	{
		if(particleEffect != null)
		{
			particleEffect.transform.position = transform.position;
			particleEffect.SetActive(true);
			particleEffect.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void Remove()
	{
		Destroy(gameObject);
	}
	
	void EmitOutAndReturn()
	{
	}
	
	public void IsActive(bool value)
	{
		isActive = value;
	}
}
