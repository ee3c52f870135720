/*
 * Drives the boss: it stays hidden until activated, runs a scripted intro, then hovers with
 * gravity and velocity forced to zero every frame while a timer and a weighted random roll pick
 * its next attack. At Start it snaps the play area collider to a grid of TILE_SIZE cells aligned
 * with terrain and builds the list of free cell centres that every random teleport draws from.
 * AttackExecuted resets the attack weights and rebalances them from health-gated flags, the bounce
 * cooldown and the last seven attacks, and RollForNextAttack consumes them. Teleports hide the
 * boss, wait, reappear at a chosen point and raise onTeleportFinish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MagicManAIActor : AIActor {

    #region variables

    /// <summary>
    /// Static and polled in Update: setting it true from anywhere activates the boss on the next
    /// frame, and the first instance to run Update clears it, so activation happens once.
    /// </summary>
    public static bool   activate = false;
    /// <summary>
    /// Edge length of one grid cell in world units. It is used for snapping the play area, laying
    /// out teleport cells, the terrain clearance radius and the row/column test in cardinal
    /// teleports.
    /// </summary>
    private     const float TILE_SIZE = 2.67f;
    /// <summary>
    /// Exposed through Barrage. Awake sets it to 1, and UpdateBarrage raises it to 2 or 3 as health
    /// falls.
    /// </summary>
    private      int      barrageStat;
    /// <summary>
    /// attackTimer holds the time at which the next roll is due. attackTimerOver is set once that
    /// roll has happened and stays set until AttackExecuted restarts the timer, so Update rolls
    /// only once per cycle.
    /// </summary>
    private      float    attackTimer;

    //not visible in the editor
    [HideInInspector]
    public       bool     attackTimerOver;
    private      float    attackRoll;             //the random number that dictates 
    /// <summary>
    /// CheckHealthAndPacing sets the two allow flags, and nothing shown clears them, so once set
    /// they hold for the rest of the fight. bounceOnCooldown is set when a bounce attack is rolled
    /// and cleared in Update once bounceCooldownTimer passes.
    /// </summary>
    private      bool     allowBounceProjectileAttack, 
                          allowExplosionAttack, 
                          bounceOnCooldown;       //If true, a bounce projectile will not be permitted as an attack action
    /// <summary>
    /// bounceCooldownDelay is the bounce bullet lifetime plus bounceCooldownExtraDelay, computed in
    /// Start. bounceCooldownTimer is the absolute time at which the current cooldown ends.
    /// </summary>
    private      float    bounceCooldownDelay, 
                          bounceCooldownTimer;    //necessary for the logic of bounceOnCooldown
    [HideInInspector]
    public       Transform playerRef;              //else, the first bounce projectile is out of magicman's control and the player could juuuust lucid himself out of harms way
    /// <summary>
    /// Guards the lookup of the object tagged Player, which is done in the intro and again in
    /// Update. UpdatePlayerTarget replaces playerRef without touching this flag.
    /// </summary>
    private      bool     playerRefSet;
    private      MoveProperties LGMoveProperties;  //Properties of the Slam move
    [HideInInspector]
    public       Health   health;
    private      GameObject characterModel;
    private      Collider2D characterCollider, contactDamageCollider;      //used while the boss flashes in/out of existence
    public       BoxCollider2D playArea;
    private      Collider2D mCollider;
    private      ParticleSystemManager psm;

    [HideInInspector]
    public bool stuckInGround;

    //game specific variables
    public       float    damageToTakeBeforeEvasiveTeleport;
    public       float    attackDelay = 4f;
    public       float    normalTeleportTime = .6f;
    public       float    barrageTeleportTime = .25f;
    private      float    longRangeDist = 5f;        //if (boss.transform.position - playerRef.position).sqrMagnitude is above this number, we are considered to be "far from the player" (open to more bullet hell)
    /// <summary>
    /// AttackExecuted resets all three weights to .33 after every attack, so these initial values
    /// only matter until the first attack cycle.
    /// </summary>
    private      float    normalAttackChance = .33f; //We do NOT want to be constantly changing these numbers because it permits
    private      float    bounceAttackChance = .33f; //certain unplayable patterns. However, when we are certain that an attack must not be allowed to fire,
    private      float    explosionChance    = .33f; //we want to increase the probablility of all others in place of that attack
    /// <summary>
    /// Awake fills the list with seven BounceProjectile entries. RollForNextAttack inserts at the
    /// front and removes the last entry, so the length stays seven, newest first.
    /// </summary>
    private      List<string> last7Attacks = new List<string>(); //populates with the names of the attacks executed ("NormalProjectile", "BounceProjectile"). We don't want to repeat moves too often.
    public       string nextAttack = string.Empty;
    public       string projectedNextAttack = string.Empty;

    //cached variables
    private      float    bounceCooldownExtraDelay = 1f;
    public       float    introSequenceDuration = 15f;
    /// <summary>
    /// Holds 1 or 2 to select the Idle clip, and Update alternates it whenever the current idle
    /// clip ends.
    /// </summary>
    public       int      idleNum = 1;
    private      float    oneSidedPlatformYOffset = .5f; //used to offset the play area so the magicman ball doesnt hit the platform

    public       bool     activated;
    public       bool     isPursuingPlayer;
    private      int      timesBouncedOn; //keeps track of the number of times that the player has bounced off the boss so far
    /// <summary>
    /// Only the two random teleport coroutines update lastTeleportPoint; Teleport(Vector3) does
    /// not.
    /// </summary>
    public       Vector3  lastTeleportPoint, positionToAvoid;
    public       Collider2D[] collidersToAvoid;

    #region grid calculation variables

    private      List<Vector3> validPositionsList; //essentially a matrix (in the strict mathematical sense) of points on level terrain that the actor is allowed to teleport to.
    private      Vector3 startingGridPosition;     //the top leftmost point of the validPositionsList. it defines the first element of the validPositionsList, and it is a vector within the margins of the playarea boxcollider that allows the charactercollider to fit perfectly exactly within a cell
    /// <summary>
    /// Transform positions of the terrain colliders that overlap the play area.
    /// CheckIfValidPosition rejects any cell centre within half a tile of one of them.
    /// </summary>
    private      Vector3[] restrictedPositionsArray;

    #endregion

    /// <summary>
    /// Order matters: RollForNextAttack walks this list cumulatively and overwrites its three slots
    /// by index, so Start must add exactly three entries.
    /// </summary>
    private      List<KeyValuePair<string, float>> attackChances = new List<KeyValuePair<string, float>>();
        
    #region events

    /// <summary>
    /// The event is invoked without a null check at the end of every teleport, so a handler must be
    /// subscribed before any Teleport call.
    /// </summary>
    public event OnTeleportFinish onTeleportFinish;

    #endregion

    #endregion

    public override void Awake()
    {   //If we have already saved the game, and this actor had the MagicMan GUID, then this boss was already beaten. Dont create the boss object to save memory.
        if (this.gameObject.GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(this.gameObject.GetComponent<GUID>().ID))
        {
            Destroy(this.gameObject);
        }

        // Destroy above is deferred to the end of the frame, and Awake does not return after it.
        // Base setup, the evasive behavior and the event subscription below therefore still run,
        // and OnDestroy later removes that subscription.
        base.Awake();

        health = GetComponent<Health>();

        this.AddAIBehavior(new MagicManEvasiveTeleport(this));


        // Seeding seven entries fixes the window size that RollForNextAttack keeps constant. It
        // also means AttackFrequencyCheck sees a bounce-heavy history until seven real rolls have
        // replaced the seeds.
        barrageStat = 1;
        for (int i = 0; i < 7; i++)
        {
            last7Attacks.Add("BounceProjectile");
        }

        // Paired with the unsubscribe in OnDestroy.
        GameHUD.manager.NewCharacterLoaded += UpdatePlayerTarget;
    }

    // Use this for initialization
    public override void Start()
    {
        //If we have already saved the game, and this actor had the MagicMan GUID, then this boss was already beaten. Dont create the boss object to save memory.
        if (this.gameObject.GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(this.gameObject.GetComponent<GUID>().ID))
        {
            Destroy(this.gameObject);
            return;
        }

        // Start requires child objects named Model and ContactDamage, which SetVisible later turns
        // on and off.
        characterModel = transform.FindChild("Model").gameObject;
        contactDamageCollider = transform.FindChild("ContactDamage").GetComponent<Collider2D>();
        // Gravity is turned off here and again every frame in Update, so this class moves the boss
        // only by teleporting.
        Rigidbody2D.gravityScale = 0;

        mCollider = this.GetComponent<Collider2D>();

        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
        psm.RegisterEffect("MediumDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);

        MagicManBounceProjectileAttackProperties bounceProperties = GetComponent<MagicManBounceProjectileAttackProperties>();
        // The bounce cooldown outlasts a bounce bullet's lifetime by one second. For example, a
        // lifetime of 5 gives a cooldown of 6 seconds counted from the roll.
        bounceCooldownDelay = bounceProperties.amountOfTimeBeforeDeath + bounceCooldownExtraDelay;
        MagicManProjectileAttack projectileAttackState = new MagicManProjectileAttack(this, GetComponent<MagicManProjectileAttackProperties>(), bounceProperties);
        this.AddAIBehavior(projectileAttackState);

        attackChances.Add(new KeyValuePair<string, float>("NormalProjectile", normalAttackChance));
        attackChances.Add(new KeyValuePair<string, float>("BounceProjectile", bounceAttackChance));
        attackChances.Add(new KeyValuePair<string, float>("NormalProjectile", explosionChance));

        //visibility properties
        SetVisible(false);

        // Order matters: the play area is first shifted into line with terrain, then resized to
        // whole tiles, and only then scanned for terrain and cut into cells, because both scans
        // read playArea.bounds.
        FixPlayAreaPosition();
        FixPlayAreaSize();

        FindRestrictedPositions(); //necessary to find valid positions
        FindValidPositionsList(); //execute before enabling gravity, at the same time that we set visibility to false

        base.Start();
    }

    /// <summary>
    /// Entry point for the fight, also reached through the static activate flag. Each call starts
    /// its own intro coroutine, so calling it twice starts two intros.
    /// </summary>
    public void ActivateMagicMan()
    {
        StartCoroutine(IntroScriptedSequence());
    }

    /// <summary>
    /// Timeline: 0.33 s after the entrance effect the HUD and controls are taken away and the
    /// camera moves in. The health bar appears at 1.33 s, the camera returns to the player at 3.33
    /// s, and controls come back at 3.63 s. Only then is the boss marked activated, the first
    /// attack timer started by AttackExecuted, and the evasive behavior pushed.
    /// </summary>
    private IEnumerator IntroScriptedSequence()
    {
        if (!playerRefSet)
        {
            playerRef = GameObject.FindWithTag("Player").transform;
            playerRefSet = true;
        }

        SetVisible(true);

        psm.Play("BossDeath_Explosion", this.transform);
        AnimationController.Play("Idle" + idleNum, false, true, false);

        Audio.PlaySoundEffect("sfx_boss_magicman_entrance");

        yield return new WaitForSeconds(0.33f);

        GameHUD.manager.ShowCinemaBars(1f);
        Controls.manager.DisableAllControls();
        GameHUD.manager.CallFadeOutAllUI();

        CameraController.manager.SetNonPlayerTarget(transform.position, 1f);
        CameraController.manager.ZoomCameraTo(1.9f, 0.01f);

        yield return new WaitForSeconds(1f);

        // The prefab must exist at this path under Resources and carry a BossHealthBar component.
        GameObject healthBar = Instantiate(Resources.Load("Prefabs/UI/BossHealthBarMagicMan")) as GameObject;
        healthBar.GetComponent<BossHealthBar>().SetBoss(this.Transform);

        AnimationController.Play("Laugh", true, true, true);

        yield return new WaitForSeconds(2.0f);

        CameraController.manager.ZoomCameraTo(1.1f, 1f);
        CameraController.manager.SetNonPlayerTarget(playerRef.position, .3f);

        GameHUD.manager.HideCinemaBars(0.5f);
        GameHUD.manager.CallFadeInAllUI();

        yield return new WaitForSeconds(0.3f);

        Controls.manager.EnableAllControls();

        CameraController.manager.SetTarget(playerRef);

        activated = true;
        AttackExecuted();
        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Evasive]);

    }

    // Update is called once per frame
    public override void Update()
    {
        #region idle state calculations
        // Cancelling velocity and gravity every frame keeps the boss hovering where a teleport put
        // it, whatever physics pushed it during the frame.
        Rigidbody2D.velocity = Vector2.zero;
        Rigidbody2D.gravityScale = 0;
        #endregion

        #region deferred activation to enable the debug menu
        if (activate)
        {
            activate = false;
            ActivateMagicMan();
        }
        #endregion 

        if (activated)
        {
            #region attacking calculations
            //keeping readability
            if (EnhancedTime.TimeAtBeginningOfFrame > attackTimer && !attackTimerOver)
            {
                // Rolls once when the delay set by AttackExecuted has passed. attackTimerOver then
                // blocks further rolls until AttackExecuted runs again after the attack.
                attackTimerOver = true;
                RollForNextAttack();
            }
            
            if (!playerRefSet)
            {
                playerRef = GameObject.FindWithTag("Player").transform;
                playerRefSet = true;
            }
            #endregion
            #region game specific variables/booleans
            //if the bounceProjectile timer is over, then we can allow another bounceshot to be fired. 
            if (bounceOnCooldown && EnhancedTime.TimeAtBeginningOfFrame > bounceCooldownTimer)
            {
                // Once the cooldown time passes, AttackFrequencyCheck stops moving the bounce
                // weight over to the normal projectile.
                bounceOnCooldown = false;
            }

            //This controls the animation played in the background while magicman is 
            if (!BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Projectile]) && !AnimationController.IsClipPlaying("Idle" + idleNum))
            {
                // While no projectile behavior is in the collection, a finished idle clip is
                // followed by the other one, so Idle1 and Idle2 alternate.
                idleNum++;
                if (idleNum > 2)
                {
                    idleNum = 1;
                }
                AnimationController.Play("Idle" + idleNum, false, true, false);
            }

            // Both run on every active frame, so the health-gated flags and the barrage level
            // follow current health with no other calls needed.
            CheckHealthAndPacing();
            UpdateBarrage();

            #endregion
        }

        #region execute base class logic
        base.Update();
        #endregion

    }

    private void UpdateBarrage()
    {
        //I know this is entirely outdated but id rather not restructure his state system
        float healthLeft = health.CurrentHitPoints / health.MaximumHitPoints;

        // Maps the fraction of health left to a barrage level: below .6 gives 3, below .8 gives 2,
        // and below 1 gives 1. For example, 0.7 gives 2. At exactly full health no branch matches,
        // and the value of 1 set in Awake stays.
        if (healthLeft < .4f)
        {
            barrageStat = 3;
        }
        else if (healthLeft < .6f)
        {
            barrageStat = 3;
        }
        else if (healthLeft < .8f)
        {
            barrageStat = 2;
        }
        else if (healthLeft < 1.0f)
        {
            barrageStat = 1;
        }
    }

    private void CheckHealthAndPacing()
    {
        // Below half health the explosion flag is set, and between half and .8 the bounce flag is
        // set; for example, at .65 only bounce is allowed. This method only ever changes the flags
        // from false to true.
        if(health.CurrentHitPoints / health.MaximumHitPoints < 0.5f)
        {
            allowExplosionAttack = true;
        }
        else if (health.CurrentHitPoints / health.MaximumHitPoints < .8f)
        {
            allowBounceProjectileAttack = true;
        }
    }

    /// <summary>
    /// Hides or shows the model, the contact damage collider and the actor's own collider together,
    /// so all three colliders are disabled while the boss is hidden.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            characterModel.SetActive(true);
            contactDamageCollider.enabled = true;
            Collider2D.enabled = true;
        }

        else if (!isVisible)
        {
            characterModel.SetActive(false);
            contactDamageCollider.enabled = false;
            Collider2D.enabled   = false;
        }
    }

    #region teleporting

    /// <summary>
    /// Briefly destroy the boss, and teleport him to a target position
    /// </summary>
    /// <param name="targetPosition"></param>
    public void Teleport(Vector3 targetPosition)
    {
        StartCoroutine(Teleporting(targetPosition));
    }

    /// <summary>
    /// Briefly destroy the boss, and teleport him to a random point within the arena
    /// </summary>
    /// <param name="isBarrage">When true, this forces the teleport time to be shorter</param>
    /// <param name="minDistFromPlayer">This is meant to prevent the actor from teleporting next to the player. When set to zero, this teleport call will be true teleport</param>
    /// <param name="maxDistFromPlayer">This functions almost the same as minDistFromPlayer. There is no intended use to this.</param>
    public void Teleport(bool isBarrage, float minDistFromPlayer, float maxDistFromPlayer = Mathf.Infinity)
    {
        StartCoroutine(Teleporting(isBarrage, minDistFromPlayer, maxDistFromPlayer));
    }

    /// <summary>
    /// Similar to the other teleport function, however the actor has is forced to a a square
    /// </summary>
    /// <param name="isBarrage"></param>
    /// <param name="minDistFromPlayer"></param>
    public void TeleportFourByFour(bool isBarrage, float minDistFromPlayer, float maxDistFromPlayer = Mathf.Infinity)
    {
        StartCoroutine(TeleportingCardinal(isBarrage, minDistFromPlayer, maxDistFromPlayer));
    }

    /// <summary>
    /// Moves while hidden and shows the boss again after normalTeleportTime. The target position is
    /// used as given, with no grid check.
    /// </summary>
    private IEnumerator Teleporting(Vector3 targetPosition)
    {
        SetVisible(false);
        yield return new WaitForSeconds(normalTeleportTime);
        this.transform.position = targetPosition;
        SetVisible(true);

        psm.Play("MediumDeathExplosion", this.transform);
        onTeleportFinish();
    }

    /// <summary>
    /// Uses barrageTeleportTime when isBarrage is set. The destination is picked after the wait, so
    /// it depends on where the player is when the boss reappears, not when it vanished.
    /// </summary>
    private IEnumerator Teleporting(bool isBarrage, float minDistFromPlayer, float maxDistFromPlayer = Mathf.Infinity)
    {
        SetVisible(false);

        float finalTeleportTime = normalTeleportTime;
        if (isBarrage)
        {
            finalTeleportTime = barrageTeleportTime;
        }

        yield return new WaitForSeconds(finalTeleportTime);

        SetVisible(true);

        psm.Play("MediumDeathExplosion", this.transform);
        // At least one valid cell must lie within the distance band around the player; otherwise
        // the helper indexes an empty list and throws.
        this.transform.position = FindRandomValidPositionAwayFromTarget(playerRef.position, minDistFromPlayer, maxDistFromPlayer);

        lastTeleportPoint = this.transform.position;

        onTeleportFinish();
    }

    private IEnumerator TeleportingCardinal(bool isBarrage, float minDistFromPlayer, float maxDistFromPlayer = Mathf.Infinity)
    {
        SetVisible(false);

        float finalTeleportTime = normalTeleportTime;
        if (isBarrage)
        {
            finalTeleportTime = barrageTeleportTime;
        }

        yield return new WaitForSeconds(finalTeleportTime);

        SetVisible(true);

        psm.Play("MediumDeathExplosion", this.transform);
        // As above, at least one cell must pass both the distance band and the row/column test.
        this.transform.position = FindValidPositionWithTargetOrientationCardinal(playerRef.position, minDistFromPlayer, maxDistFromPlayer);

        lastTeleportPoint = this.transform.position;

        onTeleportFinish();
    }
    #endregion

    #region grid/matrix functions

    /// <summary>
    /// Collects every valid cell whose distance to the given point lies within the inclusive range
    /// min to max, then returns one of them uniformly at random. If no cell qualifies,
    /// Random.Range(0, 0) returns 0 and the indexing throws.
    /// </summary>
    private Vector3 FindRandomValidPositionAwayFromTarget(Vector3 positionToStayAwayFrom, float minDistToStayAway, float maxDistToStayAway)
    {   //this function is just a random generator with intuition! the bigger a value of distToStayAway is, the more random the result (to a point)

        List<Vector3> possiblePositions = new List<Vector3>();

        for (int i = 0; i < validPositionsList.Count; i++)
        {
            if (Vector3.Distance(validPositionsList[i], positionToStayAwayFrom) >= minDistToStayAway && Vector3.Distance(validPositionsList[i], positionToStayAwayFrom) <= maxDistToStayAway)
            {
                possiblePositions.Add(validPositionsList[i]);
            }
        }

        int randomIndex = UnityEngine.Random.Range(0, possiblePositions.Count);

        return possiblePositions[randomIndex];
    }

    private Vector3 FindValidPositionWithTargetOrientationCardinal(Vector3 positionToStayAwayFrom, float minDistToStayAway, float maxDistToStayAway)
    {   //this function is just a random generator but with intuition! the bigger a value of distToStayAway is, the more random the result (to a point)
        List<Vector3> possiblePositions = new List<Vector3>();

        for (int i = 0; i < validPositionsList.Count; i++)
        {
            if (Vector3.Distance(validPositionsList[i], positionToStayAwayFrom) >= minDistToStayAway && Vector3.Distance(validPositionsList[i], positionToStayAwayFrom) <= maxDistToStayAway)
            {   //now we do something new. if it is not cardinally aligned (AT RIGHT ANGLES) with the target point relative to their current distance, then throw out the point
                // Keeps only cells in roughly the same column or row as the target, meaning within
                // half a tile on x or on y. With TILE_SIZE 2.67 the tolerance is 1.335, so a
                // target at x 4.0 keeps cells at x 5.0 but not at x 5.5.
                if (Mathf.Abs(validPositionsList[i].x - positionToStayAwayFrom.x) <= TILE_SIZE / 2 || Mathf.Abs(validPositionsList[i].y - positionToStayAwayFrom.y) <= TILE_SIZE / 2)
                {
                    possiblePositions.Add(validPositionsList[i]);
                }
            }
        }

        int randomIndex = UnityEngine.Random.Range(0, possiblePositions.Count);

        return possiblePositions[randomIndex];
    }

    private void FindValidPositionsList()
    {
        // Rebuilt from scratch on each call. It depends on restrictedPositionsArray, so
        // FindRestrictedPositions must run first.
        validPositionsList = new List<Vector3>();
        // Centre of the top-left cell, half a tile in from the left edge and half a tile down from
        // the top edge.
        startingGridPosition = new Vector3(playArea.bounds.min.x + TILE_SIZE / 2, playArea.bounds.max.y - TILE_SIZE / 2);

        // Example: a play area 10.68 wide and 8.01 tall, with its left edge at x 0 and its top at
        // y 10.68, gives 3 rows and 4 columns. The first centre is (1.335, 9.345), and each
        // following cell lies 2.67 further right or down.
        int rowsInGrid = Mathf.RoundToInt(playArea.bounds.size.y / TILE_SIZE);
        int arrayInGrid = Mathf.RoundToInt(playArea.bounds.size.x / TILE_SIZE);

        for (int i = 0; i < rowsInGrid; i++)
        {
            for (int j = 0; j < arrayInGrid; j++)
            {
                Vector3 potentialPositionInGrid = new Vector3(startingGridPosition.x + (j * TILE_SIZE), startingGridPosition.y - (i * TILE_SIZE));

                if (CheckIfValidPosition(potentialPositionInGrid))
                {
                    validPositionsList.Add(potentialPositionInGrid);
                }
            }
        }
    }

    private void FindRestrictedPositions()
    {
        Vector2 topLeft = new Vector2(playArea.bounds.min.x, playArea.bounds.max.y);
        Vector2 bottomRight = new Vector2(playArea.bounds.max.x, playArea.bounds.min.y);

        Vector3 currentFixTerrainPosition = Vector3.zero;
        Vector3 currentFixPlayAreaPosition = playArea.transform.position;

        // Only colliders on the Terrain layer count. Each one is reduced to its transform
        // position, so blocking is measured from that point and not from the collider's shape.
        var collidersInPlayArea = Physics2D.OverlapAreaAll(topLeft, bottomRight, LayerMask.GetMask("Terrain"));

        restrictedPositionsArray = new Vector3[collidersInPlayArea.Length];

        for (int i = 0; i < collidersInPlayArea.Length; i++)
        {
            restrictedPositionsArray[i] = collidersInPlayArea[i].transform.position;
        }
    }

    private bool CheckIfValidPosition(Vector3 pos)
    {
        for (int i = 0; i < restrictedPositionsArray.Length; i++)
        {
            // The distance test is inclusive, so a terrain point exactly half a tile (1.335) from
            // a cell centre still blocks that cell.
            if (Vector3.Distance(restrictedPositionsArray[i], pos) <= TILE_SIZE /2 )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sets the x and y coordinates of the playarea such that the left edge of the playarea distance from the first tile an exp number of tiles
    /// </summary>
    public void FixPlayAreaPosition()
    {
        Vector2 topLeft = new Vector2(playArea.bounds.min.x, playArea.bounds.max.y);
        Vector2 bottomRight = new Vector2(playArea.bounds.max.x, playArea.bounds.min.y);

        Vector3 currentFixTerrainPosition = Vector3.zero;
        Vector3 currentFixPlayAreaPosition = playArea.transform.position;
        
        // OverlapArea returns a single Terrain collider or null, and that one piece of terrain
        // becomes the reference the grid is aligned to. With no terrain in the area, the play area
        // stays where it is.
        var terrainCollider = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Terrain"));

        if (terrainCollider != null)
        {
            currentFixTerrainPosition = terrainCollider.transform.position;

            // One-sided platforms are treated as half a unit lower, which moves the grid down with
            // them.
            if (terrainCollider.gameObject.tag == "OneSided")
            {
                currentFixTerrainPosition.y -= oneSidedPlatformYOffset;
            }

            //calculations to ensure that the x and y coordinates within each cell are exactly aligned with the magicman's bodies
            //TILE_SIZE is the width and height of each individual tile
            //"exp" is the ratio between the difference in FIXED x coordinate positions and exactly TILE_SIZE
            //This ratio must be a whole number
            float expX = (currentFixTerrainPosition.x - currentFixPlayAreaPosition.x) / TILE_SIZE;
            // Example: terrain at x 10 and the play area at x 3.5 give (10 − 3.5) / 2.67 ≈ 2.43,
            // which rounds to 2. The play area then moves to 10 − 5.34 = 4.66, exactly two tiles
            // from the terrain.
            expX = Mathf.Round(expX);

            currentFixPlayAreaPosition.x = -1 * (TILE_SIZE * expX - currentFixTerrainPosition.x);

            //same thing but y coordinate
            float expY = (currentFixTerrainPosition.y - currentFixPlayAreaPosition.y) / TILE_SIZE;
            expY = Mathf.Round(expY);

            currentFixPlayAreaPosition.y = -1 * (TILE_SIZE * expY - currentFixTerrainPosition.y);

            //Setting the fixed new position
            playArea.transform.position = new Vector3(currentFixPlayAreaPosition.x, currentFixPlayAreaPosition.y);
        }
    }

    /// <summary>
    /// Set the play area collider so that its size is a multiple of the magicman collider size
    /// </summary>
    private void FixPlayAreaSize()
    {
        Vector2 newSize = new Vector2();

        // Example: a width of 11 is 4.12 tiles, which rounds to 4 and gives 10.68. The height is
        // rounded the same way.
        float expWidth = playArea.bounds.size.x / TILE_SIZE;

        expWidth = Mathf.Round(expWidth);

        newSize.x = expWidth * TILE_SIZE;

        float expHeight = playArea.bounds.size.y / TILE_SIZE;
        expHeight = Mathf.Round(expHeight);

        newSize.y = expHeight * TILE_SIZE;

        playArea.size = newSize;
    }

    #endregion

    /// <summary>
    /// Handler for NewCharacterLoaded: playerRef follows the newly loaded character, so teleport
    /// distances are measured from it.
    /// </summary>
    public void UpdatePlayerTarget(GameObject target)
    {
        playerRef = target.transform;
    }

    #region attack calculations
    //!! all input must be between 0 and 1
    public void AttackFrequencyCheck()
    {
        // Adjusts the three weights after AttackExecuted has reset them to .33. Before any health
        // flag is set, the normal projectile gets weight 1 and the others 0. If only the explosion
        // flag is set, none of the branches run and the even weights stand.
        if (!allowExplosionAttack && !allowBounceProjectileAttack) //if all are prohibited (ie. magicman hasnt yet reached a certain point in his health)
        {
            normalAttackChance = 1;
            bounceAttackChance = 0;
            explosionChance = 0;
        }
        else if (allowBounceProjectileAttack && !allowExplosionAttack) //if an explosion is prohibited (ie. magicman hasnt yet reached a certain point in his health)
        {
            // Passing the current value moves all of it to the other two weights: explosion goes
            // from .33 to 0 and the others rise to .495 each. If bounce is cooling down, its .495
            // is added to normal, giving .99 and 0.
            DecreaseExplosionAttackChance(explosionChance);
            if (bounceOnCooldown)
            {
                normalAttackChance += bounceAttackChance;
                bounceAttackChance = 0;
            }
        }
        else if (allowBounceProjectileAttack && allowExplosionAttack)
        {   //normally an attack gets ran, we see how frequently it was used (with intuition), and then decrease the chance of using that same move next time (with more intuition)
            int projectileCount = 0, bounceProjectileCount = 0, explosiveCount = 0;

            for (int i = 0; i < last7Attacks.Count; i++)
            {
                if (last7Attacks[i] == "NormalProjectile")
                {
                    projectileCount += 1;
                }
                else if (last7Attacks[i] == "BounceProjectile")
                {
                    bounceProjectileCount += 1;
                }
                else if (last7Attacks[i] == "ExplosionAttack")
                {
                    explosiveCount += 1;
                }
            }

            // Only a strict leader in the seven-entry history is penalised, by 0.1 per occurrence,
            // and ties change nothing. Example: 4 bounce, 2 normal and 1 explosion lower bounce by
            // 0.4, from .33 to a clamped 0, and raise the other two by 0.2 to .53 each.
            if (projectileCount > bounceProjectileCount && projectileCount > explosiveCount)
            {
                DecreaseNormalProjectileAttackChance(0.1f * projectileCount);
            }
            else if (bounceProjectileCount > projectileCount && bounceProjectileCount > explosiveCount)
            {
                DecreaseBounceProjectileAttackChance(0.1f * bounceProjectileCount);
            }
            else if (explosiveCount > projectileCount && explosiveCount > bounceProjectileCount)
            {
                DecreaseExplosionAttackChance(0.1f * explosiveCount);
            }

            if (bounceOnCooldown)
            {
                normalAttackChance += bounceAttackChance;
                bounceAttackChance = 0;
            }
        }
    }

    public void RollForNextAttack()
    {
        isPursuingPlayer = false;

        // Random.Range with float arguments returns a value from 0 to 1, both ends included.
        attackRoll = UnityEngine.Random.Range(0, 1f);

        // The slots are rewritten by index from the current weights, so their order must match the
        // order Start added them in.
        attackChances[0] = new KeyValuePair<string, float>("NormalProjectile", normalAttackChance);
        attackChances[1] = new KeyValuePair<string, float>("BounceProjectile", bounceAttackChance);
        attackChances[2] = new KeyValuePair<string, float>("NormalProjectile", explosionChance);

        float attackIndicatorSum = 0;

        // Cumulative walk: the first entry whose running sum reaches the roll is chosen. With
        // weights .33, .33 and .33, a roll of .5 passes the first entry at .33, reaches .66 on the
        // second and selects BounceProjectile.
        for (int i = 0; i < attackChances.Count; i++)
        {
            attackIndicatorSum += attackChances[i].Value;
            if (attackRoll <= attackIndicatorSum)
            {
                nextAttack = attackChances[i].Key;
                if (attackChances[i].Key == "BounceProjectile")
                {   //this is technically flawed because normally, "projectile fired" should occur after the cymbal has ended. however, it still /works/ and i dont have time to change it
                    // The cooldown starts when the bounce attack is chosen, and Update clears it
                    // after bounceCooldownDelay. While it lasts, AttackFrequencyCheck moves the
                    // bounce weight over to the normal projectile.
                    bounceOnCooldown = true;
                    bounceCooldownTimer = EnhancedTime.TimeAtBeginningOfFrame + bounceCooldownDelay;
                }
                break;
            }
        }

        last7Attacks.Insert(0, nextAttack);
        last7Attacks.RemoveAt(last7Attacks.Count - 1);
    }

    /// <summary>
    /// Must be called after each attack. It restarts the attackDelay countdown, re-arms the roll in
    /// Update, and resets the weights to .33 each before AttackFrequencyCheck applies the current
    /// rules.
    /// </summary>
    public void AttackExecuted()
    {
        attackTimerOver = false;
        attackTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;

        normalAttackChance = .33f;
        bounceAttackChance = .33f;
        explosionChance = .33f;

        AttackFrequencyCheck();
    }

    /// <summary>
    /// The chance of magicman firing a NormalProjectile attack is increased by input
    /// </summary>
    /// <param name="num"></param>
    public void IncreaseNormalProjectileAttackChance(float num)
    {
        // Each of these shifts adds num to one weight, takes half of num from each of the other
        // two, and then clamps.
        normalAttackChance += num;
        bounceAttackChance -= num/2;
        explosionChance -= num/2;

        ClampAttackChances();
    }

    /// <summary>
    /// The chance of magicman firing a BounceProjectile attack is increased by input
    /// </summary>
    /// <param name="num"></param>
    public void IncreaseBounceProjectileAttackChance(float num)
    {
        bounceAttackChance += num;
        normalAttackChance -= num / 2;
        explosionChance -= num / 2;

        ClampAttackChances();
    }

    /// <summary>
    /// The chance of magicman firing an Explosion attack is increased by input
    /// </summary>
    /// <param name="num"></param>
    public void IncreaseExplosionAttackChance(float num)
    {
        explosionChance += num;
        normalAttackChance -= num / 2;
        bounceAttackChance -= num / 2;

        ClampAttackChances();
    }

    /// <summary>
    /// The chance of magicman firing a NormalProjectile attack is decreased by input
    /// </summary>
    /// <param name="num">Must be a number between 0 and 1</param>
    public void DecreaseNormalProjectileAttackChance(float num)
    {
        normalAttackChance -= num;
        bounceAttackChance += num / 2;
        explosionChance += num / 2;

        ClampAttackChances();
    }

    /// <summary>
    /// The chance of magicman firing a BounceProjectile attack is decreased by input
    /// </summary>
    /// <param name="num">Must be a number between 0 and 1</param>
    public void DecreaseBounceProjectileAttackChance(float num)
    {
        bounceAttackChance -= num;
        normalAttackChance += num / 2;
        explosionChance += num / 2;

        ClampAttackChances();
    }

    /// <summary>
    /// The chance of magicman firing an Explosion attack is decreased by input
    /// </summary>
    /// <param name="num">Must be a number between 0 and 1</param>
    public void DecreaseExplosionAttackChance(float num)
    {
        explosionChance -= num;
        normalAttackChance += num / 2;
        bounceAttackChance += num / 2;

        ClampAttackChances();
    }

    /// <summary>
    /// Ensures that each attack probability value is clamped between 0 and 1
    /// </summary>
    private void ClampAttackChances()
    {
        // Clamping works on each value separately, so after a clamp the three weights need not add
        // up to 1. Example: lowering normal by 0.5 from .33 each gives 0, .58 and .58, a total of
        // 1.16.
        this.normalAttackChance = Mathf.Clamp01(this.normalAttackChance);
        this.bounceAttackChance = Mathf.Clamp01(this.bounceAttackChance);
        this.explosionChance = Mathf.Clamp01(this.explosionChance);
    }
    #endregion


    /// <summary>
    /// Removes the handler added in Awake, so the HUD manager no longer calls UpdatePlayerTarget on
    /// this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        GameHUD.manager.NewCharacterLoaded -= UpdatePlayerTarget;
    }

    #region properties

    /// <summary>
    /// Read-only barrage level from 1 to 3, kept current by UpdateBarrage.
    /// </summary>
    public int Barrage
    {
        get { return barrageStat; }
    }

    #endregion
}
