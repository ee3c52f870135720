/*
 * Drives a worm enemy's response to damage. React applies the hit to Health, switches off contact
 * damage, and queues a knockback force that FixedUpdate writes to the rigidbody on the next
 * physics step. A restartable StunTime coroutine later hands control back to the Move state and
 * the Wander behaviour. Freeze hits stop the worm and show an ice block parented to it. At zero
 * hit points, Bounce or Crush damage plays a splat animation, and any other type starts a timed
 * death spiral that spins the body, keeps it flying and damages the first other enemy it overlaps.
 * Every death path ends in Die, and isAlive makes later hits do nothing once death has begun.
 */
using UnityEngine;
using System.Collections;

public class WormReactToDamage : MonoBehaviour, ReactToDamage {
	
	private Health health;
	private ParticleSystemManager psm;
	private Actor actor;
	private ContactDamage contactDamage;
	
	private GameObject wormModel;
	
	private Animator splatAnim;
	
	/// <summary>
	/// Checked at the top of React and set false by both death branches, so hits after death has
	/// started change nothing.
	/// </summary>
	private bool isAlive = true;
	
	/// <summary>
	/// Total spin in degrees for the death spiral. The int overload of Random.Range is used, so the
	/// value is a whole number from 360 to 1079.
	/// </summary>
	private float randomDeathRotation;
	/// <summary>
	/// Length of the death spiral loop in DeathDelay, counted in EnhancedTime.DeltaTimeScaled
	/// units. It is also split evenly across the full turns.
	/// </summary>
	public float delayBeforeDeath;
	/// <summary>
	/// The x component is multiplied by directionAttackedFrom each frame, so the body flies away
	/// from the side the hit came from.
	/// </summary>
	public Vector2 deathVelocity;
	
	private float directionAttackedFrom = 0;
	
	/// <summary>
	/// After the stun ends, contact damage stays off for this many more seconds before StunTime
	/// switches it back on.
	/// </summary>
	private float contactDamageDisabledDuration = 0.75f;
	
	public bool hurt;

	private bool deathSpiraling;

	private GameObject freezeSprite;
	
	private float stunTime;
	
	/// <summary>
	/// React writes force and raises applyForce, and FixedUpdate consumes both once, so the
	/// knockback lands on a physics step rather than mid-frame.
	/// </summary>
	private Vector2 force = Vector2.zero;
	private bool applyForce;

	private float angle;
	
	private Quaternion startRotation;
	private float currentLerpTime;
	/// <summary>
	/// rev counts the turns still to play, and OGrev keeps the starting count so each turn gets an
	/// equal slice of delayBeforeDeath. extraRemainder is the leftover degrees past whole turns.
	/// </summary>
	private float rev, OGrev, extraRemainder;
	
	/// <summary>
	/// Never reset. This holds because DeathDelay only starts once, after isAlive has gone false.
	/// </summary>
	private float delayTimer;
	
	
	
	public void Awake() {
		actor = GetComponent<Actor>();
		health = GetComponent<Health>();
		// The effect is registered here so that every later psm.Play("DeathParticle", ...) call
		// finds it.
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
		splatAnim = transform.FindChild("NPC_Warm_Splat").GetComponent<Animator>();
		// The splat child stays hidden until DeathSquish swaps it in for the model.
		splatAnim.gameObject.SetActive(false);
		wormModel = transform.FindChild("Model").gameObject;
		contactDamage = this.GetComponentInChildren<ContactDamage>();
		
		randomDeathRotation = Random.Range(360, 1080);

		// The ice block is created once, parented to the actor and hidden. Freeze hits show it,
		// and the end of a stun or a death hides it again.
		freezeSprite = (GameObject)Instantiate(Resources.Load("GiantIceBlock"));
		freezeSprite.transform.parent = this.actor.transform;
		freezeSprite.transform.localPosition = Vector3.zero;
		freezeSprite.SetActive(false);
	}
		
	public void React(DamageEventArgs args) {
		if (isAlive) {
			bool stunRunning = IsHurt;
			IsHurt = true;
			health.TakeDamage(args);
			// Contact damage goes off on every hit. Only the end of StunTime turns it back on, so
			// a hit with no attack direction leaves it off.
			contactDamage.isActive = false;
			directionAttackedFrom = (float)args.AttackDirection;
			string[] damageSounds = {"sfx_npc_worm_hit1", "sfx_npc_worm_hit2", "sfx_npc_worm_hit3", "sfx_npc_worm_hit4", "sfx_npc_worm_hit5", "sfx_npc_worm_hit6"};
			Audio.PlaySoundEffect(damageSounds[UnityEngine.Random.Range(0, damageSounds.Length)]);
			// A zero AttackDirection skips knockback and stun entirely, and only damage, sound,
			// freeze and death handling apply.
			if (args.AttackDirection != 0) {
				actor.PauseState(ActorStateType.Move);
				rigidbody2D.velocity = Vector2.zero;

				// For example, HorizontalVelocity 5 from direction -1 with VerticalVelocity 3
				// gives force (-5, 3).
				force.x = args.HorizontalVelocity * directionAttackedFrom;
				force.y = args.VerticalVelocity;
				stunTime = args.StunDuration;


				if (force.x != 0 || force.y != 0) {
					applyForce = true;
				}



				if (stunTime != 0 || !stunRunning) {
					// Stopping by name before starting restarts the timer, so a second hit during
					// a stun resets the wait instead of running two coroutines. A zero stun leaves
					// a running stun alone.
					StopCoroutine("StunTime");
					StartCoroutine("StunTime");
				}
				
			}
			
			if(args.DamageType == DamageEventArgs.DamageTypes.Freeze) {
				// applyForce may still be set from the knockback branch, so the next FixedUpdate
				// writes this zero force and holds the worm in place.
				force= Vector2.zero;
				actor.Rigidbody2D.velocity = Vector2.zero;
				actor.SetInputVelocityX(0,0);
				actor.AnimationController.Pause();
				if(!freezeSprite.activeInHierarchy) freezeSprite.SetActive(true);
				freezeSprite.transform.position = this.actor.transform.position;
				// The block is scaled to twice the collider's width on both x and y.
				freezeSprite.transform.SetScale(this.actor.Collider2D.bounds.size.x * 2, this.actor.Collider2D.bounds.size.x * 2, 1);
				
			}
			// Bounce and Crush kills take the squash path. The check below catches every other
			// damage type, and its isAlive test keeps both paths from running on one hit.
			if(health.CurrentHitPoints == 0) {
                if (args.DamageType == DamageEventArgs.DamageTypes.BounceDamage || args.DamageType == DamageEventArgs.DamageTypes.Crush)
                {
                    if (isAlive)
                    {
                        StopCoroutine("StunTime");
                        psm.Play("DeathParticle", transform);
                        DeathSquish();
                        applyForce = false;
                        isAlive = false;
                        IsHurt = false;
                        contactDamage.isActive = false;
                        freezeSprite.SetActive(false);
                    }
				}
				
			}
			if(health.CurrentHitPoints == 0 && args.DamageType != DamageEventArgs.DamageTypes.BounceDamage && args.DamageType != DamageEventArgs.DamageTypes.Crush && isAlive) {
				StopCoroutine("StunTime");
				applyForce = false;
				psm.Play("DeathParticle", transform);
                DeathSpiral();
                isAlive = false;
                IsHurt = false;
                contactDamage.isActive = false;
                freezeSprite.SetActive(false);
			}
            
			
		}
		
	}
	
	/// <summary>
	/// Runs after stunTime seconds, using the value as of the latest restart. The actor is used as
	/// an AIActor with a Wander behaviour registered under AIBehavior.Wander.
	/// </summary>
	IEnumerator StunTime() {
			yield return new WaitForSeconds(stunTime);
			rigidbody2D.velocity = Vector2.zero;
			actor.SetVelocityModifier(Vector2.zero, 0.0f);
			AIActor aiActor = actor as AIActor;
			aiActor.ResumeState(ActorStateType.Move);
			(aiActor.ValidBehaviors[AIBehavior.Wander] as Wander).StartMove();
			if(freezeSprite) freezeSprite.SetActive(false);
			IsHurt = false;
			yield return new WaitForSeconds(contactDamageDisabledDuration);
			contactDamage.isActive = true;
			 
	}
	
	/// <summary>
	/// Sets both the velocity modifier and the rigidbody velocity to the queued force, then clears
	/// the flag so it applies for one step only.
	/// </summary>
	public void FixedUpdate() {
			if(applyForce) {
				actor.SetVelocityModifier(force, 0.0f);
				actor.Rigidbody2D.velocity = force;
				applyForce = false;
			}
	}

	private void DeathSpiral() {
		
		currentLerpTime = 0f;
		// Example: 900 degrees gives rev 3 and extraRemainder 180. 720 gives rev 2 and
		// extraRemainder 0.
		rev = Mathf.Ceil(randomDeathRotation / 360);
		
		
		OGrev = rev;
		extraRemainder = randomDeathRotation % 360;
		
		startRotation = transform.rotation;
		// Lets the rigidbody rotate so the eulerAngles writes in DeathDelay show.
		rigidbody2D.fixedAngle = false;
		deathSpiraling = true;
		// Started by name so CheckEnemyCollision can stop it with StopCoroutine("DeathDelay").
		StartCoroutine("DeathDelay");
	}
	
	private IEnumerator DeathDelay() {
		
		yield return new WaitForEndOfFrame();
		
		
		// Each frame re-pushes the fling velocity, advances both timers, spins the body and tests
		// for enemy contact, until delayTimer reaches delayBeforeDeath and Die is called.
		while(delayTimer < delayBeforeDeath) {
				
				actor.Rigidbody2D.velocity = new Vector2(deathVelocity.x  * directionAttackedFrom, deathVelocity.y);
				actor.SetInputVelocityX(deathVelocity.x  * directionAttackedFrom, deathVelocity.x);
				
				delayTimer += EnhancedTime.DeltaTimeScaled;
				
				currentLerpTime += EnhancedTime.DeltaTimeScaled;
				
				// Clamping keeps t at most 1. With delayBeforeDeath 1.5 and OGrev 3, each slice
				// lasts 0.5 and t = currentLerpTime / 0.5.
				if(currentLerpTime >= delayBeforeDeath / OGrev) {
					currentLerpTime = delayBeforeDeath / OGrev;
				}
				
				float t = currentLerpTime / (delayBeforeDeath / OGrev);
				
				
				
				// The final slice, when there is a remainder, eases t with a sine curve instead of
				// sweeping linearly. It never decrements rev, so it holds at t = 1 until the loop
				// ends.
				if(rev == 1 && extraRemainder > 0) {
					t = Mathf.Sin(t * Mathf.PI * 0.5f);
					angle = Mathf.Lerp(0, extraRemainder * 360, t);
					
					transform.eulerAngles = new Vector3(0,0,angle);
				}
				else
				if(rev > 0) {
					angle = Mathf.Lerp(0, 360, t);
					
					transform.eulerAngles = new Vector3(0,0,angle);
					
					// A finished full turn resets the slice timer and counts down rev, so the next
					// frame starts a new turn from 0.
					if(currentLerpTime >= delayBeforeDeath / OGrev) {
						currentLerpTime = 0;
						angle = 0;
						rev--;
					}
				}
				
				CheckEnemyCollision();
				
				yield return new WaitForEndOfFrame();
				
			}
			
		
		Die();
	}
	
	/// <summary>
	/// This checks the area around the worm for a collision with another enemy
	/// </summary>
	public void CheckEnemyCollision() {
		
		// The box is the collider bounds grown by half their extents on every side. Bounds x from
		// 0 to 2 (extents 1) give a box x from -0.5 to 2.5.
		Vector2 TL = new Vector2(actor.Collider2D.bounds.min.x - (actor.Collider2D.bounds.extents.x / 2), actor.Collider2D.bounds.max.y + (actor.Collider2D.bounds.extents.y / 2)); //Top Left
        Vector2 BR = new Vector2(actor.Collider2D.bounds.max.x + (actor.Collider2D.bounds.extents.x / 2), actor.Collider2D.bounds.min.y - (actor.Collider2D.bounds.extents.y / 2)); //Bottom Right
        
        Debug.DrawLine(TL, BR, Color.yellow);
        
		Collider2D[] hits = Physics2D.OverlapAreaAll(TL, BR, LayerMask.GetMask("Enemy"));
		
		foreach(Collider2D item in hits){
			
			// The worm's own collider is also on the Enemy layer, so it is skipped.
			if(item.gameObject != gameObject) {
				// An enemy at exactly the same x keeps the default -1.
				int dir = -1;
				
				if(item.gameObject.transform.position.x < transform.position.x) {
					dir = -1;
				}
				else if(item.gameObject.transform.position.x > transform.position.x) {
					dir = 1;
				}
				
				
				// Deal damage to the enemy that was hit
				
				DamageEventArgs damageArgs = new DamageEventArgs();
				damageArgs.AttackDirection = dir;
				damageArgs.Object = this.gameObject;
				damageArgs.DamageAmount = 3.0f;
				damageArgs.DamageType = DamageEventArgs.DamageTypes.Normal;
				
				// Only enemies with a component implementing ReactToDamage take the hit, but the
				// spiral ends either way.
				var reactToDamage = item.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				if(reactToDamage != null){
					reactToDamage.React(damageArgs);
				}
				
				// Stops the spiral loop so it does not reach its own Die call after this one.
				StopCoroutine("DeathDelay");
				
				Die();
				
				
				
			}
			
			
			
			
		}
		
	}
	
	public void DeathSquish() {
        wormModel.SetActive(false);
        splatAnim.gameObject.SetActive(true);
		// FinishSplat waits on this state, so the state name here and the one polled there must
		// match.
		splatAnim.Play("Worm_Splat");
		Audio.PlaySoundEffect("sfx_npc_worm_squash");
		StartCoroutine(FinishSplat());
	}
	
	private IEnumerator FinishSplat() {
		// Polls layer 0 every frame and calls Die once the animator has left the Worm_Splat state.
		yield return null;
		while(splatAnim.GetCurrentAnimatorStateInfo(0).IsName("Worm_Splat")) {
			yield return null;
		}
		Die();
	}
	
	public void Die() {
		Audio.PlaySoundEffect("sfx_npc_worm_death");
		// Every death path calls Die, so the kill counter and death sound come only from here.
		Game.IncreaseKilledEnemies();
		psm.Play("DeathParticle", transform);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Wraps the public field hurt, so Inspector edits and interface writes share one value.
	/// </summary>
	public bool IsHurt { get { return hurt; } set { hurt = value; } }
	
}
