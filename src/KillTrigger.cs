/*
 * Kills any Actor that enters this trigger by sending lava damage equal to its maximum hit points.
 * It then respawns a character other than Flame Princess at its last valid position through the
 * hot swap wheel.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour 
{
	public void OnTriggerEnter2D(Collider2D hit)
	{
		// Colliders without an Actor on the collider's own object are ignored.
		Actor actor = hit.GetComponent<Actor>();
		
		if (actor == null)
		{
			return;
		}


		Health health =  hit.GetComponent<Health>();
		
		ReactToDamage reaction = (ReactToDamage)hit.GetComponent(typeof(ReactToDamage));
		if (reaction != null && health != null)
		{
			// Cleared before the damage is sent, so it is already false when React handles the
			// fatal hit.
			health.AllowSwapOnDeath = false;
			DamageEventArgs args = new DamageEventArgs();

			//make damage so actor is instantly killed
			args.DamageAmount = health.MaximumHitPoints;
			args.DamageType = DamageEventArgs.DamageTypes.Lava;
			
			args.StunDuration = .1f;
			args.AttackDirection = 1;	//no real need to set but let's not feel dirty
			//set velocity so we can have invinclimaready perform vel.magnitude fucntionality
			args.HorizontalVelocity = 1;
			args.VerticalVelocity = 1;
			
			//let us know this happened
			args.Object = gameObject;
			
			reaction.React(args);
		}
		
		if (actor.isCharacterActor)
		{
			CharacterActor character = actor as CharacterActor;
			
			if (character != null)
			{
				//only swap out the character if its not flame itself
				if (character.characterName != CharacterName.FlamePrincess)
				{
					// Invincible characters are neither swapped out nor respawned. Both coroutines
					// run on this trigger, so deactivating or destroying its object stops them.
					if(!health.IsInvincible)
					{
						//kill og character
						//hide current character
						//get the stored log screen position
						Vector2 logScreenPos = actor.GetLastValidPosition;
						//hide charcter
						StartCoroutine(BadServiceLocator.GetHotSwapWheel().ForceSwapOut(health.gameObject));
						//spawn at stored position
						StartCoroutine(BadServiceLocator.GetHotSwapWheel().ForceSwapInAt(logScreenPos));			
					}
				}
			}
			else
			{
				Debug.LogError("This actor is marked as a CharacterActor but is not a Character Actor", actor.gameObject);
			}
		}
	}
}
