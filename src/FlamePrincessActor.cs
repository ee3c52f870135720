/*
 * Runs the fire character's rage meter and rage mode on top of the shared CharacterActor state
 * machine. Hits add a fixed fraction to currentEnrage through IncreaseCharge, and each gain holds
 * off decay until enrageDecayTimer passes. Update drains the bar, starts rage once the bar reaches
 * 1 and stops it once the bar is back at 0. Rage starts through SetUpEnrage, either at once or
 * after the GUI button calls EnrageButtonPressed, and always ends in FinallyStartEnrage, which
 * swaps in rage animations, speed, invincibility and layer-wide enemy collision ignoring;
 * StopEnrage reverses each of these. While she is enraged, every frame deals contact damage and
 * may fire a fireball, and the GUI is refreshed from currentEnrage and currentMultipler every
 * frame.
 */
using UnityEngine;
using System.Collections;

public class FlamePrincessActor : CharacterActor
{
    //NEW green variables
    public bool enraged;
    /// <summary>
    /// Used only outside rage by UpdateMultiplier, which splits the bar into this many bands and
    /// adds one multiplier step per band.
    /// </summary>
    public float maxNonEnragedMultiplier; //How big of a multiplier can the metter give before ragine 
    /// <summary>
    /// While enraged, UpdateMultiplier uses this value as both the multiplier and its cap.
    /// </summary>
    public float enragedDamageMultipler; //How big of a multiplier will be give during rage

    public bool hitsOrDamage; //if it will be based on hits given or damge taken
    public float hitsToFillBar; //used if you chose hitsOrDamage TRUE

    /// <summary>
    /// Replaces hitsToFillBar from unlock level 1 upward; Start turns it into percentagePerHit, so
    /// 18 hits give about 0.0556 of the bar each.
    /// </summary>
    public float hitsToFillBarLevel1 = 18; //used if you chose hitsOrDamage TRUE + new unlock
    public float hitsToFillBarLevel5 = 10; //used if you chose hitsOrDamage TRUE + new unlock

    public float damageToFillBar; //used if you chose hitsOrDamage FALSE 

    public bool allowManualEnrage; //should the player push a button to start the enrage?
    /// <summary>
    /// DecayCharge multiplies this by EnhancedTime.DeltaTimeScaled and applies it only outside
    /// rage.
    /// </summary>
    public float decayRatePerFrame; //how fast the enrage bar will decay per frame

    public float decayDelay; //how long it will take before the enrage bar begins decaying
    public float enrageDuration; //how long the player is in enraged mode
    /// <summary>
    /// Stops decay only while she is not enraged; during rage the bar always drains so that rage
    /// can end.
    /// </summary>
    public bool doNotDecayEnrage;

    /// <summary>
    /// Set by FinallyStartEnrage from enrageDuration; the worked example is there.
    /// </summary>
    private float decayRateWhileEnraged; //How fast the charge will decay while the player is enraged

    //private
    private ParticleSystemManager particleManager;

    /// <summary>
    /// Bar fill as a 0..1 fraction: reaching 1 starts rage and reaching 0 ends it.
    /// </summary>
    private float currentEnrage; //how much enrage does the player have
    private float currentMultipler; //the current multipler double, if any
    private float currentMaxMultiplier; //the current max multiplier

    /// <summary>
    /// Each gain clears this, and Update sets it again once enrageDecayTimer has passed.
    /// </summary>
    private bool allowEnrageDecay; //has gotten hit, doing damamge, collected a FB.. then it will comence decaying enrage
    private float enrageDecayTimer;  //countder when to wait before reactivating allowEnrageDecay

    private float percentagePerHit, percentagePerDamage; //how much enrage to add per hit or damage

    /// <summary>
    /// Makes SetUpEnrage run once per full bar; only StopEnrage clears it.
    /// </summary>
    private bool settingUpEnrage; //clicked the button and starting the enraged process
    private EnrageGUI GUIEnrage;

	private Health health;

    //Enraged Attack
    GameObject fireballObj;
    FlamePrincessProjectileAttackProperties projectileAttackProperties;
    /// <summary>
    /// Minimum gap between rage fireballs, measured against EnhancedTime.TimeAtBeginningOfFrame.
    /// </summary>
    float enragedRateOfFire = .1f;
    float enragedFireTimer;

    /// <summary>
    /// The overlap query writes at most five colliders, so any further overlapping enemies are not
    /// hit in that frame.
    /// </summary>
    Collider2D[] contactDamageHits = new Collider2D[5]; //keep track of who we are damaging and stop when we stop colliding with them




    //Callbacks
    public override void Awake()
    {
        // Registers the idle, falling and hurt states; the hurt state also receives
        // extraKnockbackOnDamageTaken as extra launch velocity.
        AddState(new FlamePrincessIdle(this));
        AddState(new FlamePrincessFalling(this));
        AddState(new FlamePrincessHurt(this, extraKnockbackOnDamageTaken));

		ApplyHealthUpgrades ();  //apply health upgrades before we initialize the player 

        base.Awake(); //always do this when overriding Awake
    }

    public override void Start()
    {
        //must do this so the state list is created
        base.Start();

		GUIEnrage = GameHUD.manager.enrangeBar.GetComponent<EnrageGUI>(); 

        // The sibling projectile properties supply both the prefab and the launch settings for
        // rage fireballs.
        fireballObj = GetComponent<FlamePrincessProjectileAttackProperties>().standardProjectile;
        projectileAttackProperties = GetComponent<FlamePrincessProjectileAttackProperties>();
        // Manual rage waits for this button's OnDown, which starts rage through
        // EnrageButtonPressed.
        GUIEnrage.enragedButton.OnDown += EnrageButtonPressed;

		health = GetComponent<Health> ();

        // Idle is pushed as the base state once base.Start has built the state list.
        StateCollection.Push(ValidStates[ActorStateType.Idle]);

		// The highest matching level wins. Level 5 and up uses hitsToFillBarLevel5 (10 by default,
		// 0.1 per hit), levels 1 to 4 use hitsToFillBarLevel1 (18 by default), and level 0 uses
		// hitsToFillBar.
		if (Unlocks.GetLevelForCharacter(CharacterName.FlamePrincess) >= 5) {
			percentagePerHit = 1f / hitsToFillBarLevel5;  //Did in place of the hitsToFillBar
		} else if (Unlocks.GetLevelForCharacter(CharacterName.FlamePrincess) >= 1) {
			percentagePerHit = 1f / hitsToFillBarLevel1;  //Did in place of the hitsToFillBar
		} else {
			percentagePerHit = 1f / hitsToFillBar; //defualt
		}

        // A zero setting divides to positive infinity, so a single gain fills the bar.
        percentagePerDamage = 1f / damageToFillBar;

        // The rage effects are registered once here, then played, looped or paused by name in
        // FinallyStartEnrage and StopEnrage.
        particleManager = ScriptableObject.CreateInstance<ParticleSystemManager>();
        particleManager.RegisterEffect("FlamePrincess_RAGE_Appear_ParticleSystem", ParticleSystemManager.ParticleTypes.PlayerCharacters);
        particleManager.RegisterEffect("FlamePrincess_RAGE_LOOPING_ParticleSystem", ParticleSystemManager.ParticleTypes.PlayerCharacters);
    }

    public void OnDisable()
    {
        base.OnDisable();
        if (enraged)
        {
            StopEnrage();
        }

        // Drops every state above priority 0 and shows Idle, so no hurt or attack state remains
        // when the object is re-enabled.
        StateCollection.ClearExceptPriority0();
        AnimationController.Play("Idle", false, true, false);
    }

	public override void ApplyHealthUpgrades()
	{
		// The flag makes the bonus apply once, however many times this method is called.
		if (!appliedHealthUpgrades) {

			//Stops us from using our function again
			appliedHealthUpgrades = true;

			Health _Health = GetComponent<Health> ();

			//Set Health based on Level Unlocks
			if (Unlocks.GetLevelForCharacter (CharacterName.FlamePrincess) >= 4) {
				_Health.SetMaximumHealth (10f);
				_Health.SetHealth (_Health.MaximumHitPoints);
			} else if (Unlocks.GetLevelForCharacter (CharacterName.FlamePrincess) >= 2) {
				_Health.SetMaximumHealth (8f);
				_Health.SetHealth (_Health.MaximumHitPoints);	
			}
		}
	}

    public override void Update()
    {
		
        // Decay runs before the timer check below, so after a gain the drain resumes on the first
        // frame after the one where enrageDecayTimer has passed.
        if (allowEnrageDecay)
        {
            // Outside rage, doNotDecayEnrage can freeze the bar; during rage the bar always
            // drains.
            if (!doNotDecayEnrage || enraged)
            {
                if (currentEnrage > 0)
                {
                    DecayCharge();
                }
            }
        }

        // Once the delay from the last gain has passed, decay stays unlocked until the next gain.
        if (EnhancedTime.TimeAtBeginningOfFrame > enrageDecayTimer)
        {
            allowEnrageDecay = true;
        }

        // settingUpEnrage keeps a full bar from calling SetUpEnrage again every frame while a
        // manual button press is still pending.
        if(currentEnrage >= 1 && !settingUpEnrage)
        {
            SetUpEnrage();
        }
        else if (currentEnrage <= 0 && enraged)
        {
            // Rage ends only when it is active and the bar has drained to zero.
            StopEnrage();
        }

        if (enraged)
        {
            DealEnrageContactDamage();
            RandomlyShootFireballs();
        }

        //update the gui even if the bar is NOT shown
        GUIEnrage.UpdateEnrageGUI(currentEnrage, currentMultipler);

        base.Update();
    }

    //manual enrage mode
    //we can not start the entire enrage now because we may need to press a button to start it
    public void SetUpEnrage()
    {
        // Set before branching so that Update does not call this again while the start is pending.
        settingUpEnrage = true;
        // Manual mode only shows the button; EnrageButtonPressed starts rage later.
        if (allowManualEnrage)
        {
            GUIEnrage.ShowEnrageButton();
        }
        else if (!allowManualEnrage)
        {
            // Automatic mode starts the GUI rage display and rage itself right away.
            GUIEnrage.StartEnrage();

            StartCoroutine(WaitForEnrageAnimation());
        }
    }

    //manual enrage mode
    void EnrageButtonPressed()
    {
        StartCoroutine(WaitForEnrageAnimation());
    }


    /// <summary>
    /// Plays RageIdle and then calls FinallyStartEnrage before its single yield, so rage begins in
    /// the frame the coroutine starts.
    /// </summary>
    IEnumerator WaitForEnrageAnimation()
    {

        AnimationController.Play("RageIdle", true, false, true);

        FinallyStartEnrage();

        yield return null; //a last yield

    }

    
    public void FinallyStartEnrage()
    {
        // Random.Range with int bounds excludes the upper bound, so any of the three clips can
        // play.
        string[] clips = new string[] { "sfx_character_flameprincess_inferno1", "sfx_character_flameprincess_inferno2", "sfx_character_flameprincess_inferno3" };
        Audio.PlaySoundEffect(clips[Random.Range(0, clips.Length)]);

        enraged = true;
        // The bar is forced full, so the enraged drain always starts from 1.
        currentEnrage = 1; //so the startup animation can play

		health.TurnOnInvincibility(); //disable candy shield gotta turn back on after the enrage is done

        // Turns enrageDuration into a drain rate per unit of DeltaTimeScaled. With enrageDuration
        // 5 this is (1/300)/0.016, about 0.208, so a 0.016 step removes 1/300 of the bar and 300
        // such steps empty it.
        decayRateWhileEnraged = (1f / (enrageDuration * 60)) / 0.016f;

        //Make the Player faster
        ((PlayerMove)ValidStates[ActorStateType.Move]).ModifyMoveSpeed(1.5f);

        // This is layer-wide: every Player-layer object stops colliding with every Enemy-layer
        // object until StopEnrage, and DealEnrageContactDamage's overlap test delivers the contact
        // hits instead.
        IgnoreEnemyCollisions();

        AnimationController.Stop();
 

        //Change animations
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runningAnimation = "RageRun";
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runStartAnimation = string.Empty;
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runStopAnimation = string.Empty;
        ((JumpC)ValidStates[ActorStateType.Jump]).jumpProperties.animationName[0] = ("RageJump");
        ((JumpC)ValidStates[ActorStateType.Jump]).jumpProperties.animationName[1] = ("RageJump");

        // Plays the burst once and starts the looping aura; StopEnrage plays the burst again and
        // pauses the loop.
        particleManager.Play("FlamePrincess_RAGE_Appear_ParticleSystem", transform);
        particleManager.SetLooping("FlamePrincess_RAGE_LOOPING_ParticleSystem", true);
        particleManager.Play("FlamePrincess_RAGE_LOOPING_ParticleSystem", transform);
    }

    public void StopEnrage()
    {
        // Clearing this lets the next full bar start rage again.
        settingUpEnrage = false;
        enraged = false;

		if ( !GetComponent<CandyArmor> ().isActive ) { //if the candy shield isnt on turn off invincibility or else it would have been left on for the entire game
			health.TurnOffInvincibility();
		}
        //Return the Player to normal speed
        ((PlayerMove)ValidStates[ActorStateType.Move]).ModifyMoveSpeed(1f);

        // Restores enemy collisions, normal speed and the usual run, run-start, run-stop and jump
        // clip names that FinallyStartEnrage replaced.
        StopIgnoreEnemyCollisions();
        GUIEnrage.StopEnrage();

        AnimationController.Play("Idle", true, false, true);

        //Change animations
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runningAnimation = "Run";
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runStartAnimation = "RunStart";
        ((PlayerMove)ValidStates[ActorStateType.Move]).properties.runStopAnimation = "RunStop";
        ((JumpC)ValidStates[ActorStateType.Jump]).jumpProperties.animationName[0] = ("Jump1");
        ((JumpC)ValidStates[ActorStateType.Jump]).jumpProperties.animationName[1] = ("Jump2");

        particleManager.Play("FlamePrincess_RAGE_Appear_ParticleSystem", transform);
        particleManager.SetLooping("FlamePrincess_RAGE_LOOPING_ParticleSystem", false);
        particleManager.PauseEmission("FlamePrincess_RAGE_LOOPING_ParticleSystem");
    }

    //Enraged atack
    public void RandomlyShootFireballs()
    {
        // With enragedRateOfFire at 0.1, at most one fireball goes out per 0.1 of EnhancedTime,
        // whatever the frame rate.
        if (EnhancedTime.TimeAtBeginningOfFrame > enragedFireTimer)
        {
            enragedFireTimer = EnhancedTime.TimeAtBeginningOfFrame + enragedRateOfFire;

            GameObject clone = Instantiate(fireballObj) as GameObject;
            FlamePrincessProjectile projectile = clone.GetComponent<FlamePrincessProjectile>();


            // InitializeProjectile takes the normal attack settings and facing, and the velocity
            // is then overwritten below.
            projectile.InitializeProjectile(projectileAttackProperties, (int)GetFacing());

            // The direction is random. x is launchVelocity.x times 0.25 to 0.75 with a random sign
            // (Mathf.Sign gives 1 for 0), and y is launchVelocity.y times -1 to 7. Normalizing and
            // then scaling by launchVelocity.x gives every shot the same speed: launchVelocity
            // (10, 2) always yields speed 10.
            projectile.SetProjectileVelocity(new Vector2(projectileAttackProperties.launchVelocity.x * Random.Range(.25f, .75f) * Mathf.Sign(Random.Range(-1f, 1f)), projectileAttackProperties.launchVelocity.y * Random.Range(-1f, 7f)).normalized * projectileAttackProperties.launchVelocity.x);
            projectile.IgnoreGravity(true);

            Vector3 spawnUpwards = new Vector3(0f, 1f, 0);

            // Spawns one unit above the actor's pivot.
            clone.transform.position = transform.position + spawnUpwards;

        }
    }

   public void DealEnrageContactDamage()
    {

        // Top-left and bottom-right corners of the actor's collider bounds.
        Vector2 point1 = new Vector2(Collider2D.bounds.min.x, Collider2D.bounds.max.y);
        Vector2 point2 = new Vector2(Collider2D.bounds.max.x, Collider2D.bounds.min.y);

        // Writes only as many entries as it finds and the count is not read, so the loop below
        // skips null slots.
        Physics2D.OverlapAreaNonAlloc(point1, point2, contactDamageHits, LayerMask.GetMask("Enemy"));

        //HurtEvent
        foreach (Collider2D thing in contactDamageHits)
        {
            if (thing != null)
            {
                //Check how to knockback
                int attackFrom = -1;
                // An enemy to the left of her, or exactly level with her, gets -1; an enemy to the
                // right gets 1.
                if (thing.gameObject.transform.position.x < transform.position.x)
                {
                    attackFrom = -1;
                }
                else if (thing.gameObject.transform.position.x > transform.position.x)
                {
                    attackFrom = 1;
                }

                DamageEventArgs damageEventArgs = new DamageEventArgs();
                // A fixed rage hit of 12 damage of type Invincibility, with 10 up and 10 sideways
                // knockback and a 0.25 stun, sent every frame the enemy stays in the box.
                damageEventArgs.DamageAmount = 12f;
                damageEventArgs.DamageType = DamageEventArgs.DamageTypes.Invincibility;
                damageEventArgs.VerticalVelocity = 10f;
                damageEventArgs.HorizontalVelocity = 10f;
                damageEventArgs.StunDuration = .25f;
                damageEventArgs.AttackDirection = attackFrom;


                // Every Enemy-layer collider found needs a ReactToDamage component, or this throws
                // and the rest of this frame's Update is skipped.
                ReactToDamage hackReceiver = thing.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                if (hackReceiver == null)
                {
                    throw new MissingComponentException("The " + thing.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
                }
                hackReceiver.React(damageEventArgs);
            }
        }

        // Clearing the buffer keeps this frame's colliders from being hit again next frame when
        // the next query finds fewer.
        for (int i = 0; i < contactDamageHits.Length; i++)
        {
            contactDamageHits[i] = null;
        }
    }

    void IgnoreEnemyCollisions()
    {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), true);
    }

    void StopIgnoreEnemyCollisions()
    {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), false);
    }

    #region Methods - G.A.S.

    /// <summary>
    /// Outside rage the multiplier steps with the bar. With maxNonEnragedMultiplier 3, a bar at 0.5
    /// gives floor(0.5/(1/3)+1) = 2, and a full bar gives 4, which is clamped to 3. During rage it
    /// is fixed at enragedDamageMultipler, and the clamp keeps it at least 1.
    /// </summary>
    public void UpdateMultiplier()
    {
        if (!enraged)
        {
            currentMaxMultiplier = maxNonEnragedMultiplier;
            currentMultipler = Mathf.Floor(currentEnrage / (1 / currentMaxMultiplier) + 1);
        }
        else if (enraged)
        {
            currentMaxMultiplier = enragedDamageMultipler;
            currentMultipler = currentMaxMultiplier;
        }

        currentMultipler = Mathf.Clamp(currentMultipler, 1f, currentMaxMultiplier);
    }

    /// <summary>
    /// Gains are ignored while she is enraged. A gain adds percentagePerHit or percentagePerDamage,
    /// pushes decay back by decayDelay and shows the bar if it is hidden.
    /// </summary>
    public void IncreaseCharge(float damage)
    {
        if (!enraged)
        {
            if (hitsOrDamage)
            {
                currentEnrage += percentagePerHit;
            }
            else
            {
                currentEnrage += percentagePerDamage;
            }

            allowEnrageDecay = false; //started to gain so no decay right now
            enrageDecayTimer = EnhancedTime.TimeAtBeginningOfFrame + decayDelay; //set the time when we can decay again

            //if any of the gui is not showing
            if (!GUIEnrage.showingGUI)
            {
                // Fades the bar in and cancels any pending hide that DecayCharge started when the
                // bar hit zero.
                GUIEnrage.ShowEnrageGUI(GUIEnrage.amountOfTimeForFadeInWhenIncreasingEnrage);
            }

            //if the hide gui timer its currently waiting seth to false
            if (GUIEnrage.waitingToHideGUI)
            { 
                GUIEnrage.waitingToHideGUI = false;
            }
        }
    }

    /// <summary>
    /// The same gain as the overload above, except that the bar is clamped to 0..1 at once.
    /// </summary>
    public void IncreaseCharge()
    {
        if (!enraged)
        {
            if (hitsOrDamage)
            {
                currentEnrage += percentagePerHit;
            }
            else
            {
                currentEnrage += percentagePerDamage;
            }

            //Have to clamp since we are not in Update right away
            currentEnrage = Mathf.Clamp(currentEnrage, 0f, 1f);

            allowEnrageDecay = false; //started to gain so no decay right now
            enrageDecayTimer = EnhancedTime.TimeAtBeginningOfFrame + decayDelay; //set the time when we can decay again

            //if any of the gui is not showing
            if (!GUIEnrage.showingGUI)
            {
                GUIEnrage.ShowEnrageGUI(GUIEnrage.amountOfTimeForFadeInWhenIncreasingEnrage);
            }

            //if the hide gui timer its currently waiting seth to false
            if (GUIEnrage.waitingToHideGUI)
            {
                GUIEnrage.waitingToHideGUI = false;
            }
        }
    }

    /// <summary>
    /// Drains by decayRatePerFrame outside rage or by decayRateWhileEnraged during it, each
    /// multiplied by EnhancedTime.DeltaTimeScaled.
    /// </summary>
    public void DecayCharge()
    {
        if (!enraged)
        {
            currentEnrage -= decayRatePerFrame * EnhancedTime.DeltaTimeScaled;
        }
        else if (enraged)
        {
            currentEnrage -= decayRateWhileEnraged * EnhancedTime.DeltaTimeScaled;
        }

        currentEnrage = Mathf.Clamp(currentEnrage, 0f, 1f);

        // The exact comparison works because the clamp snaps any overshoot to 0, and the
        // waitingToHideGUI check starts the hide timer only once.
        if (currentEnrage == 0 && !GUIEnrage.waitingToHideGUI)
        {
            GUIEnrage.StartWaitingToHideGUI();
        }
    }
    #endregion

    /// <summary>
    /// Returns currentMultipler as UpdateMultiplier last set it.
    /// </summary>
    public float DamageMultipler
    {
        get { return currentMultipler; }
    }

}
