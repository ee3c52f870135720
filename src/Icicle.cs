/*
 * Runs one pooled icicle's life. On enable it is frozen in place and plays a spawn animation; it
 * then waits, shakes, and finally falls under physics with its speed capped. InitializeIcicle must
 * run before activation, because OnEnable starts the timed sequence that reads the delay. While
 * awake and not stuck, each frame tests its bounds against the Terrain layer. If it may not stick,
 * it sends itself damage through ReactToDamage.
 */
using UnityEngine;
using System.Collections;
using System;

public class Icicle : MonoBehaviour
{
	public AEAnimationControllerTk2dNew animationController;
	
	private float spawnDelay = 0.3f;
	private bool waitingToFall;
	private float delayBeforeFalling;
	private float maxVelocity;

	bool shake;
	
	bool allowedToGetStuck;
	
	bool stuckInGround;

	private Health health;
	ContactDamage contactDamage;

	private Collider2D[] colliders = new Collider2D[2];
	
	// Use this for initialization
	void Awake ()
	{
		health = GetComponent<Health>();
		contactDamage = GetComponent<ContactDamage>();
		colliders = GetComponents<Collider2D>();
		
		spawnDelay = 0.3f;
		
		animationController = GetComponentInChildren<AEAnimationControllerTk2dNew>();
		if (animationController != null)
			animationController.returnToDefault = false;
	}

	public void InitializeIcicle(float delay, float maxVel, bool canGetStuckInGround){
		delayBeforeFalling = delay;
		maxVelocity = maxVel;
		allowedToGetStuck = canGetStuckInGround;

		contactDamage	= GetComponent<ContactDamage>();
		contactDamage.isActive	= true;
		StuckInGround	= false;
	}

	void OnEnable () {
		// Icicles are reused, so kinematic mode and zero velocity undo any earlier fall before the
		// spawn sequence starts again.
		rigidbody2D.isKinematic	= true;
		rigidbody2D.velocity	= Vector3.zero;
		
		EnableColliders();
		StartCoroutine(StupidDelay());
	}
	
	IEnumerator StupidDelay()
	{
		yield return new WaitForSeconds(0.1f);
		if(animationController != null){
			AfterEffectAnimation anim	= animationController.GetClipByName("Spawn").anim;
			// Clip speed is scaled inversely with spawnDelay, so a shorter spawnDelay plays the
			// spawn animation faster.
			anim.timeScale	= 0.7916667f/spawnDelay;
			anim.OnComplete	+= FinishSpawning;
			animationController.Play("Spawn");
		}
	}

	void FixedUpdate () {
		// Only a falling icicle is clamped, keeping it at or below the maxVelocity chosen by the
		// spawner.
		if(!rigidbody2D.isKinematic)
			rigidbody2D.velocity	= Vector2.ClampMagnitude(rigidbody2D.velocity, maxVelocity);
	}

	void LateUpdate(){
		if(rigidbody2D.IsAwake() && !StuckInGround){
			CheckGroundCollision();
		}
	}
	
	void CheckGroundCollision(){
		Vector2 a	= new Vector2(collider2D.bounds.min.x, collider2D.bounds.max.y);
		Vector2 b	= new Vector2(collider2D.bounds.max.x, collider2D.bounds.min.y);
		Debug.DrawLine(a, b, Color.magenta);
		
		// The test area covers the collider's whole bounds, so any overlap with terrain counts as
		// a hit.
		Collider2D check = Physics2D.OverlapArea(a, b, LayerMask.GetMask("Terrain"));
		
		if(check != null)
		{
			if(!allowedToGetStuck)
			{
				DamageEventArgs eventArgs	= new DamageEventArgs();
				eventArgs.DamageAmount		= 3;
				
				ReactToDamage reactDamage	= gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				reactDamage.React(eventArgs);
			}
		}
	}
	
	void FinishSpawning (AfterEffectAnimation obj)
	{
		// Unhooking matters because StupidDelay adds this handler again on every enable. Without
		// it, a reused icicle would start WaitBeforeFalling once per earlier spawn.
		if(animationController != null)
			animationController.GetClipByName("Spawn").anim.OnComplete -= FinishSpawning;
		StartCoroutine(WaitBeforeFalling());
	}

	IEnumerator WaitBeforeFalling(){
		// The delay is split into halves: with delay 1.0 the icicle sits still for 0.5 s, shakes
		// for 0.5 s, then drops.
		yield return new WaitForSeconds(delayBeforeFalling/2);
		if(animationController != null){
			animationController.GetClipByName("Shake").anim.timeScale	= 1.66667f/(delayBeforeFalling/2);
			animationController.Play("Shake", true, true);
			animationController.AddToQueue("IdleAir");
		}
		 
		yield return new WaitForSeconds(delayBeforeFalling/2);
		rigidbody2D.isKinematic = false;
		
		Audio.PlaySoundEffect("sfx_boss_gunter_icicle-drop");
	}
	
	IEnumerator Shake(){
		while(true){
			transform.eulerAngles	= new Vector3(0f, 0f, UnityEngine.Random.Range(-25f, 25f));
			yield return null;
		}
	}
    
    public void EnableColliders()
    {
        foreach(Collider2D collider2D in colliders)
           collider2D.enabled = true;
    }
    
    public void DisableColliders()
    {
        foreach(Collider2D collider2D in colliders)
           collider2D.enabled = false;
    }

	public bool StuckInGround
	{
		get
	    {
			return stuckInGround;
		}
		set
	    {
			stuckInGround = value;			
		}
	}
}
