/*
 * Moves one projectile while active and, on its first trigger contact, either damages a
 * player-controlled object or just blows up. Init must run before IsActive(true), because Init
 * supplies the speed, damage, knockback and direction hash used at impact. The emitter calls them
 * in that order right after instantiating the prefab. Removing the ball spawns a theme-dependent
 * explosion effect and plays a sound.
 */
using UnityEngine;

public class HazardBall : MonoBehaviour
{	
	public float initialHorPosition;
	public float initialVertPosition;
	
	public float distSinceLastSpawn;
	
	public float speed;
	
	public float stunTime;
	public float horKnockback;
	public float vertKnockback;
	
	public int damage;
	
	public float spacing;
	public int spaces;
	
	public bool isActive;
	
	private Theme theme;
	private Variant variant;
	private int spaceCounter;
	
	private HazardBallEmitType emitType;
	private EmitDirection emitDirection;

	private Hash2 emitDirectionHash;
	
	// Use this for initialization
	void Start ()
	{
		AnimationController ac = GetComponentInChildren<AnimationController>();
		
		if (ac) {
			ac.Play("Flying");
		}
	}

	public void Init(Theme theme, Variant variant, Transform tf, int spaces, float speed, int damage, HazardBallEmitType emitType, EmitDirection emitDirection, float stunTime, float horKnockback, float vertKnockback) {
		initialHorPosition = tf.position.x;
		initialVertPosition	= tf.position.y;
		
		this.speed = speed;
		this.damage = damage;
		this.spaces = spaces;
		
		// Direction is converted once here, so every hit reports the same hash as its damage
		// direction.
		emitDirectionHash = MathUtilities.EmitDirectionToHash(emitDirection);
		
		this.transform.rotation = tf.rotation;
		
		this.emitType = emitType;
		this.emitDirection = emitDirection;
		
		this.stunTime = stunTime;
		this.horKnockback = horKnockback;
		this.vertKnockback = vertKnockback;

		this.theme = theme;
		this.variant = variant;
	}
	
	public void IsActive(bool _in) {
		isActive = _in;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isActive) {
			return;
		} 
		
		HandleMovement();
	}
	
	void OnTriggerEnter2D (Collider2D c) {
		// Untagged colliders end the ball with no damage; anything tagged goes through detonate,
		// which hurts it only if it has an AbstractPlayerController.
		if (c.gameObject.tag.Equals("Untagged")) {
			Explode();
			return;
		}
		detonate(c.gameObject);
	}
	
	void detonate(GameObject go) {
		AbstractPlayerController apc = go.GetComponent<AbstractPlayerController>();
		if (apc != null) {
			DamageEventArgs args = new DamageEventArgs();
			args.DamageAmount = damage;
			args.ReactType = ReactType.Normal;
			args.DamageDirection = emitDirectionHash;
			args.StunTime = stunTime;
			args.KnockbackForce = new Vector2(horKnockback, vertKnockback);
			
			// A player still flashing from an earlier hit is ignored: this early return also skips
			// Explode, so the ball keeps going through them.
			if (apc.invulnFlashTime > 0.0f) {
				return;
			}
			apc.TryToHit(args);
		}
		Explode();
	}
	
	void Explode() {
		// Destroy only takes effect after the current frame, so transform.position below is still
		// valid for placing the effect.
		Destroy(this.gameObject);

		if (theme == Theme.Cyber) {
			GameObject obj = Resources.Load(string.Concat(new object[]{"Prefabs/Environments/", this.theme, "/Hazard/hazard_hazardball_variant", (byte)this.variant, "_end"})) as GameObject;
			GameObject hazardObj = Instantiate(obj) as GameObject;
			hazardObj.transform.position = this.transform.position;
		} else {
			SpecterExplosionObjectPool.manager.Get(transform.position);
		}
		
		Audio.PlaySoundEffect("sfx_trap_hazardball_explode");
	}
}
