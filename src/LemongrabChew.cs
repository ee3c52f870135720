/*
 * Boss state for chewing a swallowed character. On entry it loops the chew animation and damages
 * the captured character every damageInterval seconds until chewDuration ends, and each hit the
 * boss takes shortens that time. The captive is set through the SetChewTarget message. If
 * LastPlayerAlive arrives, the player can press B to hurt the boss, and the character is forced
 * back out; otherwise a swapper sprite rises from the spawn point. After the Spit clip ends the
 * state removes itself, and Exit restarts the boss's attack timer.
 */
using System;
using UnityEngine;

public class LemongrabChew : AIActorBehavior
{
	float chewTimer,
		  damageTimer;
	
	Health mHealth, //this health,
		   captureCharacterHealth;
	
	Transform charSpawnPoint;
	GameObject characterSwapper;
	tk2dSpriteAnimator swapperAnimator;
	
	bool moveCharacterSwapper,
		 finishingChew,
		 chewingLastPlayer;
		 
	ChewProperties properties;
	
	LemongrabAIActor LGActor;
	ScaleUpDown dummyBButton;
	
	string characterName;
	GameObject caughtCharacter;
	
	float characterSwapperMoveSpeed = 3;
		
	public LemongrabChew(Actor actor, ChewProperties properties)
	{
		Priority = 4;
		this.properties = properties;
		StateType = ActorStateType.LGChew;
		this.Actor = actor;
		LGActor = this.Actor as LemongrabAIActor;
		// Listeners are added once, when the state is built rather than in Enter, so they stay
		// subscribed between chews.
		Messenger.AddListener<GameObject>("SetChewTarget", CharacterCaught);
		Messenger.AddListener("LastPlayerAlive", LastPlayerBeingChewed);
		
		Messenger.MarkAsPermanent("SetChewTarget");
		Messenger.MarkAsPermanent("LastPlayerAlive");
		
		mHealth = this.Actor.GetComponent<Health>();
		characterSwapper = this.Actor.transform.FindChild("CharacterSwapper").gameObject;
		swapperAnimator = characterSwapper.GetComponent<tk2dSpriteAnimator>();
		charSpawnPoint = this.Actor.transform.FindChild("CharacterSpawnPoint"); //temporary point for characters to spawn.
		dummyBButton = this.Actor.GetComponentInChildren<ScaleUpDown>();
		// The B-button prompt and the swapper start hidden; they appear only while chewing the
		// last player or while spitting out.
		dummyBButton.gameObject.SetActive(false);
		characterSwapper.SetActive(false);
	}
	
	public override void Enter ()
	{
		moveCharacterSwapper = false;
		finishingChew = false;
		chewingLastPlayer = false;
		this.Actor.AnimationController.Play("Chew", false, true, true);
		// Both timers hold absolute times. With chewDuration 5 and damageInterval 1, entering at
		// t=20 puts the first damage after t=21 and the spit after t=25.
		chewTimer = properties.chewDuration + Time.time;
		damageTimer = properties.damageInterval + Time.time;
		// Unsubscribed in FinishChewing, so hits taken during the spit no longer shorten the chew.
		mHealth.OnTakeDamageEvent += DamageTaken;
		Audio.PlaySoundEffect("sfx_boss_lemongrab_chewloop");
		base.Enter();
	}
	
	public override void Exit ()
	{
		moveCharacterSwapper = false;
		finishingChew = false;
		captureCharacterHealth = null;
		
		LGActor.AttackExecuted();
		base.Exit();
	}
	
	public override void ProcessInput ()
	{
		if(chewingLastPlayer)
		{
			dummyBButton.gameObject.SetActive(true);
			// Each B press deals 1 point to the boss through its own ReactToDamage component.
			if(Controls.ButtonPressed(ControlButton.BButton))
			{
				DamageEventArgs eventArgs = new DamageEventArgs();
				eventArgs.AttackDirection = 0;
				eventArgs.DamageAmount = 1;
				eventArgs.HorizontalVelocity = 0;
				eventArgs.VerticalVelocity = 0;
				eventArgs.StunDuration = 0.25f;
				ReactToDamage reaction = Actor.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				if(reaction != null)		
				{
					reaction.React(eventArgs);
				}
			}
		}
		base.ProcessInput();
	}
	
	public override void Update ()
	{
		if(Time.time > damageTimer)
		{
			DamageEventArgs eventArgs = new DamageEventArgs();
			eventArgs.DamageAmount = properties.damageDealtPerChew;
			eventArgs.StunDuration = 0.1f;
			if(captureCharacterHealth != null)
			{
				captureCharacterHealth.TakeDamage(eventArgs);
			}
			damageTimer = Time.time + properties.damageInterval;
		}
		
		// finishingChew stops FinishChewing from running twice; LGReactToDamage also calls it
		// directly when the boss dies mid-chew.
		if(Time.time > chewTimer && !finishingChew)
		{
			FinishChewing();
		}
		
		if(moveCharacterSwapper)
		{
			characterSwapper.transform.Translate(Vector3.up * characterSwapperMoveSpeed * Time.deltaTime);
		}
		
		// The state leaves the stack once Spit has stopped playing.
		if(finishingChew && !Actor.AnimationController.IsClipPlaying("Spit"))
		{
			Actor.StateCollection.Remove(this);
		}
		
		base.Update();
	}
	
	private void DamageTaken(object sender, DamageEventArgs args)
	{
		// For example, with chewDurationReduction 0.5, four hits end the chew two seconds sooner.
		chewTimer -= properties.chewDurationReduction;
	}
	
	public void FinishChewing()
	{
		mHealth.OnTakeDamageEvent -= DamageTaken;
		this.Actor.AnimationController.Play("Spit", false, true, false);
		
		if(chewingLastPlayer)
		{
			Vector3 spawnPoint = charSpawnPoint.transform.position;
			spawnPoint.y += 3;
			Messenger.Broadcast<GameObject, bool, Vector3>("ForcedCharacterSwapIn", caughtCharacter, true, spawnPoint);
			if(caughtCharacter != null)
			{
				Actor characterActor = caughtCharacter.GetComponent<Actor>();
				if(characterActor != null)
				{
					// If the spat-out character has no hit points left, the game-over screen is
					// shown and the boss is deactivated; otherwise the character's Hurt state is
					// removed.
					if (characterActor.GetComponent<Health>().CurrentHitPoints <= 0)
					{
						BadServiceLocator.GetHotSwapWheel().ShowGameOverScreen();
						LGActor.activated = false; 
					}
					else if (characterActor.StateCollection.Contains(ActorStateType.Hurt))
					{
						characterActor.StateCollection.Remove(characterActor.ValidStates[ActorStateType.Hurt]);
					}
				}
			}
			if(dummyBButton != null)
			{
				dummyBButton.gameObject.SetActive(false);
			}
			chewingLastPlayer = false;
		}
		else
		{
			characterSwapper.transform.position = charSpawnPoint.transform.position;
			characterSwapper.SetActive(true);
			swapperAnimator.Play(characterName + "_SwapOut");
			moveCharacterSwapper = true;
		}
		

	  	finishingChew = true;

		Audio.PlaySoundEffect("sfx_boss_lemongrab_spitout");
	}
	
	public void CharacterCaught(GameObject character)
	{
		caughtCharacter = character;
		characterName = character.name;
		// Stripping "(Clone)" from the instance name gives the base name used for the SwapOut
		// animation clip.
		characterName = characterName.Replace("(Clone)", string.Empty);
		captureCharacterHealth = character.GetComponent<Health>();
	}
	
	public void LastPlayerBeingChewed()
	{
		chewingLastPlayer = true;
	}
}
