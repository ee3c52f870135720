/*
 * Runs a thrown bomb from landing to explosion. Update starts a fuse once the bomb touches terrain
 * and is no longer rising, and Detonate fires when that fuse runs out or a trigger contact comes
 * first. Detonate swaps the model for a child explosion, sends one shared DamageEventArgs to every
 * ReactToDamage within explosionRadius, and hooks Die to the end of the explosion clip, which
 * destroys the bomb. The public tuning fields must be set before Start, since InitBomb copies them
 * into attackInfo.
 */
using UnityEngine;

public class CherryBomb : MonoBehaviour {
	public GameObject explosionObject;
	private AEAnimationControllerTk2dNew explosionAnim;
	private GameObject cherryBombModel;
	
	[HideInInspector]
	public float damage;
	[HideInInspector]
	public float currentVelocity;
	[HideInInspector]
	public float explosionRadius;
	[HideInInspector]
	public Vector2 knockbackVelocity;
	[HideInInspector]
	public float stunDuration;
	[HideInInspector]
	public float detonationDelay;
	/// <summary>
	/// Absolute Time.time at which the fuse runs out, not a countdown.
	/// </summary>
	private float fuseTimer;
	private bool fuseStarted;
	private bool detonating;
	
	private DamageEventArgs attackInfo;
	
	// Trajectory variables
	private Vector2 velocity; 
	private bool launching;
	private float launchAngle;
	private float dummyGravity;
	private float launchTime;
	private float initialVelocity;
	private float direction;
	
	void Start() {
		// The prefab reference is replaced by a live instance parented to the bomb, so the
		// explosion follows the bomb and is destroyed with it.
		explosionObject = Instantiate(explosionObject, this.transform.position, this.transform.rotation) as GameObject;
		explosionObject.transform.parent = transform;
		explosionAnim = explosionObject.GetComponentInChildren<AEAnimationControllerTk2dNew>();
		Debug.Log ("Explosion Anim: " + explosionAnim.gameObject.name);
		
		cherryBombModel = transform.FindChild("Model").gameObject;
		
		explosionObject.SetActive(false);
		InitBomb();
	}
	
	void OnEnable()
	{
		InitBomb();
	}


	/// <summary>
	/// Runs from both OnEnable and Start. Unity runs OnEnable inside Instantiate, before a spawner
	/// can assign damage, knockback and stun, so only the later Start call captures those values.
	/// </summary>
	void InitBomb() {
		attackInfo = new DamageEventArgs();
		attackInfo.DamageAmount = damage;
		attackInfo.VerticalVelocity = knockbackVelocity.y;
		attackInfo.HorizontalVelocity = knockbackVelocity.x;
		attackInfo.StunDuration = stunDuration;
		attackInfo.Object = gameObject;
		
		detonating = false;
		fuseStarted = false; 
		
		collider2D.enabled = true;
		rigidbody2D.gravityScale = 1f;
        rigidbody2D.isKinematic = false;
		
		launchTime = 0.0f; 
		launching = true;
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		// A player always sets the bomb off; an attackable does so only while the bomb is not
		// already exploding.
		if (col.gameObject.tag == "Player" || (col.gameObject.tag == "Attackable" && !detonating)) {
			Detonate();
		}
	}
	
	void Update() {
		if (OnGround()) {
			if (!fuseStarted) {
				// Requiring velocity.y <= 0 keeps the fuse from starting while the bomb is still
				// rising past terrain. With detonationDelay 1.5 lit at Time.time 10, the bomb
				// explodes on the first frame after 11.5.
				if (rigidbody2D.velocity.y <= 0) {
					fuseStarted = true;
					fuseTimer = Time.time + detonationDelay;
					launching = false;
				}
			}
		}
		

		
		// The detonating flag stops this from firing again every frame while the explosion plays.
		if (fuseStarted && Time.time > fuseTimer && !detonating)
			Detonate();
	}
	
	
	
	void Detonate() {
		rigidbody2D.gravityScale = 0;
		rigidbody2D.isKinematic = true;
		
		rigidbody2D.velocity = Vector2.zero;
		cherryBombModel.SetActive(false);
		explosionObject.SetActive(true);
		explosionAnim.Play("Explode", true, false, true);
		// Die removes this handler again, so handlers do not pile up on the clip.
		explosionAnim.GetClipByName("Explode").anim.OnComplete += this.Die;
		detonating = true;
		Audio.PlaySoundEffect("sfx_powerups_candybomb_explode");
			
		// With the collider off, further trigger contacts cannot detonate a second time.
		collider2D.enabled = false;
		
		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, explosionRadius, LayerMask.GetMask("Player","Attackable"));
		foreach (Collider2D col in cols) {
			// A target at exactly the bomb's x keeps the default -1 and is knocked left.
			int dir = -1;
			if (col.gameObject.transform.position.x < transform.position.x)
				dir = -1;
			else if (col.gameObject.transform.position.x > transform.position.x)
				dir = 1;
							
			// attackInfo is one shared object, so only AttackDirection changes from target to
			// target.
			attackInfo.AttackDirection = dir;
			
			// This component MUST EXIST on anything the object damages!
            ReactToDamage reactToDamageComp = (col.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage);
            if (reactToDamageComp == null)
            {
                throw new MissingComponentException("The " + col.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
            }

            // React to damage
            reactToDamageComp.React(attackInfo);
		}
	}
	
	void Die(AfterEffectAnimation obj) {
		explosionAnim.GetClipByName("Explode").anim.OnComplete -= this.Die;
		detonating = false;
		cherryBombModel.SetActive(true);
		explosionObject.SetActive(false);
		gameObject.SetActive(false);
		Destroy(gameObject);
		
	}
	
	bool OnGround() {
		Vector2 position = new Vector2(transform.collider2D.bounds.center.x, transform.collider2D.bounds.center.y);
        // The ray is 1.5 half-heights long from the collider center, so it reaches half a
        // half-height below the bottom. With extents.y 0.2, it is 0.3 long and checks 0.1 below.
        RaycastHit2D hit = Physics2D.Raycast(position, -Vector2.up, transform.collider2D.bounds.extents.y * 1.5f, LayerMask.GetMask(new string[] { "Terrain" }));
        if (hit.collider != null)
        {
            return true;
        }

        return false;
	}
	
	public void InitTrajectory(float speed, float gravity, Transform target, int dir) {
		initialVelocity = speed;
		dummyGravity = gravity;
		// With the target level and 16 units away, atan(4*4/16) gives 45 degrees, and a bigger
		// height gap steepens the angle. A target straight above divides by zero, and atan of
		// infinity gives 90 degrees.
		launchAngle = Mathf.Atan(4.0f * (Mathf.Abs(target.transform.position.y - transform.position.y) + 4.0f) / Mathf.Abs(target.transform.position.x - transform.position.x)) * Mathf.Rad2Deg;
		
		direction = dir;
	}
}
