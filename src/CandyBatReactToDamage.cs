/*
 * Handles hits on a candy bat. React applies damage, queues a horizontal knockback for FixedUpdate
 * and starts StunTime, which later resumes movement, the patrol behaviour and contact damage.
 * Freeze hits stop the bat inside an ice block. At zero hit points, BounceDamage or Crush sends
 * the bat into a death dive: Update drives it straight down and checks for anything to hit. Any
 * other damage starts DeathSpiral, which drifts and spins the bat for delayBeforeDeath seconds
 * before Die. Either way isAlive turns false, so later hits are ignored.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;

public class CandyBatReactToDamage : MonoBehaviour, ReactToDamage
{

	//Private Variables
	  //Is this actor alive?
	  private bool isAlive = true;
	  private Health health;
	  private ParticleSystemManager psm;
	  private Actor actor;
	  private AIActor aiActor;

	  //Force vector 
	  private Vector2 force = Vector2.zero;

	  private ContactDamage contactDamage;
	  private float contactDamageDisabledDuration = 0.75f;

	  private GameObject wormModel;
	  private Animator splatAnim;
	  
	  public float delayBeforeDeath;
	  public Vector2 deathVelocity;
	  private float directionAttackedFrom;
	  private float randomDeathRotation;
	  public bool hurt;
	  private bool deathDiving;
	  private GameObject freezeSprite;
	  //Stun variable.
	  private float stunTime;

	  private bool applyForce;
 	  
 	  //Death Spiral Start
 	  private float angle = 0f;
 	  private Quaternion startRotation;
 	  private float currentLerpTime = 0f;
 	  private float rev;
 	  private float OGrev;
 	  private float extraRemainder;
 	  private float delayTimer;
 	  private bool died;
 	  //Death Spiral End

	  public void Awake()
	  {
	    actor = GetComponent<Actor>();
	    aiActor = GetComponent<AIActor>();
	    health = GetComponent<Health>();
	    psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
	    psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
	    contactDamage = GetComponentInChildren<ContactDamage>(); 
	    // Random.Range with ints gives 360 to 1079 degrees, the total spin that DeathSpiral splits
	    // into turns.
	    randomDeathRotation = Random.Range(360,1080);
	    freezeSprite = Instantiate(Resources.Load("GiantIceBlock")) as GameObject;
		freezeSprite.transform.parent = actor.transform;
		freezeSprite.transform.localPosition = Vector3.zero;
		freezeSprite.SetActive(false);
	  }

	  //External Called Functions
	  //Main function to react to damage.
	  public void React(DamageEventArgs args)
	  {
		if(isAlive) {
		    bool stunRunning = IsHurt;
		    IsHurt = true;
			// Contact damage goes off on every hit. Only StunTime turns it back on, and that
			// coroutine runs only when the hit carries an attack direction.
			contactDamage.isActive = false;
		    health.TakeDamage(args);
		    directionAttackedFrom = args.AttackDirection;
		    Debug.Log("The attack direction I received: " + args.AttackDirection);
		    if(args.AttackDirection != 0) {
		    
		      actor.PauseState(ActorStateType.CandyBatMove);
		      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		      // force.y is never set here, so it keeps its zero start and the knockback is
		      // horizontal only: HorizontalVelocity 8 from AttackDirection 1 gives (8, 0).
		      force.x = args.HorizontalVelocity * directionAttackedFrom;
		      stunTime = args.StunDuration;

		      if(force.x != 0  || force.y != 0)
		      	applyForce = true;	
		      if(stunTime != 0 || !stunRunning) {
		        // Stopping by name first restarts the timer on repeated hits. A zero stun leaves a
		        // running stun alone.
		        StopCoroutine("StunTime");
		        StartCoroutine("StunTime");
		      }
		    }

		    if(args.DamageType == DamageEventArgs.DamageTypes.Freeze) {
		    	// Zeroing force makes any knockback queued by this hit apply as zero velocity.
		    	force = Vector2.zero;
		    	actor.Rigidbody2D.velocity = Vector2.zero;
		    	actor.SetInputVelocityX(0,0);
		    	actor.AnimationController.Pause();
				if(!(freezeSprite.activeInHierarchy))
					freezeSprite.SetActive(true);
				freezeSprite.transform.position = actor.transform.position;
				freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2 , 1);
		    	// Patrol is removed so the frozen bat stops acting. StunTime pushes it back.
		    	aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.CandyBatPatrol]);
		    }

		    if(health.CurrentHitPoints == 0) { 
		    	// Bounce and crush kills dive instead of spinning. applyForce is cleared so
		    	// FixedUpdate doesn't overwrite the dive velocity with the knockback.
		    	if(args.DamageType == DamageEventArgs.DamageTypes.BounceDamage || args.DamageType == DamageEventArgs.DamageTypes.Crush) {
			      psm.Play("DeathParticle", transform);
			      DeathDive();
			      StopCoroutine("StunTime");
			      applyForce = false;
			      isAlive = false;
			      IsHurt = false;
			      contactDamage.isActive = false;
			    }
		      }

		      // This second check covers every other killing damage type. Both branches set
		      // isAlive false, so the outer check rejects later hits.
		      if(health.CurrentHitPoints == 0 && 
		         args.DamageType != DamageEventArgs.DamageTypes.BounceDamage && 
		         args.DamageType != DamageEventArgs.DamageTypes.Crush) {
		      	applyForce = false;
				psm.Play("DeathParticle", transform);
				DeathSpiral();
				StopCoroutine("StunTime");
				isAlive = false;
				IsHurt = false;
				contactDamage.isActive = false;
		    
		    }
		}
	  }

	  //Stuns.
	  IEnumerator StunTime() {
        yield return new WaitForSeconds(stunTime); 
        actor.SetVelocityModifier(Vector2.zero, 0f);
        actor.ResumeState(ActorStateType.CandyBatMove);
        // React paused CandyBatMove on the actor, so that state is resumed here along with Move on
        // the AI actor.
        aiActor.ResumeState(ActorStateType.Move);
        aiActor.BehaviorCollection.Push(aiActor.ValidBehaviors[AIBehavior.CandyBatPatrol]);
         
        if(freezeSprite) {
	        freezeSprite.SetActive(false);	
        }
        
        IsHurt = false;
        yield return new WaitForSeconds(contactDamageDisabledDuration);
        contactDamage.isActive = true;
      }

	  //Apply force x  and y.
	  public void FixedUpdate() { 
	      if(applyForce) {
	        actor.SetVelocityModifier(force, 0f);
	        actor.Rigidbody2D.velocity = force;
	        applyForce = false;
	      }
	  }

	  public void Update()
	  {
	  	if(deathDiving) {
	  		// The downward velocity is reapplied every frame, which keeps the dive at a steady 15
	  		// units per second. The collision check runs right after.
	  		actor.Rigidbody2D.velocity = new Vector2(0, -15);
	  		CheckDeathDiveCollision();
	  	}
	  }

	  //Called on death for the spinning.
	  private void DeathSpiral()
	  {
	    currentLerpTime = 0;
	    // Worked example: with 900 degrees, rev is ceil(2.5) = 3 and extraRemainder is 180, so
	    // DeathDelay splits delayBeforeDeath into three equal turns.
	    rev = Mathf.Ceil(randomDeathRotation/360);
	    OGrev = rev;
	    extraRemainder = randomDeathRotation % 360;
	    startRotation = transform.rotation;
	    rigidbody2D.fixedAngle = false;
	    StartCoroutine(DeathDelay());
	  }

	  //Death spiral logic
	  IEnumerator DeathDelay()
	  {
	  	// DeathDelay waits one frame, then runs each frame until delayBeforeDeath seconds of
	  	// scaled time have passed. Each frame it pushes the bat along deathVelocity, mirrored by
	  	// the attack direction, and sets its spin angle. When time runs out it calls Die. An
	  	// attack direction of 0 leaves no horizontal drift.
	  	yield return new WaitForEndOfFrame();
	    while(delayTimer < delayBeforeDeath) {
	      actor.Rigidbody2D.velocity = new Vector2(deathVelocity.x * directionAttackedFrom, deathVelocity.y);
	      actor.SetInputVelocityX(deathVelocity.x * directionAttackedFrom, deathVelocity.x);
	      delayTimer += EnhancedTime.DeltaTimeScaled;

	      currentLerpTime += EnhancedTime.DeltaTimeScaled;

	      //if (you go over the length of example curve or the lerptime, clamp it to the max of either.
	      if(currentLerpTime >= delayBeforeDeath / OGrev)
	      {       
	         // Clamping holds t at 1 on the frame that ends a turn, so each turn finishes at 360
	         // degrees before rev counts down.
	         currentLerpTime = delayBeforeDeath / OGrev;
	      }

	      float t = currentLerpTime / (delayBeforeDeath / OGrev);
	      
	      // When rev is 1 and a remainder exists, the angle eases with a sine curve instead of
	      // rising linearly. This branch never decrements rev, so it keeps running until the timer
	      // ends.
	      if(rev == 1 && extraRemainder > 0) {
	        t = Mathf.Sin(t * Mathf.PI * 0.5f);
	        angle = Mathf.Lerp(0, extraRemainder, t);
	        transform.eulerAngles = new Vector3(0,0, angle);
	      } else if(rev > 0){
	        angle = Mathf.Lerp(0, 360, t);
	        transform.eulerAngles = new Vector3(0,0,angle);
	        if(currentLerpTime >= delayBeforeDeath /OGrev) 
	        {     
	           currentLerpTime = 0f;
	           angle = 0f;
	           rev--;
	        }
	      }
	      yield return new WaitForEndOfFrame();	      
	    }
	    Die();
	  }

	  public void DeathDive() {
	  	// Removing CandyBatMove and zeroing horizontal input leaves only the downward velocity
	  	// acting on the bat.
	  	actor.StateCollection.Remove(actor.ValidStates[ActorStateType.CandyBatMove]);
	  	actor.Rigidbody2D.isKinematic = false;
	  	actor.SetInputVelocityX(0,0);
		actor.Rigidbody2D.velocity = new Vector2(0, -15);
		// The bat is turned nose-down: facing 1 rotates it to -90 degrees, and any other facing to
		// 90.
		if(actor.GetFacing() == 1)
		actor.transform.SetRotZ(-90);
		else
		actor.transform.SetRotZ(90);
		actor.AnimationController.Play("Hurt", false, true, false);
		deathDiving = true;
	  }

	  public void CheckDeathDiveCollision()
	  { 
	  	//2 Vectors of area to check
		Vector2 deathDiveTopLeft = new Vector2(actor.Collider2D.bounds.min.x - 1, actor.Collider2D.bounds.max.y + 1);
		Vector2 deathDiveBottomRight = new Vector2(actor.Collider2D.bounds.max.x + 1, actor.Collider2D.bounds.min.y - 1);

	    Collider2D[] colliders = Physics2D.OverlapAreaAll(deathDiveTopLeft, deathDiveBottomRight,
	                                                      LayerMask.GetMask(new string[] {"Terrain", "Enemy", "Attackable"}));
	    // Die only schedules destruction for the end of the frame. The loop therefore continues,
	    // and every overlapping collider other than the bat's own receives the hit.
	    foreach(Collider2D col in colliders) {

	    	if(col == null)
	    		continue;

	    	if(col != actor.Collider2D) {

	    		// A collider at exactly the bat's x keeps the default of -1.
	    		int direction = -1;
                //Figure our where it was hit from
                if((col as Collider2D).gameObject.transform.position.x < transform.position.x) 
                {
                      direction = -1;
                } else if((col as Collider2D).gameObject.transform.position.x > transform.position.x) 
                {
                      direction = (int)DirectionX.Right;
                }

                //Hurt Enemies
                  DamageEventArgs args = new DamageEventArgs();
                  args.AttackDirection = direction;
                  args.Object = gameObject;
                  args.DamageAmount = 3;
                  // The damage is sent as BounceDamage, so another candy bat killed by it starts
                  // its own death dive.
                  args.DamageType = DamageEventArgs.DamageTypes.BounceDamage;

                  ReactToDamage react = (col as Collider2D).gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                  if(react != null) 
                  {
                    react.React(args);
                  } 

                  actor.Rigidbody2D.isKinematic = true;
                  deathDiving = false;
                  actor.Rigidbody2D.velocity = Vector2.zero;
                  Die();
                

	    	}
	    }
	  }

	  //Die function
	  public void Die()
	  {
	    if(died) return;
	    died = true;
	    Game.IncreaseKilledEnemies();
	    
	    psm.Play("DeathParticle", transform);
	    Destroy(gameObject);
	  }

	 public bool IsHurt { get{return hurt;} set{hurt = value;}}

	 
}
