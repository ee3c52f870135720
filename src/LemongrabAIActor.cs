/*
 * Drives the boss, which stays hidden until the static activate flag is set. It then plays a
 * scripted intro with camera moves, dialogue and a health bar, and opens the fight with a slam
 * jump. After each attack, AttackExecuted starts a 1.8 second delay; when the delay ends, Update
 * weights the dash and slam chances by player distance and rolls nextAttack. A five-entry history
 * of attacks sets projectedNextAttack. A boss the save data records as defeated destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LemongrabAIActor : AIActor 
{
	private float attackTimer;
	
	[HideInInspector]
	public bool attackTimerOver;
	
	[HideInInspector]
	public Transform optimalPositionLeft;
	[HideInInspector]
	public Transform optimalPositionRight;
	
	[HideInInspector]
	public bool atLeftOptimalPos;
	[HideInInspector]
	public bool atRightOptimalPos;
	
	[HideInInspector]
	public Transform playerRef;
	bool playerRefSet;
	
	MoveProperties LGMoveProperties;
	Health health;
	
	[HideInInspector]
	public bool stuckInGround;
	
	private float attackRoll;
	private float attackDelay = 1.8f;
	private float longRangeDist = 5f;

	private float dashChance = 0.5f;
	private float slamChance = 0.5f;
	
	/// <summary>
	/// Newest entry first. It is seeded with five Slams, so the first check counts no dashes.
	/// </summary>
	private List<string> last5Attacks = new List<string>();
	
	public string nextAttack = string.Empty;
	public string projectedNextAttack = string.Empty;
	
	public bool activated = true;
	public static bool activate = false;
	
	public override void Awake()
	{
		// A boss already recorded as defeated removes itself; Start repeats the same check.
		if(GetComponent<GUID>() != null 
			&& GameSaveData.HasDefeatedBoss( GetComponent<GUID>().ID ) 
		  ) 
		{ 
			Destroy(gameObject); 
		}
		
		base.Awake();
		
		LGMoveProperties = GetComponent<MoveProperties>();
		health = GetComponent<Health>();
		AddState(new LemongrabIdle(this));
		AddState(new LemongrabMove(this, LGMoveProperties));
		for(int i=0; i < 5; i++)
		{
			last5Attacks.Add("Slam");
		}
		
		GameHUD.manager.NewCharacterLoaded += UpdatePlayerTarget;
		optimalPositionLeft = transform.FindChild("LGOptimalPosition1");
		optimalPositionRight = transform.FindChild("LGOptimalPosition2");
		
		// Unparenting keeps the optimal position markers fixed in the world while the boss moves.
		optimalPositionLeft.parent = null;
		optimalPositionRight.parent = null;
		
		HideModel();
		GetComponent<RenderCheck>().enabled = false;
	}
	
	public override void Start()
	{
		if(GetComponent<GUID>() != null 
			&& GameSaveData.HasDefeatedBoss( GetComponent<GUID>().ID ) 
		  ) 
		{ 
			Destroy(gameObject); 
		}
		base.Start();
	}

	public void ActivateLemongrab()
	{
		HideModel();
		StartCoroutine( IntroScriptedSequence() );
	}
	
	IEnumerator StartDoodleWizardDialogue()
	{		
		ResourceRequest request = Resources.LoadAsync("Prefabs/Tutorial/StoryModeIntro");
		yield return request;
		GameObject storyModeIntro = Instantiate(request.asset) as GameObject;
		storyModeIntro.SetActive(true);
		
		StoryModeIntro storyModeIntroBehavior = storyModeIntro.GetComponent<StoryModeIntro>();
		storyModeIntroBehavior.lemongrabActor = this;
		
		// Player movement and the HUD are suspended for the dialogue and restored when it
		// finishes.
		PlayerMove.pauseMovement = true;
		GameHUD.manager.HideAll();
		yield return StartCoroutine(DialogueSystem.Play("ADVLEMONGRAB", this));
		GameHUD.manager.ShowAll();
		PlayerMove.pauseMovement = false;
		
		Destroy(storyModeIntro, 1.0f); //wait a little while so audio keeps playing.
	}
	
	public void HideModel()
	{
		GameObject model = GetComponent<RenderCheck>().GameObjectsToDisable[0];
		model.SetActive(false);
	}
	
	public void ShowModel()
	{
		GameObject model = GetComponent<RenderCheck>().GameObjectsToDisable[0];
		model.SetActive(true);
		SetFacingLeft();
		AnimationController.Play("Chew", false, true, false);
		Audio.PlaySoundEffect("sfx_boss_lemongrab_chewLoop");
	}
	
	IEnumerator IntroScriptedSequence()
	{
		// The player reference is taken once from the active character; later swaps update it
		// through UpdatePlayerTarget.
		if(!playerRefSet)
		{
			playerRef = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
			playerRefSet = true;
		}
		
		GameHUD.manager.ShowCinemaBars(0.5f);
		Controls.manager.DisableAllControls();
		GameHUD.manager.CallFadeOutAllUI();
		CameraController.manager.SetNonPlayerTarget(transform.position, 1.0f);
		CameraController.manager.ZoomCameraTo(2.0f, 0.5f);
		SoundManager.PlayConnection("Boss1", false);
		
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(StartDoodleWizardDialogue());
		yield return new WaitForSeconds(1.0f);
		AnimationController.Play("Idle", false, true, false);
		GameObject healthBar = Instantiate(Resources.Load("Prefabs/UI/BossHealthBarLemongrab")) as GameObject;
		healthBar.GetComponent<BossHealthBar>().SetBoss(Transform);
		yield return new WaitForSeconds(1.0f);
		Audio.PlaySoundEffect("sfx_boss_lemongrab_yell2");
		AnimationController.Play("Point", false, true, false);
		yield return new WaitForSeconds(1.1f);
		AttackFrequencyCheck();
		activated = true;
		// Setting this stops Update from rolling a new attack until AttackExecuted restarts the
		// timer.
		attackTimerOver = true;
		// Idle goes underneath so the slam jump runs first, with idle below it.
		StateCollection.Push(ValidStates[ActorStateType.Idle]);
		StateCollection.Push( ValidStates[ActorStateType.LGSlamJump] );


		yield return new WaitForSeconds(0.4f);
		
		CameraController.manager.ZoomCameraTo(1.2f, 1.0f);
		CameraController.manager.SetNonPlayerTarget(playerRef.position, 0.3f);

		GameHUD.manager.HideCinemaBars(0.5f);
		Controls.manager.EnableAllControls();
		GameHUD.manager.CallFadeInAllUI();

		yield return new WaitForSeconds(0.3f);
		
		CameraController.manager.SetTarget(playerRef);
	}
	public override void Update()
	{			
		// The static flag lets other code start the fight; it is cleared at once so the intro runs
		// only once each time the flag is set.
		if(activate)
		{
			activate = false;
			ActivateLemongrab();
		}
		if(activated)
		{		
			if(!playerRefSet)
			{
				playerRef = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
				playerRefSet = true;
			}
			// attackTimerOver makes this fire once per delay. For example, an attack that finishes
			// at t=10 allows the next roll on the first frame after t=11.8.
			if(EnhancedTime.TimeAtBeginningOfFrame > attackTimer && !attackTimerOver)
			{
				attackTimerOver = true;
				AttackPositionalCheck();
				RollForNextAttack();
			}
		}
		base.Update();
	}
	
	public override void LateUpdate()
	{
		base.LateUpdate();
	}
	public void AttackFrequencyCheck()
	{
		// weight is 1 plus the number of Dashes in the history. With two dashes it is 3, so slam
		// gains 0.3 and Slam is projected; with one dash it is 2, so dash gains 0.2.
		float weight = 1;
		for(int i=0; i < last5Attacks.Count; i++)
		{
			if(last5Attacks[i] == "Dash")
			{
				weight +=1;
			}
		}
		if(weight >= 3)
		{
			IncreaseSlamChance(0.1f*weight); //weight determines how much dash goes down.
			projectedNextAttack = "Slam";
		}
		else if(weight < 3)
		{
			IncreaseDashChance(0.1f*weight);
			projectedNextAttack = "Dash";
		}
	}
	public void AttackPositionalCheck()
	{
		// At 5 units or more the dash chance gains 0.15; at any closer distance the slam chance
		// does.
		if(Vector3.Distance(playerRef.position, transform.position) >= longRangeDist)
		{
			IncreaseDashChance(0.15f);
		}
		else
		{
			IncreaseSlamChance(0.15f);
		}
	}
	public void RollForNextAttack()
	{
		// For example, after a long-range check dashChance is 0.65, so rolls below 0.65 pick Dash
		// and rolls above it pick Slam.
		attackRoll = Random.Range(0.0f, 1.0f);
		if(attackRoll < dashChance)
		{
			nextAttack = "Dash";
		}
		else if(attackRoll > dashChance)
		{
			nextAttack = "Slam";
		}
		if(nextAttack == string.Empty)
		{
			nextAttack = "Slam";
		}
			// The chosen attack goes to the front of the history and the oldest entry is dropped,
			// which keeps five entries.
			last5Attacks.Insert(0, nextAttack);
			last5Attacks.RemoveAt(last5Attacks.Count-1);
	}
	
	void CheckHealthPhase()
	{
		if(health.CurrentHitPoints/health.MaximumHitPoints < 0.5)
		{
		}
	}

	public void UpdatePlayerTarget(GameObject target)
	{
		playerRef = target.transform;
	}
	
	public void AttackExecuted()
	{
		attackTimerOver = false;
		// The next roll waits attackDelay seconds from now, and both chances return to even after
		// the frequency check.
		attackTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;
		AttackFrequencyCheck();
		dashChance = 0.5f;
		slamChance = 0.5f;
	}
	
	/// <summary>
	/// The two chances move in opposite directions and are clamped to 0..1. For example, 0.5 plus
	/// 0.6 gives dash 1 and slam 0.
	/// </summary>
	public void IncreaseDashChance(float num)
	{
		dashChance += num;
		slamChance -= num;
		dashChance = Mathf.Clamp01(dashChance);
		slamChance = Mathf.Clamp01(slamChance);
	}
	
	public void IncreaseSlamChance(float num)
	{
		dashChance -= num;
		slamChance += num;
		dashChance = Mathf.Clamp01(dashChance);
		slamChance = Mathf.Clamp01(slamChance);
	}
	
	private void OnDestroy()
	{
		// Unsubscribes so that the HUD manager stops calling back into a destroyed boss.
		GameHUD.manager.NewCharacterLoaded -= UpdatePlayerTarget;
	}
}
