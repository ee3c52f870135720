/*
 * Drives the giant boss. An intro coroutine, started by the static activate flag, stages camera,
 * dialogue and a walk-in, then enables attacks. After that, Update rolls the next attack whenever
 * the attack timer runs out. The weights are shaped by the last five attacks, and bounce and laser
 * counters can force a slide. Attack behaviors call AttackExecuted when they end, which restarts
 * the timer and reweighs the odds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantGunterAIActor : AIActor
{
	/// <summary>
	/// Static trigger: when something sets it to true, the next Update clears it and starts the
	/// intro once.
	/// </summary>
	public static bool activate = false;

	public float attackDelay = 4.0f;

	private float attackTimer;
	[HideInInspector]
	public bool attackTimerOver;
	private float attackRoll;
	private float longRangeDist = 5.0f;
	private float slideChance = 0.5f;
	private float laserChance = 0.5f;
	
	/// <summary>
	/// Most recent attack first, always five entries. Awake seeds it with five Slides.
	/// </summary>
	private List<string> last5Attacks = new List<string>();
	public string nextAttack = string.Empty;
	public string projectedNextAttack = string.Empty;
	[HideInInspector]
	public Transform playerRef;
	private bool playerRefSet;
	
	private MoveProperties LGMoveProperties;
	
	public float introSequenceDuration = 15;
	
	public Health health;

	[HideInInspector]
	public bool stuckInGround;
	
	public bool activated;
	public bool isPursuingPlayer;
	
	private int timesBouncedOn;
	private int timesFiredLaser;
	
	public IcicleHazardBoss icicleCreator;
	
	//Choices include Laser, Slide

	public override void Awake()
	{
		// A boss saved as defeated is destroyed. Destroy takes effect at the end of the frame, so
		// the rest of Awake still runs.
		if (GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(GetComponent<GUID>().ID))
		{
			Destroy(gameObject);
		}

		base.Awake ();

		GameObject iSpawner = GameObject.Find ("IcicleSpawner");
		if (iSpawner)
		{
			icicleCreator = iSpawner.GetComponent<IcicleHazardBoss> ();
		}
		else
		{
			// If the spawner is not in the scene yet, a coroutine looks for it again every frame
			// until it is found.
			StartCoroutine ("FindIcleSpawner");
		}

		LGMoveProperties = GetComponent<MoveProperties>();
		health = GetComponent<Health>();
		
		this.AddAIBehavior(new GiantGunterIdle(this));
		this.AddAIBehavior(new GiantGunterMove(this, LGMoveProperties));
		
		for(int i=0; i<5; i++)
		{
			last5Attacks.Add ("Slide");
		}
		
		((BoxCollider2D)Collider2D).size = new Vector2 (2.89f, 4.85f);
		((BoxCollider2D)Collider2D).center = new Vector2(-0.34f, 0.0f);

		BoxCollider2D CD = transform.FindChild("ContactDamage").GetComponent<BoxCollider2D> ();
		CD.size = new Vector2 (3.36f, 4.19f);
		CD.center = new Vector2 (0.0f, -0.21f);
		CD.transform.localPosition = new Vector3 (-0.334f, -0.2545f);
		
		// Keeps playerRef on the current character. OnDestroy removes this handler.
		GameHUD.manager.NewCharacterLoaded += UpdatePlayerTarget;
	}

	public override void Start()
	{
		if (GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(GetComponent<GUID>().ID))
		{
			Destroy(gameObject);
			return;
		}

		base.Start();
	}

	IEnumerator FindIcleSpawner()
	{
		while (icicleCreator == null)
		{
			GameObject icicleCreatorOBJ = GameObject.Find("IcicleSpawner");
			
			if (icicleCreatorOBJ)
			{
				icicleCreator = icicleCreatorOBJ.GetComponent<IcicleHazardBoss>();
			}
			yield return null;
		}
	}
	
	public void ActivateGunter()
	{
		StartCoroutine (IntroScriptedSequence ());
	}

	public void DestroyLooseIcicles()
	{
		if(icicleCreator != null)
			icicleCreator.DestroyLooseIcicles();
	}

	public void DestroyAllInactiveIcicles()
	{
		if (icicleCreator != null)
			icicleCreator.DestroyAllInactiveIcicles();
	}

	public void EmptyIcicleQueue()
	{
		if (icicleCreator != null)
			icicleCreator.EmptyIcicleQueue();
	}

	public void PickRandomIcicleDrop(float xPos, bool canStickInGround)
	{
		if (icicleCreator != null)
			icicleCreator.PickRandomIcicleDrop(xPos, canStickInGround);
	}

	IEnumerator StartDoodleWizardDialogue()
	{
		// Instantiate
		ResourceRequest request = Resources.LoadAsync ("Prefabs/Tutorial/StoryModeIntro");
		yield return request;
		GameObject storyModeIntro = Instantiate (request.asset) as GameObject;
		storyModeIntro.SetActive (true);
		storyModeIntro.GetComponent<StoryModeIntro> ().gunterActor = this;
		
		PlayerMove.pauseMovement = true;
		GameHUD.manager.HideAll ();
		
		yield return StartCoroutine (DialogueSystem.Play ("ADVGUNTER", this));
		
		PlayerMove.pauseMovement = false;
		
		// destroy
		Destroy (storyModeIntro, 1);
	}
	
	IEnumerator IntroScriptedSequence()
	{
		if (icicleCreator != null)
		{
			icicleCreator.InstantiateIcicles();
		}

		// playerRef is resolved once here or in Update; after that only NewCharacterLoaded
		// replaces it.
		if (!playerRefSet)
		{
			playerRef = GameObject.FindWithTag ("Player").transform;
			playerRefSet = true;
		}
		
		SetFacingRight ();
		BehaviorCollection.Push (ValidBehaviors [AIBehavior.GiantGunterIdle]);
		
		GameHUD.manager.HideAll ();
		GameHUD.manager.ShowCinemaBars (2.0f);
		Controls.manager.DisableAllControls ();
		GameHUD.manager.CallFadeOutAllUI ();
		
		CameraController.manager.SetNonPlayerTarget (transform.position, 7.0f);
		CameraController.manager.ZoomCameraTo (0.9f, 0.01f);
		
		AnimationController.Play ("Idle", false, true);
		SoundManager.PlayConnection ("Boss1");
		
		yield return new WaitForSeconds (5.0f);
		
		yield return StartCoroutine (StartDoodleWizardDialogue ());
		yield return new WaitForSeconds (0.5f);
		
		BehaviorCollection.Push (ValidBehaviors [AIBehavior.GiantGunterMove]);
		((GiantGunterMove)ValidBehaviors [AIBehavior.GiantGunterMove]).MoveRight ();
		
		StartCoroutine ("ShakeWithEachStepIntroSequence");
		
		Transform mainCam = GameObject.FindWithTag ("MainCamera").transform;
		
		// The boss walks right until it is within 1 unit of the camera's x position, then the
		// camera locks onto it.
		while (Mathf.Abs (transform.position.x - mainCam.position.x) > 1)
		{
			yield return new WaitForEndOfFrame ();
		}
		
		CameraController.manager.SetTarget (this.transform);
		GameHUD.manager.ShowUpperLeft ();
		GameObject healthBar = Instantiate (Resources.Load ("Prefabs/UI/BossHealthBarGunter")) as GameObject;
		healthBar.GetComponent<BossHealthBar> ().SetBoss (this.transform);
		
		yield return new WaitForSeconds (2.833f);
		
		StopCoroutine ("ShakeWithEachStepIntroSequence");
		((GiantGunterMove)ValidBehaviors [AIBehavior.GiantGunterMove]).StopMove ();
		AnimationController.Play ("IntroYell", false, true);
		Audio.PlaySoundEffect ("sfx_boss_gunter_scream");
		
		yield return new WaitForSeconds (2.166f);
		
		// Sets the first odds before activated lets Update start rolling attacks.
		AttackFrequencyCheck ();
		activated = true;
		attackTimerOver = true;
		
		// The first attack after the intro is always a Slide, pushed directly rather than rolled.
		BehaviorCollection.Push (ValidBehaviors [AIBehavior.GiantGunterSlide]);
		yield return new WaitForSeconds (0.4f);
		
		CameraController.manager.ZoomCameraTo (1.0f, 1.0f);
		CameraController.manager.SetNonPlayerTarget (playerRef.position, 0.3f);
		
		GameHUD.manager.HideCinemaBars (0.5f);
		
		Controls.manager.EnableAllControls ();
		GameHUD.manager.CallFadeInAllUI ();
		GameHUD.manager.ShowAll ();
		
		yield return new WaitForSeconds (0.3f);

		CameraController.manager.SetTarget (playerRef);
	}
	
	IEnumerator ShakeWithEachStepIntroSequence()
	{
		float shakeStrength = 0.25f;
		
		// Stops once activated is set, or earlier through the explicit StopCoroutine call. Shake
		// strength rises 0.166 per step (0.25, 0.416, 0.582, and so on) and is capped at 1.5.
		while (!activated)
		{
			
			yield return new WaitForSeconds (0.791666f);
			
			shakeStrength += 0.166f;
			shakeStrength = Mathf.Clamp (shakeStrength, 0.0f, 1.5f);
			
			CameraController.manager.ShakeCamera (shakeStrength, 0.5f);

			string[] clips = new string[]
			{
				"sfx_boss_gunter_footstep1",
				"sfx_boss_gunter_footstep2"
			};

			Audio.PlaySoundEffect (clips[Random.Range (0, clips.Length)]);
		}
	}
	
	public override void Update()
	{

		if (activate)
		{
			activate = false;
			ActivateGunter();
		}

		if (activated)
		{
			if (!playerRefSet)
			{
				playerRef = GameObject.FindWithTag("Player").transform;
				playerRefSet = true;
			}
		
			// attackTimerOver stays true after the roll until AttackExecuted clears it, so there
			// is only one roll per attack cycle.
			if (EnhancedTime.TimeAtBeginningOfFrame > attackTimer && !attackTimerOver)
			{
				attackTimerOver = true;
				RollForNextAttack ();
			}
		}
		
		base.Update ();
	}
	
	public override void LateUpdate()
	{
		base.LateUpdate ();
	}
	
	/// <summary>
	/// Counts lasers among the last five attacks and shifts the odds. With 1 laser, laserChance
	/// rises by 0.4, to 0.9 from 0.5, and slide falls to 0.1. With 3 lasers, slide rises by 0.3,
	/// leaving laser at 0.2. It assumes both chances were just reset to 0.5, as AttackExecuted does
	/// and the initial values provide.
	/// </summary>
	public void AttackFrequencyCheck()
	{
		//check last 5 moves
		int lasersUsed = 0;
		
		for(int i=0; i<last5Attacks.Count; i++)
		{
			if (last5Attacks [i] == "Laser") 
				lasersUsed++;
		}
		
		if (lasersUsed >= 3)
		{
			IncreaseSlideChance (0.1f * lasersUsed);
			projectedNextAttack = "Slide";
		}
		else if (lasersUsed < 3)
		{
			IncreaseLaserChance (0.1f * (5 - lasersUsed));
			projectedNextAttack = "Laser";
		}
	}
	
	/// <summary>
	/// A roll at or below laserChance picks Laser. More than four bounces, or any laser fired since
	/// the last roll, forces Slide. Because the laser's Exit counts a firing, a laser is always
	/// followed by a slide.
	/// </summary>
	public void RollForNextAttack()
	{
		isPursuingPlayer = false;
		attackRoll = UnityEngine.Random.Range (0.0f, 1.0f);
		
		if (attackRoll <= laserChance)
		{
			nextAttack = "Laser";
		}
		else if (attackRoll > laserChance)
		{
			nextAttack = "Slide";
		}

		if (timesBouncedOn > 4)
		{
			timesBouncedOn = 0;
			nextAttack = "Slide";
		}

		if (timesFiredLaser > 0)
		{
			timesFiredLaser = 0;
			nextAttack = "Slide";
		}
		
		// Inserting at the front and dropping the last entry keeps the history at exactly five.
		last5Attacks.Insert (0, nextAttack);
		last5Attacks.RemoveAt (last5Attacks.Count - 1);
	}
	
	public void UpdatePlayerTarget(GameObject target)
	{
		playerRef = target.transform;
	}
	
	/// <summary>
	/// The next roll happens attackDelay seconds after the attack ends. The odds are reset to even
	/// before they are reweighed.
	/// </summary>
	public void AttackExecuted()
	{
		attackTimerOver = false;
		attackTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;
		laserChance = 0.5f;
		slideChance = 0.5f;
		
		AttackFrequencyCheck ();
	}
	
	public void IncreaseLaserChance(float num)
	{
		laserChance += num;
		slideChance -= num;
		laserChance = Mathf.Clamp01 (laserChance);
		slideChance = Mathf.Clamp01 (slideChance);
	}
	
	public void IncreaseSlideChance(float num)
	{
		laserChance -= num;
		slideChance += num;
		laserChance = Mathf.Clamp01 (laserChance);
		slideChance = Mathf.Clamp01 (slideChance);
	}

	public void GunterBouncedOn()
	{
		timesBouncedOn += 1;
	}

	public void GunterFiredLaser()
	{
		timesFiredLaser += 1;
	}
	
	void OnDestroy()
	{
		GameHUD.manager.NewCharacterLoaded -= UpdatePlayerTarget;
	}
}
