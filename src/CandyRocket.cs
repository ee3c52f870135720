/*
 * Candy rocket projectile that flies horizontally at startingSpeed. After delayBeforeSpeedUp
 * seconds it starts accelerating up to maxSpeed and leaves a smoke trail. Touching an enemy,
 * attackable or terrain layer, or running out of keepAliveTime, calls Detonate. Detonate shows a
 * separately made explosion, damages everything inside explosionRadius and stops the rocket. When
 * the explosion clip completes, the explosion hides and Dying waits for the smoke to finish. Dying
 * then gathers the smoke and explosion under the rocket and destroys them together.
 */
using UnityEngine;
using System.Collections;

public class CandyRocket : MonoBehaviour {

	public float damage = 3f;
	public float stunDuration = 0.25f;
	public Vector2 knockbackVelocity = new Vector2(10f, 20f);

	public float startingSpeed = 3;
	public float maxSpeed = 30f;
	public float acceleration = 30f;
	public int direction = 1;
	public float maxRange = 30f;
	public float explosionRadius;

	public bool dealExtraDamageOnContact;

	/// <summary>
	/// This countdown runs only while isAlive is true. Detonate sets isAlive false, so the timer
	/// cannot detonate the rocket a second time.
	/// </summary>
	private float keepAliveTime = 6f;
	private GameObject explosionObj;
	private bool isAlive;

	private float currentVelocity;
	public float delayBeforeSpeedUp;
	private bool allowAcceleration;
	private bool detonated;

	public ParticleSystem smokeParticle;
	public Transform smokePinPosition;

	private AEAnimationControllerTk2dNew animationController;
	/// <summary>
	/// One args object is reused for every hit, and each use overwrites all the fields it sets.
	/// </summary>
	private DamageEventArgs damageEventArgs;

	private float animationTimeScaleAcceleration;
	private float distanceTravelled;
	private Vector3 previousPosition;

	void Awake()
	{
		animationController = gameObject.GetComponentInChildren<AEAnimationControllerTk2dNew>();
	}

	void Start()
	{
		damageEventArgs = new DamageEventArgs();
		explosionObj = Instantiate(Resources.Load("Prefabs/FX/MiscHits/OrangeExplosion")) as GameObject;
		explosionObj.SetActive(false);
		// The smoke is detached from the rocket and moved to smokePinPosition by hand each Update.
		// Dying parents it back only so that Destroy removes it along with the rocket.
		smokeParticle.transform.parent = null;
		smokeParticle.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// OnEnable resets the flight state, so a reactivated rocket starts from its current
		// position at startingSpeed. The two coroutines restart the animation ramp and the
		// acceleration delay.
		distanceTravelled = 0;
		previousPosition = transform.position;
		currentVelocity = startingSpeed;
		allowAcceleration = false;
		detonated = false;
		StartCoroutine(WaitToPlayAnimation());
		StartCoroutine(DelayBeforeAcceleration());
		isAlive = true;
	}

	IEnumerator WaitToPlayAnimation()
	{
		yield return new WaitForEndOfFrame();
		animationController.Play("Idle", false, true, false);
		// This value is added to the Idle clip's time scale every Update. With delayBeforeSpeedUp
		// 1 it is 1/30 per frame, so the scale climbs by a full 1 in 30 frames, which is half the
		// delay at 60 frames per second.
		animationTimeScaleAcceleration = 1f/(delayBeforeSpeedUp * 0.5f * 60);
	}

	IEnumerator DelayBeforeAcceleration()
	{
		yield return new WaitForSeconds(delayBeforeSpeedUp);
		// A rocket that already exploded during the delay gets no thrust or smoke.
		if(!(detonated)) {
			allowAcceleration = true;
			smokeParticle.gameObject.SetActive(true);
			smokeParticle.enableEmission = true;
			smokeParticle.loop = true;
			Audio.PlaySoundEffect("sfx_powerups_rocket_fire");
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{

		if(col.gameObject.layer == LayerMask.NameToLayer("Enemy") || 
			col.gameObject.layer == LayerMask.NameToLayer("Attackable") || 
			col.gameObject.layer == LayerMask.NameToLayer("Terrain")) { 
			if(!detonated) {

				//Check if it dealt extra damage on contact.
				if(dealExtraDamageOnContact) {

					// With extra contact damage, the touched object takes a direct hit with a 0.25
					// second stun. If it is also inside explosionRadius, Detonate hits it again.
					damageEventArgs.AttackDirection = direction;
					damageEventArgs.DamageAmount = damage;
					damageEventArgs.HorizontalVelocity = knockbackVelocity.x;
					damageEventArgs.VerticalVelocity = knockbackVelocity.y;
					damageEventArgs.StunDuration = 0.25f;
					
					ReactToDamage react = col.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
					if(react != null) {
						react.React(damageEventArgs);
					}
				}

				Detonate();
				// detonated blocks further triggers while the explosion plays.
				detonated = true;
			}
		}

	}

	void FixedUpdate()
	{
		if(isAlive) {
			// Velocity is set each physics step rather than added, so the rocket flies flat: with
			// currentVelocity 12 and direction -1 it moves at (-12, 0).
			rigidbody2D.velocity = new Vector2(currentVelocity * direction, 0);
		} else {
			rigidbody2D.velocity = Vector2.zero;
		}
	}

	void Update()
	{
		animationController.GetClipByName("Idle").anim.timeScale += animationTimeScaleAcceleration;
		animationController.GetClipByName("Idle").anim.timeScale = Mathf.Clamp(animationController.GetClipByName("Idle").anim.timeScale, 0, 1f);

		if(allowAcceleration) {
			// With the defaults, speed rises from 3 by 30 per second and reaches the 30 cap after
			// 0.9 seconds of acceleration.
			currentVelocity += acceleration * EnhancedTime.DeltaTimeScaled;
		}
		
		currentVelocity = Mathf.Clamp(currentVelocity, 0, maxSpeed);
		
		smokeParticle.transform.position = smokePinPosition.position;
	}

	void LateUpdate()
	{
		// Only horizontal travel counts towards maxRange.
		distanceTravelled += Mathf.Abs(transform.position.x - previousPosition.x);
		if(distanceTravelled > maxRange) {
			// Die here only turns off smoke emission. The rocket keeps moving and its keep-alive
			// countdown goes on.
			Die();
		}

		if(isAlive) {
			keepAliveTime -= Time.deltaTime;
			if(keepAliveTime <= 0) {
				Detonate();
				detonated = true;
			}
		}
		

		previousPosition = transform.position;
	}

	public void SetUpRocket(float dam, float speed, float accel, int dir)
	{
		damage = dam;
		maxSpeed = speed;
		acceleration = accel;
		direction = dir;
		// A zero direction would leave the rocket with zero velocity, so it falls back to 1.
		if(direction == 0)
			direction = 1;
	}

	public void SetDirection(int dir)
	{
		direction = dir;
		// A scale x of 1 or -1 mirrors the sprite to match the flight direction.
		transform.SetScaleX(direction);
	}

	void Detonate()
	{
		Audio.PlaySoundEffect("sfx_powerups_rocket_explode");
		explosionObj.SetActive(true);
		explosionObj.transform.position = transform.position;
		explosionObj.transform.eulerAngles = new Vector3(0,0,Random.Range(0,360));
		AEAnimationControllerTk2d expAni = explosionObj.GetComponentInChildren<AEAnimationControllerTk2d>();
		expAni.Play("Explode", false, true, false);

		// Only the Enemy and Attackable layers are hurt. Terrain can set off the explosion but
		// takes no damage.
		Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, explosionRadius,
			LayerMask.GetMask(new string[] {"Enemy", "Attackable"}));

		foreach(Collider2D col in colliders) {
			damageEventArgs.AttackDirection = direction;
			damageEventArgs.DamageAmount = damage;
			damageEventArgs.HorizontalVelocity = knockbackVelocity.x;
			damageEventArgs.VerticalVelocity = knockbackVelocity.y;
			damageEventArgs.StunDuration = stunDuration;
			
			ReactToDamage react = col.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
			if(react != null) {
				react.React(damageEventArgs);
			}
		}

		transform.FindChild("Model").gameObject.SetActive(false);
		smokeParticle.enableEmission = false;
		smokeParticle.loop = false;
		// Destruction is deferred until the Explode clip completes. The handler unsubscribes
		// itself before cleanup.
		expAni.GetClipByName("Explode").anim.OnComplete += WaitUntilExplodeOverDie;
		isAlive = false;
	}

	void WaitUntilExplodeOverDie(AfterEffectAnimation a)
	{
		explosionObj.GetComponentInChildren<AEAnimationControllerTk2d>().GetClipByName("Explode").anim.OnComplete -= WaitUntilExplodeOverDie;
		explosionObj.SetActive(false);
		StartCoroutine(Dying());
	}

	IEnumerator Dying()
	{
		// Polling each frame until all smoke particles have died lets the trail fade out before
		// the objects are destroyed.
		while(smokeParticle.IsAlive()) {
			yield return null;
		}

		smokeParticle.transform.parent = transform;
		explosionObj.transform.parent = transform;

		Destroy(gameObject);
	}

	void Die()
	{
		smokeParticle.enableEmission = false;
	} 
}
