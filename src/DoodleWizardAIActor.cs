/*
 * Runs a boss that waits on a static activate flag, then maps its arena into a tile grid, plays a
 * scripted intro and loops along an iTween path. The arena's BoxCollider2D is snapped to whole
 * tiles and aligned to a terrain tile. Every terrain tile inside it is then filed by (column, row)
 * into wall, ceiling, bottom-ground or interior-ground dictionaries, which attack behaviours read
 * through the properties and change through EraseTile and ResetTile. When a timer runs out, Update
 * calls ChooseAttack to push one behaviour onto BehaviorCollection, and that behaviour must call
 * AttackExecuted to arm the next timer. Attacks that leave the path call StopMainPathMovement
 * first and ReturnToPathAndResume or ResumePath afterwards; onResumeMainPath is raised only once
 * the tween is running again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoodleWizardAIActor : AIActor
{
    /// <summary>
    /// Set by other code to start the fight; Update clears it in the same frame it reads it, so
    /// ActivateDoodleWizard runs once per time the flag is raised.
    /// </summary>
    public static bool activate = false;
    public event OnTeleportFinish onTeleportFinish;
    public event OnResumeMainPath onResumeMainPath;

    /// <summary>
    /// FixPlayAreaPosition and the row size in FixPlayAreaSize use this constant, while the other
    /// grid math uses Game.TILE_SIZE.
    /// </summary>
    private const float TILE_SIZE = 2.67f;
    public float moveSpeed = 11f;
    public bool isPursuingPlayer = false; //Is the player currently sat in the chase state?
    public float attackDelay = 4f; //How long before a new attack is chosen after the last attack has ended
    /// <summary>
    /// Written by RollForNextAttack from the keys in attackChances; it keeps its old value when no
    /// entry matches the roll.
    /// </summary>
    public string nextAttack = string.Empty; //What is our next attack? Stored as a string; we need to access the attack object through ValidBehaviors
    public string projectedNextAttack = string.Empty; //editor variable to let us know what attack to expect
    public float damageToTakeBeforeKnockback = 0;
    public BoxCollider2D playArea;
    public GameObject mainMovePath;
    //The main path that they must follow almost all of their time on screen
    public string mainMovePathName = string.Empty;
    private bool activated = false;
    private float attackTimer = 0f;
    //After this time, we will generate an attack and set the doodle wizard's state with it    
    private float longRangeDist = 5f; //How far away is the doodle wizard from the player to be considered as being at "long range"?
    /// <summary>
    /// Centre of the top-left tile of the snapped play area; TilePositionToColumnRow measures
    /// columns right and rows down from this point, so it must be set before any tile is mapped.
    /// </summary>
    private Vector2 playAreaTopLeftOrigin;
    public bool attackTimerOver = false;
    //Have we finished our recharge period; is it time to activate a behavior?
    private float attackRoll = 0f;
    //Used to check what we roll to get an attack
    private int timesGlyphFireExecuted = 0; //This int is increased when GlyphFire is executed then an attack check is performed
    private List<string> last7Attacks = new List<string>();
    //Last 7 attacks we executed
    private float normalAttackChance = .33f;
    private float bounceAttackChance = .33f;
    private float explosionChance = .33f;
    [HideInInspector]
    public Transform playerRef;
    //Main player ref
    private bool playerRefSet = false;
    [HideInInspector]
    public Health health;
    private DoodleWizardReactToDamage reactToDamage;
    private GameObject characterModel;
    private Collider2D contactDamageCollider;
    //This set contains the following base tiles; ground, left wall, right wall, ceiling
    private Dictionary<Vector2, GameObject> groundTiles = new Dictionary<Vector2, GameObject>();
    private Dictionary<Vector2, GameObject> wallTiles = new Dictionary<Vector2, GameObject>();
    private Dictionary<Vector2, GameObject> ceilingTiles = new Dictionary<Vector2, GameObject>();
    private Dictionary<Vector2, GameObject> groundTilesBottom = new Dictionary<Vector2, GameObject>();
    private Dictionary<Vector2, GameObject> openTiles = new Dictionary<Vector2, GameObject>();
    /// <summary>
    /// Hazard objects placed on grid cells, keyed by the same (column, row); EraseTile destroys and
    /// removes them, while ResetTile and ResetAllTiles deactivate and remove them.
    /// </summary>
    private Dictionary<Vector2, GameObject> activeHazardTiles = new Dictionary<Vector2, GameObject>();
    //Collection of game objects that map the play area out; these hold all of the objects that can potentially have a hazard placed on them
    private ParticleSystemManager psm;

    //Used for debug only
    public List<GameObject> debugGroundTiles = new List<GameObject>();
    public List<GameObject> debugWallTiles = new List<GameObject>();
    public List<GameObject> debugceilingTiles = new List<GameObject>();

    private DoodleWizardGlyphFire glyphFireAttack;

    //List to contain the keys for each attack so we can randomize the ground tile use
    private List<Vector2> groundCoords = new List<Vector2>();
    private bool returningToPath = false;
    /// <summary>
    /// Width and height of the snapped play area in whole tiles; the last column is x - 1 and the
    /// last row is y - 1.
    /// </summary>
    private Vector2 playAreaSizeColRow; //columns and rows the map was broken into
    /// <summary>
    /// Filled by FixPlayAreaSize and read by FixPlayAreaPosition to choose between odd and even
    /// alignment.
    /// </summary>
    private int playAreaCols, playAreaRows;

    /// <summary>
    /// Taken off the y of a tile tagged OneSided before it is used as the alignment anchor in
    /// FixPlayAreaPosition.
    /// </summary>
    private float oneSidedPlatformYOffset = 1f;

    /// <summary>
    /// Three ordered (attack name, weight) entries built in Start; RollForNextAttack overwrites
    /// indexes 0 to 2, so the list must already hold exactly three entries.
    /// </summary>
    private List<KeyValuePair<string, float>> attackChances = new List<KeyValuePair<string, float>>();
    private Vector3 recordedPathPosition;
    /// <summary>
    /// Colliders whose collision with this actor was switched off by IgnoreTerrainCollision, kept
    /// so the same call with false can switch them back on.
    /// </summary>
    private List<Collider2D> ignoredColliders = new List<Collider2D>();

    private bool playingQuote = false;
    private int lastPlayedQuoteIndex = 0;

    /// <summary>
    /// Save data can mark this boss as defeated. Destroy only takes effect at the end of the frame,
    /// so base.Awake and the event subscription still run, and OnDestroy removes the subscription
    /// again.
    /// </summary>
    public override void Awake()
    {
        if(GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(GetComponent<GUID>().ID))
		{
			Destroy(gameObject);
		}
        base.Awake();

        // Lets the boss follow the new active character when the player swaps characters.
        GameHUD.manager.NewCharacterLoaded += UpdatePlayerTarget;
    }

    public override void Start()
    {
        // The return after Destroy stops the rest of set-up, so no behaviours or effects are
        // created for a boss that is already beaten.
        if(GetComponent<GUID>() != null && GameSaveData.HasDefeatedBoss(GetComponent<GUID>().ID))
        {
            Destroy(gameObject);
            return;
        }

        health = GetComponent<Health>();
        reactToDamage = GetComponent<DoodleWizardReactToDamage>();
        characterModel = transform.FindChild("Model").gameObject;
        contactDamageCollider = transform.FindChild("ContactDamage").GetComponent<Collider2D>();
        // Gravity stays off because all motion is driven by tweens and direct position writes;
        // Update zeroes gravity and velocity again every frame.
        this.Rigidbody2D.gravityScale = 0f;

        // The particle effects are registered by name here so that later Play calls can refer to
        // them by the same strings.
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
        psm.RegisterEffect("MediumDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
        psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
        psm.RegisterEffect("DoodleWizard_Float_ParticleSystem", ParticleSystemManager.ParticleTypes.NPCs);
        psm.RegisterEffect("DoodleWizard_Appear_ParticleSystem", ParticleSystemManager.ParticleTypes.NPCs);

        //We are going to use the last 7 fired attacks to ensure the same attack isn't used too many times in a short manner; set those default values with this declaration
        for(int i = 0; i < 7; i++)
        {
            // Seeding seven entries lets RollForNextAttack insert at the front and drop the last
            // one, keeping the count at exactly seven.
            last7Attacks.Add("BounceProjectile");
        }

        //This allows us to easily access the chance each attack has using an int result of a call to the random number generator
        attackChances.Add(new KeyValuePair<string, float>("NormalProjectile", normalAttackChance));
        attackChances.Add(new KeyValuePair<string, float>("BounceProjectile", bounceAttackChance));
        attackChances.Add(new KeyValuePair<string, float>("NormalProjectile", explosionChance));

        debugGroundTiles = new List<GameObject>(groundTiles.Values);
        debugWallTiles = new List<GameObject>(wallTiles.Values);
        debugceilingTiles = new List<GameObject>(ceilingTiles.Values);

        // The GlyphFire instance is kept in a field because ActivateDoodleWizard must call
        // SetUpHazardDictionary on it once the tile map exists.
        glyphFireAttack = new DoodleWizardGlyphFire(this, GetComponent<DoodleWizardGlyphFireProperties>());
        AddAIBehavior(glyphFireAttack);
        AddAIBehavior(new DoodleWizardKnockback(this, GetComponent<DoodleWizardKnockbackProperties>()));
        AddAIBehavior(new DoodleWizardBuzzSawAttack(this, GetComponent<DoodleWizardBuzzSawProperties>()));
        AddAIBehavior(new DoodleWizardCatSpawn(this));
        AddAIBehavior(new DoodleWizardGlyphErase(this, GetComponent<DoodleWizardGlyphEraseProperties>()));
        // The boss starts hidden, with its colliders disabled, until IntroScriptedSequence makes
        // it visible.
        SetVisible(false);
        
        base.Start();
    }

    /// <summary>
    /// Set-up runs in a fixed order. FixPlayAreaSize must run before FixPlayAreaPosition, because
    /// the latter reads playAreaCols and playAreaRows. The origin must be computed from the final
    /// bounds before FindAndCategorizeAllSpaces converts positions to (column, row).
    /// </summary>
    public void ActivateDoodleWizard()
    {
        //Release both the main move path and the primary play space of their parents so they can operate independantly of each other
        mainMovePath.transform.parent = null;
        playArea.transform.parent = null;
        //Fix the boundries of the primary play space so all of the tiles get sorted into place correctly when we try to categorize them
        FixPlayAreaSize();
        FixPlayAreaPosition();
        // Half a tile in from the left and top edges gives the centre of tile (0, 0).
        playAreaTopLeftOrigin = new Vector2(playArea.bounds.min.x + (Game.TILE_SIZE / 2), playArea.bounds.max.y - (Game.TILE_SIZE / 2));

        //The directions we'll use to create the play area tile map
        FindAndCategorizeAllSpaces();

        // Runs only after the tile dictionaries are filled, since the hazard set-up works from
        // this actor's tile map.
        glyphFireAttack.SetUpHazardDictionary();

        StartCoroutine(IntroScriptedSequence());
    }

	//Starts the actual dialogue with the doodle wizards
	private IEnumerator StartDoodleWizardDialogue()
	{
		// The intro prefab is loaded asynchronously, and the yield waits until request.asset is
		// ready before it is instantiated.
		ResourceRequest request = Resources.LoadAsync("Prefabs/Tutorial/StoryModeIntro");
		yield return request;

		GameObject storyModeIntro = Instantiate(request.asset) as GameObject;
		storyModeIntro.SetActive(true);
		
		storyModeIntro.GetComponent<StoryModeIntro>().doodleWizardActor = this;
		
		// Player movement and the HUD stay off until the named dialogue coroutine finishes,
		// because the yield below blocks until the dialogue ends.
		PlayerMove.pauseMovement = true;
		GameHUD.manager.HideAll();
		yield return StartCoroutine(DialogueSystem.Play("ADVDOODLEBATTLE", this));

		PlayerMove.pauseMovement = false;
		// Destroyed with a one-second delay rather than at once, so the intro object outlives the
		// end of the dialogue briefly.
		Destroy(storyModeIntro, 1f);
	}

    /// <summary>
    /// A timed cutscene. The boss appears and the camera moves to a fixed point, then the dialogue
    /// plays, then music and the boss health bar appear. A forced ten-glyph projectile attack
    /// follows, then control goes back to the player. The waits between steps set the pacing, so
    /// moving one shifts every later step.
    /// </summary>
    private IEnumerator IntroScriptedSequence()
    {
		if(!playerRefSet)
		{
			// Takes the player reference from the hot-swap wheel's active character; Update falls
			// back to the "Player" tag only if this was never set.
			playerRef = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
			playerRefSet = true;
		}
		
		
        SetVisible(true);
        PlayerMove.pauseMovement = true;
        psm.Play("DoodleWizard_Appear_ParticleSystem", this.transform);
        psm.Play("DoodleWizard_Float_ParticleSystem", this.transform);
        AnimationController.Play("Appear", false, true, false);
        AnimationController.AddToQueue("Idle", true, false);
		Audio.PlaySoundEffect("sfx_introtutorial_doodlewizard_appear");

        GameHUD.manager.ShowCinemaBars(1);
        Controls.manager.DisableAllControls();
        GameHUD.manager.CallFadeOutAllUI();
        GameHUD.manager.HideAll();

        CameraController.manager.SetNonPlayerTarget(new Vector3(-245f, 186f, -17f), 1f);
        CameraController.manager.ZoomCameraTo(1.6f, 0.75f);
        yield return new WaitForSeconds(1f);
		
		yield return StartCoroutine(StartDoodleWizardDialogue());
		

        yield return new WaitForSeconds(0.2f);
        SoundManager.PlayConnection("Boss1", false, 0);
        GameHUD.manager.ShowUpperLeft();
        CameraController.manager.SetNonPlayerTarget(this.transform.position, 1f);
        GameObject healthBar = Instantiate(Resources.Load("Prefabs/UI/BossHealthBarDoodleWizard")) as GameObject;
        healthBar.GetComponent<BossHealthBar>().SetBoss(Transform);
        yield return new WaitForSeconds(2f);
        CameraController.manager.ZoomCameraTo(0.55f, 0.33f);

        yield return new WaitForSeconds(1f);   
        // Sets the glyph count on the projectile behaviour before pushing it, so this opening
        // attack always fires ten glyphs whatever its normal count is.
        DoodleWizardGlyphFire glyphFireAttack = (DoodleWizardGlyphFire)ValidBehaviors[AIBehavior.Projectile];
        glyphFireAttack.ForceGlyphAmountToFire(10);
        glyphFireAttack.allowRandomGlyphFire = true;

        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Projectile]);

        yield return new WaitForSeconds(3f);
        CameraController.manager.ZoomCameraTo(0.55f, 2f);

        // Three seconds have already passed since the push, so this wait ends at the end of the
        // GlyphFire clip; for example, a 5-second clip gives a 2-second wait here.
        yield return new WaitForSeconds(AnimationController.GetClipByName("GlyphFire").anim.duration - 3);
        AnimationController.Play("Laugh", true, true, true);
        
        CameraController.manager.ZoomCameraTo(1, 1f);
        CameraController.manager.SetNonPlayerTarget(playerRef.position, 0.3f);
        GameHUD.manager.HideCinemaBars(0.5f);
        GameHUD.manager.CallFadeInAllUI();
        GameHUD.manager.ShowAll();

        yield return new WaitForSeconds(0.3f);
        PlayerMove.pauseMovement = false;
        Controls.manager.EnableAllControls();
        CameraController.manager.SetTarget(playerRef);
        // Started by name so StopTryingToPlayQuoteSfx can stop it with StopCoroutine using the
        // same string.
        StartCoroutine("PlayRandomQuoteAtInterval");
		
        StartCoroutine(StartMainPathMovement());
        AnimationController.Play("Idle", false, true, false);
        // Only now does Update start running the attack timer and the idle fallback.
        activated = true;

        // Arms the first attack timer attackDelay seconds from now.
        AttackExecuted();
    }

    public override void Update()
    {
        // Clearing velocity every frame stops physics pushes or leftover forces from moving the
        // boss off its tweened position.
        Rigidbody2D.velocity = Vector2.zero;
        Rigidbody2D.gravityScale = 0f;
        
        if(activate)
        {
            activate = false;
            ActivateDoodleWizard();
        }

        if(activated)
        {
            if(!playerRefSet)
            {
                playerRef = GameObject.FindWithTag("Player").transform;
                playerRefSet = true;
            }

            // Fires once per cycle. attackTimerOver stays true until AttackExecuted clears it, and
            // no attack is chosen while the Hurt behaviour is on the stack. For example, if
            // AttackExecuted ran at time 30 with a 4-second delay, ChooseAttack runs on the first
            // frame after 34.
            if(EnhancedTime.TimeAtBeginningOfFrame > attackTimer && !attackTimerOver && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Hurt]))
            {
                attackTimerOver = true;
                ChooseAttack();
            }

            // Falls back to the looping Idle clip whenever no projectile, hurt or chase behaviour
            // is active, the boss is not reacting to damage, and Idle is not already playing.
            if(!BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Projectile]) && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Hurt]) && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Chase]) && !AnimationController.IsClipPlaying("Idle") && !reactToDamage.IsHurt)
            {
                AnimationController.Play("Idle", false, true, false);
            }
        }
        base.Update();
    }

    //Called from animation event
    public void SetActiveContactDamage(bool active)
    {
        contactDamageCollider.enabled = active;
    }

    #region Main Path

    /// <summary>
    /// Eases from the current position to the path's first node, taking distance / moveSpeed
    /// seconds; for example, 22 units at speed 11 takes 2 seconds. After that it hands control to a
    /// looping linear iTween along the named path.
    /// </summary>
    private IEnumerator StartMainPathMovement()
    {
        Vector3 startingPos = transform.position;
        Vector3 endPos = mainMovePath.GetComponent<iTweenPath>().nodes[0];
        float currentLerp = 0f;
        float lerpTime = Vector3.Distance(startingPos, endPos) / moveSpeed;
        float t = 0f;

        while(t < 1)
        {
            // currentLerp is clamped to lerpTime so t reaches exactly 1 and the loop ends on the
            // target point.
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if(currentLerp > lerpTime)
            {
                currentLerp = lerpTime;
            }
            t = currentLerp / lerpTime;

            transform.position = new Vector3(Mathfx.Sinerp(startingPos.x, endPos.x, t), Mathfx.Sinerp(startingPos.y, endPos.y, t), Mathfx.Sinerp(startingPos.z, endPos.z, t));
            yield return null;
        }

        iTween.MoveTo(this.gameObject, iTween.Hash("name", mainMovePathName, "path", iTweenPath.GetPath("DoodleWizardPath1"), "speed", moveSpeed, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear, "movetopath", false));
    }

    /// <summary>
    /// Pauses the path tween and, by default, stores where the boss left the path so
    /// ReturningToPath can glide back to that exact point. Passing false keeps the previously
    /// stored point. Any return already under way is cancelled so it cannot resume the tween
    /// mid-attack.
    /// </summary>
    public void StopMainPathMovement(bool recordPathPos = true)
    {
        iTween.Pause(this.gameObject, "mov");
        if(recordPathPos)
        {
            recordedPathPosition = transform.position; //record the position 
        }
        if(returningToPath)
        {
            returningToPath = false;
            // The string form matches the string StartCoroutine in ReturnToPathAndResume, which is
            // what lets this call stop it.
            StopCoroutine("ReturningToPath");
        }
    }

    public void ReturnToPathAndResume()
    {
        StartCoroutine("ReturningToPath");
    }

    /// <summary>
    /// Resumes straight from the current position without the glide, still after the 0.1-second
    /// delay.
    /// </summary>
    public void ResumePath()
    {
        ReturnToPathCompleted();
    }

    /// <summary>
    /// Uses the same clamped sine ease as StartMainPathMovement, but ends at recordedPathPosition,
    /// and then resumes the tween through ReturnToPathCompleted.
    /// </summary>
    private IEnumerator ReturningToPath()
    {
        returningToPath = true;
        float currentLerp = 0f;
        float lerpTime = Vector3.Distance(transform.position, recordedPathPosition) / moveSpeed;
        float t = 0f;
        Vector3 startingPos = transform.position;

        while(t < 1f)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if(currentLerp > lerpTime)
            {
                currentLerp = lerpTime;
            }
            t = lerpTime > 0f ? currentLerp / lerpTime : 1f;

            transform.position = new Vector3(Mathfx.Sinerp(startingPos.x, recordedPathPosition.x, t), Mathfx.Sinerp(startingPos.y, recordedPathPosition.y, t), Mathfx.Sinerp(startingPos.z, recordedPathPosition.z, t));
            yield return null;
        }

        ReturnToPathCompleted();
    }

    private void ReturnToPathCompleted()
    {
        returningToPath = false;
        StartCoroutine(DelayBeforeResumingTween());
    }

    //This allows us to cover the delay required between the glyph taking back a tile and the doodle wizard taking a hop back on his main path
    private IEnumerator DelayBeforeResumingTween()
    {
        // Leaves time for a glyph to restore a tile before the boss moves on along the path.
        yield return new WaitForSeconds(0.1f);
        iTween.Resume(this.gameObject, "mov");
        if(onResumeMainPath != null)
        {
            onResumeMainPath();
        }
    }

    #endregion

    #region Hide/Unhide

    /// <summary>
    /// Hiding turns off the model and both colliders, so a hidden boss neither deals contact damage
    /// nor can be hit.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if(isVisible)
        {
            characterModel.SetActive(true);
            contactDamageCollider.enabled = true;
            Collider2D.enabled = true;
        }
        else if(!isVisible)
        {
            characterModel.SetActive(false);
            contactDamageCollider.enabled = false;
            Collider2D.enabled = false;
        }
    }

    #endregion

    #region Set-Up

    /// <summary>
    /// Collects every Terrain-layer collider in the play area and walks up from each one to the
    /// nearest ancestor with TileInfo, so one tile object is counted once. It then sorts tiles by
    /// grid position. For a 10 by 8 grid, columns 0 and 9 in rows 1 to 6 are walls, row 0 in
    /// columns 1 to 8 is ceiling, and row 7 in columns 1 to 8 is bottom ground. The four corners
    /// are discarded. Only columns 1 to 8 in rows 1 to 6 stay in groundTiles.
    /// </summary>
    private void FindAndCategorizeAllSpaces()
    {
        Vector2 topLeftCorner = new Vector2(playArea.bounds.min.x, playArea.bounds.max.y);
        Vector2 botRightCorner = new Vector2(playArea.bounds.max.x, playArea.bounds.min.y);
        Vector3 previousPosition = Vector3.zero;
        Vector3 playAreaPosition = playArea.transform.position;

        //Create the tiles and place them into the appropriate categories; these variables hold the parents for all 4 types of tiles
        GameObject groundParent = new GameObject("Ground Spaces"); //We create a parent for the map for parenting the tiles
        GameObject leftSidedWallParent = new GameObject("Wall Spaces");
        GameObject ceilingParent = new GameObject("ceiling Spaces");
        GameObject bottomGroundParent = new GameObject("bottom ground Spaces");

        //Get the amount of rows and columns we need to use that are based on the tile size
        playAreaSizeColRow = (Vector2)playArea.bounds.size / Game.TILE_SIZE;
        playAreaSizeColRow.x = Mathf.Round(playAreaSizeColRow.x);
        playAreaSizeColRow.y = Mathf.Round(playAreaSizeColRow.y);

        Collider2D[] colls = Physics2D.OverlapAreaAll(topLeftCorner, botRightCorner, LayerMask.GetMask("Terrain"));

        for(int i = 0; i < colls.Length; i++)
        {
            if(colls[i] != null)
            {
                //First we need to get the tile's parent; this is how we will add the tile to the appropriate collection with the tilemap
                Transform currentParentTile = colls[i].transform.parent;
                TileInfo tileInfo = null;

                tileInfo = currentParentTile.GetComponent<TileInfo>();
                // Colliders often sit on child objects, so the loop climbs parents until it finds
                // TileInfo; if it reaches the root first, that collider is skipped.
                while(tileInfo == null)
                {
                    currentParentTile = currentParentTile.parent;

                    if(currentParentTile == null)
                    {
                        break;
                    }

                    tileInfo = currentParentTile.GetComponent<TileInfo>();
                }

                if(currentParentTile == null)
                {
                    continue;
                }

                //CATEGORIZE GROUND INITIAL
                if(!groundTiles.ContainsValue(currentParentTile.gameObject) && !groundTiles.ContainsKey(TilePositionToColumnRow(currentParentTile.position)))
                {
                    // Keeps the tile only if its centre lies within half a tile of the outer tile
                    // centres on every side, so tiles just outside the snapped area are ignored.
                    if(currentParentTile.position.x >= (playAreaTopLeftOrigin.x - (Game.TILE_SIZE / 2)))
                    {
                        if(currentParentTile.position.x <= (playAreaTopLeftOrigin.x + ((playAreaSizeColRow.x - 1) * Game.TILE_SIZE) + (Game.TILE_SIZE / 2)))
                        {
                            if(currentParentTile.position.y >= (playAreaTopLeftOrigin.y - ((playAreaSizeColRow.y - 1) * Game.TILE_SIZE)) - (Game.TILE_SIZE / 2))
                            {
                                if(currentParentTile.position.y <= playAreaTopLeftOrigin.y + (Game.TILE_SIZE / 2))
                                {
                                    //We'll make this tile temporarily a part of the ground tiles until we remove the ones we know are in the bounds of the wall tiles
                                    groundTiles.Add(TilePositionToColumnRow(currentParentTile.position), currentParentTile.gameObject);

                                    groundCoords.Add(TilePositionToColumnRow(currentParentTile.position));
                                }
                            }
                        }
                    }
                }
				

                //REMOVE GROUND TILES THAT ARE WALLS
                foreach(KeyValuePair<Vector2, GameObject> tileInGround in groundTiles)
                {
                    //If column is 0 then they are wall tiles on the left side of the pla area
                    if(tileInGround.Key.x == 0 || tileInGround.Key.x == playAreaSizeColRow.x - 1)
                    {
                        if(tileInGround.Key.y > 0)
                        {
                            if(tileInGround.Key.y < playAreaSizeColRow.y - 1)
                            {
                                if(!wallTiles.ContainsValue(tileInGround.Value) && !wallTiles.ContainsKey(tileInGround.Key))
                                {
                                    tileInGround.Value.transform.parent = leftSidedWallParent.transform;
                                    wallTiles.Add(tileInGround.Key, tileInGround.Value);
                                }
                            }
                        }
                    }

                    //REMOVE GROUND TILES THAT ARE CEILINGS
                    if(tileInGround.Key.y == 0)
                    {
                        if(tileInGround.Key.x > 0)
                        {
                            if(tileInGround.Key.x < playAreaSizeColRow.x - 1)
                            {
                                if(!ceilingTiles.ContainsValue(tileInGround.Value) && !ceilingTiles.ContainsKey(tileInGround.Key))
                                {
                                    tileInGround.Value.transform.parent = ceilingParent.transform;
                                    ceilingTiles.Add(tileInGround.Key, tileInGround.Value);
                                }
                            }
                        }
                    }

                    //REMOVE GROUND TILES THAT ARE GROUND TILES LITTERING THE BOTTOM OF THE PLAY SPACE
                    if(tileInGround.Key.y == playAreaSizeColRow.y - 1)
                    {
                        if(tileInGround.Key.x > 0)
                        {
                            if(tileInGround.Key.x < playAreaSizeColRow.x - 1)
                            {
                                if(!groundTilesBottom.ContainsValue(tileInGround.Value) && !groundTilesBottom.ContainsKey(tileInGround.Key))
                                {
                                    tileInGround.Value.transform.parent = bottomGroundParent.transform;
                                    groundTilesBottom.Add(tileInGround.Key, tileInGround.Value);
                                }
                            }
                        }
                    }
                }

                //At the end of each above for loop we'll remove any corners; we never want to get rid of these
                groundTiles.Remove(Vector2.zero); //Remove top left corner
                groundTiles.Remove(new Vector2(0, playAreaSizeColRow.y - 1)); //Remove bottom left corner
                groundTiles.Remove(new Vector2(playAreaSizeColRow.x - 1, 0)); //Remove top right corner
                groundTiles.Remove(new Vector2(playAreaSizeColRow.x - 1, playAreaSizeColRow.y - 1)); //Remove bottom right corner

                //Remove the remaining tiles that contain any tiles we don't care about
                foreach(Vector2 wallCoord in wallTiles.Keys)
                {
                    if(groundTiles.ContainsKey(wallCoord))
                    {
                        groundTiles.Remove(wallCoord);
                    }
                }

                foreach(Vector2 ceilCoord in ceilingTiles.Keys)
                {
                    if(groundTiles.ContainsKey(ceilCoord))
                    {
                        groundTiles.Remove(ceilCoord);
                    }
                }

                foreach(Vector2 bottomCoord in groundTilesBottom.Keys)
                {
                    if(groundTiles.ContainsKey(bottomCoord))
                    {
                        groundTiles.Remove(bottomCoord);
                    }
                }

                foreach(var item in groundTiles.Values)
                {
                    item.transform.parent = groundParent.transform;
                }
            }
        }
    }

    //This is used to turn off a tile from the glyph attack
    public void EraseTile(Vector2 columnRow)
    {
        // Only ground tiles and hazards can be erased. A ground tile is just deactivated so
        // ResetTile can bring it back, while a hazard is destroyed and dropped from the
        // dictionary. A cell that is already inactive is left alone, so no explosion plays twice.
        if(groundTiles.ContainsKey(columnRow) && groundTiles[columnRow].activeInHierarchy)
        {
            psm.Play("MiniDeathExplosion", groundTiles[columnRow].transform.position, Quaternion.identity);
            groundTiles[columnRow].SetActive(false);
        }
        else if(activeHazardTiles.ContainsKey(columnRow) && activeHazardTiles[columnRow].activeInHierarchy)
        {
            psm.Play("MiniDeathExplosion", activeHazardTiles[columnRow].transform.position, Quaternion.identity);
            activeHazardTiles[columnRow].SetActive(false);
            Destroy(activeHazardTiles[columnRow]);
            activeHazardTiles.Remove(columnRow);
        }
    }

    public void EraseTile(GameObject tile)
    {
        // The world position is converted with the same rounding used during mapping, so any point
        // inside a tile's cell finds that tile.
        EraseTile(TilePositionToColumnRow(tile.transform.position));
    }

    //This is used to turn back on a tile from the glyph attack
    public void ResetTile(Vector2 columnRow)
    {
        //First check if the tile we need to turn back on is a ground tile
        if(groundTiles.ContainsKey(columnRow))
        {
            groundTiles[columnRow].SetActive(true);
            if(activeHazardTiles.ContainsKey(columnRow))
            {
                activeHazardTiles[columnRow].SetActive(false);
                activeHazardTiles.Remove(columnRow);
            }
        }
        else if(wallTiles.ContainsKey(columnRow))
        {
            wallTiles[columnRow].SetActive(true);
            if(activeHazardTiles.ContainsKey(columnRow))
            {
                activeHazardTiles[columnRow].SetActive(false);
                activeHazardTiles.Remove(columnRow);
            }
        }
        else if(ceilingTiles.ContainsKey(columnRow))
        {
            ceilingTiles[columnRow].SetActive(true);
            if(activeHazardTiles.ContainsKey(columnRow))
            {
                activeHazardTiles[columnRow].SetActive(false);
                activeHazardTiles.Remove(columnRow);
            }
        }
        else if(openTiles.ContainsKey(columnRow))
        {
            if(activeHazardTiles.ContainsKey(columnRow))
            {
                activeHazardTiles[columnRow].SetActive(false);
                activeHazardTiles.Remove(columnRow);
            }
        }
    }

    public void ResetTile(GameObject obj)
    {
        Vector2 reset = TilePositionToColumnRow(obj.transform.position);
        ResetTile(reset);
    }

    /// <summary>
    /// Reactivates every mapped tile and clears the hazards on those cells. A hazard on a cell
    /// outside these four sets, such as a bottom-ground cell, stays in activeHazardTiles.
    /// </summary>
    public void ResetAllTiles()
    {
        foreach(KeyValuePair<Vector2, GameObject> ground in groundTiles)
        {
            ground.Value.SetActive(true);
            if(activeHazardTiles.ContainsKey(ground.Key))
            {
                activeHazardTiles[ground.Key].SetActive(false);
                activeHazardTiles.Remove(ground.Key);
            }
        }

        foreach(KeyValuePair<Vector2, GameObject> wall in wallTiles)
        {
            wall.Value.SetActive(true);
            if(activeHazardTiles.ContainsKey(wall.Key))
            {
                activeHazardTiles[wall.Key].SetActive(false);
                activeHazardTiles.Remove(wall.Key);
            }
        }

        foreach(KeyValuePair<Vector2, GameObject> ceiling in ceilingTiles)
        {
            ceiling.Value.SetActive(true);
            if(activeHazardTiles.ContainsKey(ceiling.Key))
            {
                activeHazardTiles[ceiling.Key].SetActive(false);
                activeHazardTiles.Remove(ceiling.Key);
            }
        }

        foreach(KeyValuePair<Vector2, GameObject> open in openTiles)
        {
            open.Value.SetActive(true);
            if(activeHazardTiles.ContainsKey(open.Key))
            {
                activeHazardTiles[open.Key].SetActive(false);
                activeHazardTiles.Remove(open.Key);
            }
        }
    }

    /// <summary>
    /// Rounds the offset from the top-left tile centre to whole tiles. Abs makes the row count grow
    /// downward. For example, a point 2 tiles right of and 3.4 tiles below the origin maps to (2,
    /// 3).
    /// </summary>
    public Vector2 TilePositionToColumnRow(Vector3 position)
    {
        return new Vector2(Mathf.RoundToInt((position.x - playAreaTopLeftOrigin.x) / Game.TILE_SIZE), Mathf.RoundToInt(Mathf.Abs(position.y - playAreaTopLeftOrigin.y) / Game.TILE_SIZE));
    }

    /// <summary>
    /// Moves the play area so its grid lines match a real terrain tile, using the first Terrain
    /// collider found inside it as the anchor. With an odd number of tiles, the area's centre must
    /// sit on a tile centre, so the offset is rounded to a whole number. With an even number, the
    /// centre sits on a tile edge, so the offset is moved to the nearest .5. For example, 3.2 and
    /// 3.7 both become 3.5.
    /// </summary>
    public void FixPlayAreaPosition()
    {
        Vector2 topLeftCorner = new Vector2(playArea.bounds.min.x, playArea.bounds.max.y);
        Vector2 botRightCorner = new Vector2(playArea.bounds.max.x, playArea.bounds.min.y);
        Vector3 previousPosition = Vector3.zero;
        Vector3 playAreaPosition = playArea.transform.position;

        Collider2D coll = Physics2D.OverlapArea(topLeftCorner, botRightCorner, LayerMask.GetMask("Terrain"));
        if(coll != null)
        {
            previousPosition = coll.transform.position;
            if(coll.gameObject.tag == "OneSided")
            {
                previousPosition.y -= oneSidedPlatformYOffset;
            }

            float offsetVal = (previousPosition.x - playAreaPosition.x) / TILE_SIZE;

            if(playAreaCols % 2 == 0) //even
            {
                if(Mathf.Abs(Mathf.Ceil(offsetVal) - offsetVal) >= Mathf.Abs(Mathf.Floor(offsetVal) - offsetVal))
                {
                    offsetVal = Mathf.Round(offsetVal);
                    offsetVal += 0.5f;
                }
                else if(Mathf.Abs(Mathf.Ceil(offsetVal) - offsetVal) < Mathf.Abs(Mathf.Floor(offsetVal) - offsetVal))
                {
                    offsetVal = Mathf.Round(offsetVal);
                    offsetVal -= 0.5f;
                }
            }
            else //odd
            {
                offsetVal = Mathf.Round(offsetVal);
            }

            // Places the area's centre offsetVal tiles from the anchor; for example, an anchor at
            // x = 10 with offset 2 puts the centre at 10 - 2 × 2.67 = 4.66.
            playAreaPosition.x = -(TILE_SIZE * offsetVal - previousPosition.x);

            offsetVal = (previousPosition.y - playAreaPosition.y) / TILE_SIZE;

            if(playAreaRows % 2 == 0) //even
            {
                if(Mathf.Abs(Mathf.Ceil(offsetVal) - offsetVal) >= Mathf.Abs(Mathf.Floor(offsetVal) - offsetVal))
                {
                    offsetVal = Mathf.Round(offsetVal);
                    offsetVal += 0.5f;
                }
                else if(Mathf.Abs(Mathf.Ceil(offsetVal) - offsetVal) < Mathf.Abs(Mathf.Floor(offsetVal) - offsetVal))
                {
                    offsetVal = Mathf.Round(offsetVal);
                    offsetVal -= 0.5f;
                }
            }
            else //odd
            {
                offsetVal = Mathf.Round(offsetVal);
            }

            playAreaPosition.y = -(TILE_SIZE * offsetVal - previousPosition.y);
            // The new position uses only x and y, so the play area's z is set to 0.
            playArea.transform.position = new Vector3(playAreaPosition.x, playAreaPosition.y);
        }
    }

    //fix the size of the play area; we need this before we can divide it into a grid structure
    private void FixPlayAreaSize()
    {
        Vector2 colBox;
        colBox = new Vector2();
        float tempNum = playArea.bounds.size.x / Game.TILE_SIZE;
        tempNum = Mathf.Round(tempNum);
        colBox.x = tempNum * Game.TILE_SIZE;
        playAreaCols = (int)tempNum;

        tempNum = playArea.bounds.size.y / Game.TILE_SIZE;
        tempNum = Mathf.Round(tempNum);
        colBox.y = tempNum * TILE_SIZE;
        playAreaRows = (int)tempNum;

        playArea.size = colBox;
    }
    #endregion

    /// <summary>
    /// Handler for the HUD's character-swap event, subscribed in Awake and removed in OnDestroy.
    /// </summary>
    public void UpdatePlayerTarget(GameObject target)
    {
        playerRef = target.transform;
    }

    //----------------------------------------Attack End------------------------------------------//

    #region Attack Rolls and Resulting Behaviors
    //Rolls for an attack, sets the corresponding attack that we roll on, then pushes it onto the behaviors list
    private void ChooseAttack()
    {
        //If this is at 3, that means that GlyphFire has executed 3 times, guarenteeing us a GlyphErase every time
        if(timesGlyphFireExecuted < 3)
        {
            attackRoll = Random.value;

            if(attackRoll < 0.33f)
            {
                timesGlyphFireExecuted++;
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Projectile]);
            }
            else if(attackRoll < 0.66f)
            {
                timesGlyphFireExecuted++;
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Spawner]);
            }
            else
            {
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Chase]);
            }
        }
        //timesGlyphFireExecuted = 3
        else
        {
            timesGlyphFireExecuted = 0;
            BehaviorCollection.Push(ValidBehaviors[AIBehavior.DoodleWizardErase]);
        }
    }

    public void AttackFrequencyCheck()
    {
    }

    //Rolls for the next attack using a random number generator and causes the desired result
    public void RollForNextAttack()
    {
        isPursuingPlayer = false;
        attackRoll = UnityEngine.Random.Range(0f, 1f);

        attackChances[0] = new KeyValuePair<string, float>("NormalProjectile", normalAttackChance);
        attackChances[1] = new KeyValuePair<string, float>("BounceProjectile", bounceAttackChance);
        attackChances[2] = new KeyValuePair<string, float>("NormalProjectile", explosionChance);

        float offset = 0f;
        for(int i = 0; i < attackChances.Count; i++)
        {
            offset += attackChances[i].Value;
            if(attackRoll <= offset)
            {
                nextAttack = attackChances[i].Key;
                break;
            }
        }

        last7Attacks.Insert(0, nextAttack);
        last7Attacks.RemoveAt(last7Attacks.Count - 1);
    }

    //This is called from inside the attack class once its knockback has elapsed
    public void AttackExecuted()
    {
        attackTimerOver = false;
        attackTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;

        normalAttackChance = .33f;
        bounceAttackChance = .33f;
        explosionChance = .33f;

        AttackFrequencyCheck();
    }

    //Increases the chance of normal projectile attack by the desired amount and takes the difference between that and 100% split evenly between the rest
    public void IncreaseNormalProjectileAttackChance(float num)
    {
        normalAttackChance += num;
        bounceAttackChance -= (num / 2);
        explosionChance -= (num / 2);
        ClampAttackChances();
    }

    public void IncreaseBounceProjectileAttackChance(float num)
    {
        bounceAttackChance += num;
        normalAttackChance -= (num / 2);
        explosionChance -= (num / 2);
        ClampAttackChances();
    }

    public void IncreaseExplosionAttackChance(float num)
    {
        explosionChance += num;
        normalAttackChance -= (num / 2);
        bounceAttackChance -= (num / 2);
        ClampAttackChances();
    }

    public void DecreaseNormalProjectileAttackChance(float num)
    {
        normalAttackChance -= num;
        bounceAttackChance += (num / 2);
        explosionChance += (num / 2);
        ClampAttackChances();
    }

    public void DecreaseBounceProjectileAttackChance(float num)
    {
        bounceAttackChance -= num;
        normalAttackChance += (num / 2);
        explosionChance += (num / 2);
        ClampAttackChances();
    }

    public void DecreaseExplosionAttackChance(float num)
    {
        explosionChance -= num;
        normalAttackChance += (num / 2);
        bounceAttackChance += (num / 2);
        ClampAttackChances();
    }

    /// <summary>
    /// Each weight is clamped to 0 to 1 on its own, so when a shift pushes a weight past a limit,
    /// the three no longer add up to the same total.
    /// </summary>
    private void ClampAttackChances()
    {
        normalAttackChance = Mathf.Clamp01(normalAttackChance);
        bounceAttackChance = Mathf.Clamp01(bounceAttackChance);
        explosionChance = Mathf.Clamp01(explosionChance);
    }

    /// <summary>
    /// With true, turns off collision between this actor's collider and every Terrain-layer
    /// collider under the ground tiles and active hazards, inactive ones included, and records each
    /// one. With false, turns collision back on for every recorded collider.
    /// </summary>
    public void IgnoreTerrainCollision(bool ignore = true)
    {
        if(ignore)
        {
            foreach(GameObject gObj in GroundTiles.Values)
            {
                Collider2D[] colls = gObj.GetComponentsInChildren<Collider2D>(true); //include inactive components
                foreach(Collider2D col in colls)
                {
                    if(col != null && col.gameObject.layer == LayerMask.NameToLayer("Terrain"))
                    {
                        ignoredColliders.Add(col);
                        Physics2D.IgnoreCollision(Collider2D, col, true);
                    }
                }
            }

            foreach(GameObject gObj in ActiveHazardTiles.Values)
            {
                Collider2D[] colls = gObj.GetComponentsInChildren<Collider2D>(true);
                foreach(Collider2D col in colls)
                {
                    if(col != null && col.gameObject.layer == LayerMask.NameToLayer("Terrain"))
                    {
                        ignoredColliders.Add(col);
                        Physics2D.IgnoreCollision(Collider2D, col, true);
                    }
                }
            }
        }
        else if(!ignore && ignoredColliders.Count > 0)
        {
            foreach(Collider2D col in ignoredColliders)
            {
                Physics2D.IgnoreCollision(Collider2D, col, false);
            }
        }
    }
    #endregion

    #region Speaking

    /// <summary>
    /// Does nothing while a quote is still playing. With avoidLastPlayed set, it rerolls at most
    /// about ten times to avoid repeating the last clip and then accepts whatever it drew. The
    /// matching duration keeps playingQuote true until the clip ends.
    /// </summary>
    public void PlayRandomQuoteSfx(bool avoidLastPlayed = false)
    {
        if(!playingQuote)
        {
            int quoteIndex = Random.Range(0, quoteClips.Length);

            if(avoidLastPlayed)
            {
                int cycles = 0;
                while(quoteIndex == lastPlayedQuoteIndex)
                {
                    quoteIndex = Random.Range(0, quoteClips.Length);

                    cycles++;
                    if(cycles > 10)
                    {
                        break;
                    }
                }
            }

            lastPlayedQuoteIndex = quoteIndex;
            Audio.PlaySoundEffect(quoteClips[quoteIndex]);
            StartCoroutine("PlayingQuote", quoteClipDurations[quoteIndex]);
        }
    }

    /// <summary>
    /// Clears the flag after the clip's listed length, so PlayRandomQuoteSfx waits for the current
    /// line to end before starting another.
    /// </summary>
    private IEnumerator PlayingQuote(float duration)
    {
        playingQuote = true;
        yield return new WaitForSeconds(duration);
        playingQuote = false;
    }

    public void StopTryingToPlayQuoteSfx()
    {
        StopCoroutine("PlayRandomQuoteAtInterval");
    }

    private IEnumerator PlayRandomQuoteAtInterval()
    {
        while(true)
        {
            // The integer overload of Random.Range excludes its upper bound, so the extra time is
            // a whole number from 0 to 9.
            float randomExtra = Random.Range(0, 10);
            yield return new WaitForSeconds(15f + randomExtra); //Time added will cycle between 15 - 24s
            PlayRandomQuoteSfx(false);
        }
    }
    #endregion

    #region Environment Helpers
    /// <summary>
    /// Lets other code check whether a voice line is playing before starting its own sound.
    /// </summary>
    public bool IsPlayingQuoteSfx
    {
        get
        {
            return playingQuote;
        }
    }

    //quoteClips and durations must be in the same order!
    private string[] quoteClips = new string[]
    {
        "sfx_boss_doodlewizard_randomquote1",
        "sfx_boss_doodlewizard_randomquote2",
        "sfx_boss_doodlewizard_randomquote3",
        "sfx_boss_doodlewizard_randomquote4",
    };

    /// <summary>
    /// Entries match quoteClips by index; a clip added without its duration would make the lookup
    /// in PlayRandomQuoteSfx go out of range.
    /// </summary>
    private float[] quoteClipDurations = new float[]
    {
        2.311f,
        0.77f,
        1.488f,
        1.778f
    };


    #endregion

    #region Properties

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by callers alter the map
    /// that EraseTile and ResetTile use.
    /// </summary>
    public Dictionary<Vector2, GameObject> GroundTiles
    {
        get
        {
            return groundTiles;
        }
    }

    public Dictionary<Vector2, GameObject> WallTiles
    {
        get
        {
            return wallTiles;
        }
    }

    public Dictionary<Vector2, GameObject> CeilingTiles
    {
        get
        {
            return ceilingTiles;
        }
    }

    public Dictionary<Vector2, GameObject> BottomGroundTiles
    {
        get
        {
            return groundTilesBottom;
        }
    }

    /// <summary>
    /// The setter replaces the whole hazard map that EraseTile, ResetTile and
    /// IgnoreTerrainCollision read from then on.
    /// </summary>
    public Dictionary<Vector2, GameObject> ActiveHazardTiles
    {
        get
        {
            return activeHazardTiles;
        }
        set
        {
            activeHazardTiles = value;
        }
    }
    
    /// <summary>
    /// The point saved by the last StopMainPathMovement, which ReturningToPath glides back to.
    /// </summary>
    public Vector3 RecordedPathPosition
    {
        get
        {
            return recordedPathPosition;
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Removes the handler added in Awake, so the HUD event no longer calls this destroyed
        // actor.
        GameHUD.manager.NewCharacterLoaded -= UpdatePlayerTarget;
    }
}
