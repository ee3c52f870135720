/*
 * Handles hits on a bug bat. React applies damage through Health and queues a one-shot knockback
 * that FixedUpdate writes to the Rigidbody2D. It also starts the StunTime coroutine, which later
 * restores movement, the Idle behaviour and contact damage. A Freeze hit also stops the bat and
 * shows an ice block made in Awake. Reaching zero hit points plays a death sound and destroys the
 * bat at once.
 */
using UnityEngine;
using System.Collections;

public class BugBatReactToDamage : MonoBehaviour, ReactToDamage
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
	  /// <summary>
	  /// Contact damage stays off for this many seconds after the stun ends.
	  /// </summary>
	  private float contactDamageDisabledDuration = 0.75f;
	  
	  private float randomDeathRotation;
	  public float delayBeforeDeath;
	  public Vector2 deathVelocity;
	  private float directionAttackedFrom;
	  public bool hurt;
	  private GameObject freezeSprite;
	  //Stun variable.
	  private float stunTime;

	  private bool applyForce;

	  public void Awake()
	  {
	    actor = GetComponent<Actor>();
	    aiActor = GetComponent<AIActor>();
	    health = GetComponent<Health>();
	    psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
	    psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
	    contactDamage = GetComponentInChildren<ContactDamage>(); 
	    randomDeathRotation = Random.Range(360,1080);
	    // The ice block is made once per bat, parented to it and hidden until a Freeze hit.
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
		    
		    if(args.AttackDirection != 0) {

		      actor.PauseState(ActorStateType.Move);
		      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		      // Knockback points away from the attacker: with HorizontalVelocity 8 and
		      // AttackDirection -1, force.x is -8. It is written in the next FixedUpdate, not
		      // here.
		      force.x = args.HorizontalVelocity * directionAttackedFrom;
		      force.y = args.VerticalVelocity;
		      stunTime = args.StunDuration;

		      if(force.x != 0 || force.y != 0)
		      	applyForce = true;

		      if(stunTime != 0 || !stunRunning) {
		        // Stopping by name first restarts the stun timer on repeated hits instead of
		        // leaving two timers running. A zero stun leaves a running stun alone.
		        StopCoroutine("StunTime");
		        StartCoroutine("StunTime");
		      }
		    }

		    if(args.DamageType == DamageEventArgs.DamageTypes.Freeze) {
		    	// Clearing force means a knockback queued by this same hit is applied as zero
		    	// velocity, so the frozen bat stays in place.
		    	force = Vector2.zero;
		    	actor.Rigidbody2D.velocity = Vector2.zero;
		    	actor.SetInputVelocityX(0,0);
		    	actor.AnimationController.Pause();
				if(!(freezeSprite.activeInHierarchy))
					freezeSprite.SetActive(true);
				freezeSprite.transform.position = actor.transform.position;
				freezeSprite.transform.SetScale(actor.Collider2D.bounds.size.x * 2, actor.Collider2D.bounds.size.x * 2 , 1);
		    	// The block is sized to twice the collider's width on both axes. Removing Idle
		    	// keeps the AI from acting until StunTime pushes it back.
		    	aiActor.BehaviorCollection.Remove(aiActor.ValidBehaviors[AIBehavior.Idle]);
		    }

		    // Death is checked after the knockback and freeze handling, so a killing blow still
		    // sets those up before Die destroys the object.
		    if(health.CurrentHitPoints == 0) { 
		      string[] clips = {"sfx_npc_batbug_death2", "sfx_npc_batbug_death1"};
			  Audio.PlaySoundEffect(clips[Random.Range(0, clips.Length)]);
		      contactDamage.isActive = false;
		      IsHurt = false;
		      isAlive = false;
		      Die();
		    }
		}
	  }

	  //Stuns.
	  IEnumerator StunTime() {
        yield return new WaitForSeconds(stunTime); 
        actor.SetVelocityModifier(Vector2.zero, 0f);
        actor.ResumeState(ActorStateType.Move);
        aiActor.BehaviorCollection.Push(aiActor.ValidBehaviors[AIBehavior.Idle]);
        freezeSprite.SetActive(false);
        IsHurt = false;
        yield return new WaitForSeconds(contactDamageDisabledDuration);
        contactDamage.isActive = true;
      }

	  //Apply force x  and y.
	  public void FixedUpdate()
	  { 
	      // applyForce turns the knockback into a one-time velocity set in the first physics step
	      // after React.
	      if(applyForce) {
	        actor.SetVelocityModifier(force, 0f);
	        actor.Rigidbody2D.velocity = force;
	        applyForce = false;
	      }
	  }

	  //Die function
	  public void Die()
	  {
	    Game.IncreaseKilledEnemies();
	    psm.Play("DeathParticle", transform);
	    Destroy(gameObject);
	  }

	  public bool IsHurt { get{return hurt;} set{hurt = value;}}

	 
}
