/*
 * Runs the boss's glyph attack. Enter picks ground tiles and the same number of hidden hazard
 * clones, then starts the attack animation. Frame callbacks from that animation first spawn one
 * glyph per tile near the boss, then send glyph i to tile i. When a glyph lands, its tile is
 * hidden and the hazard at the same index takes its place and is registered with the boss.
 * SetUpHazardDictionary must run before any attack, since hazards are cloned from the templates it
 * stores. If the Hurt behaviour starts before the glyphs fly, spawned glyphs are destroyed and
 * this behaviour removes itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DoodleWizardGlyphFire : AIActorBehavior
{
    DoodleWizardAIActor DWActor;
    DoodleWizardGlyphFireProperties properties;
    /// <summary>
    /// Paired by index with chosenGroundHazards: the hazard at index i replaces the tile at index i
    /// when its glyph lands.
    /// </summary>
    List<GameObject> chosenGroundTiles = new List<GameObject>();
    List<GameObject> chosenGroundHazards = new List<GameObject>();
    /// <summary>
    /// Template hazard objects keyed by type, filled only by SetUpHazardDictionary; every hazard
    /// placed in an attack is a clone of one of these.
    /// </summary>
    Dictionary<HazardType, GameObject> hazardObjReference = new Dictionary<HazardType, GameObject>();
    /// <summary>
    /// Set when SpawnGlyphs has created every glyph and cleared again by FireGlyphs; Update reads
    /// it together with glyphsFired to decide whether a hurt interruption has glyphs to destroy.
    /// </summary>
    bool glyphsSpawned;
    bool glyphsFired;
    Coroutine spawnGlyphsRoutine;
    int currentNumOfGlyphsToFire;
    /// <summary>
    /// When true, the next Enter picks scattered tiles away from the player instead of a run near
    /// the player; FireGlyphs clears it, so it affects one attack only.
    /// </summary>
    public bool allowRandomGlyphFire;
    /// <summary>
    /// Keeps Enter from resetting the glyph count after ForceGlyphAmountToFire; FireGlyphs clears
    /// it after one attack.
    /// </summary>
    bool glyphAmountForced;
    List<GlyphProjectile> spawnedGroundGlyphs = new List<GlyphProjectile>();
    List<GlyphProjectile> spawnedWallGlyphs = new List<GlyphProjectile>();
    List<GlyphProjectile> spawnedCeilingGlyphs = new List<GlyphProjectile>();

    public event OnTilesFound onTilesFound;

    public DoodleWizardGlyphFire(AIActor actor, DoodleWizardGlyphFireProperties newProperties)
    {
        Priority = EnemyPriority.WEAPON;
        AIBehaviorType = AIBehavior.Projectile;
        AIActor = actor;
        Actor = actor;

        properties = newProperties;
        DWActor = actor as DoodleWizardAIActor;

        // Initial glyph count; Enter sets the same value again on each attack unless a count was
        // forced.
        currentNumOfGlyphsToFire = 3;
    }

    public override void Enter()
    {
        if (glyphAmountForced)
        {
            Debug.Log("Don't do anything to glyphs to fire.");
        }
        else
        {
            currentNumOfGlyphsToFire = 3;
        }

        // Path movement stays stopped for the whole attack; every way out of this behaviour calls
        // ResumePath before removing it.
        DWActor.StopMainPathMovement(true);

        chosenGroundTiles.Clear();
        chosenGroundTiles.TrimExcess();

        if (allowRandomGlyphFire == false)
        {
            chosenGroundTiles = GetGroundTilesToChange();
        }
        else
        {
            chosenGroundTiles = GetRandomGroundTilesToChange();
        }
            
        // Zero tiles happens when no active tile is within three tiles of the player, or when
        // every random pick was rejected; the behaviour then ends at once without playing the
        // animation.
        if (chosenGroundTiles.Count == 0)
        {
            Debug.Log("Doodle Wizard has no more ground to choose from", DWActor.gameObject);

            DWActor.ResumePath();
            DWActor.BehaviorCollection.Remove(this);

            base.Enter();
            return;
        }

        chosenGroundHazards = new List<GameObject>(chosenGroundTiles.Count);
        chosenGroundHazards = GetGroundHazardTiles(chosenGroundTiles.Count);

        // Both flags are reset before the animation starts so Update reads only the state of this
        // attack.
        glyphsFired = false;
        glyphsSpawned = false;
        spawnedGroundGlyphs.Clear();

        StartAttack();

        base.Enter();
    }

    public override void Exit()
    {
        Debug.Log("Destroying all spawned glyphs: Exit");
        DWActor.AttackExecuted();

        base.Exit();
    }

    public override void Update()
    {
        // DoodleWizardKnockback declares itself AIBehavior.Hurt, so this checks every frame
        // whether the boss has been hit during the attack.
        if (DWActor.BehaviorCollection.Contains(DWActor.ValidBehaviors[AIBehavior.Hurt]))
        {
            // Once glyphs are spawned but not fired, they are destroyed and the frame handler
            // detached so FireGlyphs never runs on them.
            if (glyphsSpawned)
            {
                DestroyAllSpawnedGlyphs();
                DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
                DWActor.BehaviorCollection.Remove(this);
            }

            // Also removes the behaviour when the hit comes before spawning finished; after
            // firing, glyphs already in flight are left to land.
            if (glyphsFired == false && glyphsSpawned == false)
            {
                if (spawnGlyphsRoutine != null)
                {
                    Actor.StopCoroutine(spawnGlyphsRoutine);
                }
                DestroyAllSpawnedGlyphs();
                DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
                DWActor.BehaviorCollection.Remove(this);
            }            
        }            

        base.Update();
    }

    void StartAttack()
    {
        Audio.PlaySoundEffect("sfx_boss_doodlewizard_drawglyphs");
        DWActor.AnimationController.Play(properties.glyphAttackAnimationName, true, true, true);
        DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnEnterFrame += AttackAnimationOnEnterFrame;
        // Mirrors the spawn area to the side the boss faces: a local x of -2 becomes 2 with a
        // facing of 1, and -2 with a facing of -1.
        properties.glyphSpawnArea.transform.SetLocalX(Mathf.Abs(properties.glyphSpawnArea.transform.localPosition.x) * Actor.GetFacing());
    }

    /// <summary>
    /// Called on every frame of the attack clip; with the default properties glyphs start spawning
    /// on frame 22 and fly on frame 84.
    /// </summary>
    void AttackAnimationOnEnterFrame(int currentFrame)
    {
        if (currentFrame == properties.spawnGlyphsOnFrame)
        {
            spawnGlyphsRoutine = Actor.StartCoroutine(SpawnGlyphs());                
        }

        if (currentFrame == properties.fireGlyphsOnFrame)
        {
            FireGlyphs(); 
            // Detached after firing so a later pass over the same frame cannot fire again, and so
            // the next StartAttack does not add a second handler.
            DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
        }
    }

    /// <summary>
    /// Spawns glyphs one after another over time; each is parented to the boss so it follows the
    /// boss until FireGlyphs detaches it.
    /// </summary>
    public IEnumerator SpawnGlyphs()
    {
        // Spawning starts a frame after the frame callback, then a further 0.1 s; with three tiles
        // the last glyph appears about 0.3 s after that.
        yield return null;
        spawnedGroundGlyphs.Clear();
        spawnedGroundGlyphs.TrimExcess();

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < chosenGroundTiles.Count; i++)
        {
            GameObject newGlyph = UnityEngine.Object.Instantiate(properties.glyphProjectile) as GameObject;
            newGlyph.SetActive(true);

            // Random point within 80% of the spawn area's half-size on each axis around its
            // transform position, e.g. extents (2, 1) give x within ±1.6 and y within ±0.8.
            newGlyph.transform.position = new Vector2(
                properties.glyphSpawnArea.transform.position.x + properties.glyphSpawnArea.bounds.extents.x * UnityEngine.Random.Range(-(0.8f), 0.8f),
                properties.glyphSpawnArea.transform.position.y + properties.glyphSpawnArea.bounds.extents.y * UnityEngine.Random.Range(-(0.8f), 0.8f));
            newGlyph.transform.parent = DWActor.transform;

            GlyphProjectile newProjectile = newGlyph.GetComponent<GlyphProjectile>();
            newProjectile.OnArrived += GlyphArrivedAtDestination;
            // Added in tile order, so list index i matches chosenGroundTiles index i, which
            // FireGlyphs relies on.
            spawnedGroundGlyphs.Add(newProjectile);
                        
            yield return new WaitForSeconds(0.1f);
        }

        spawnedWallGlyphs.Clear();
        spawnedWallGlyphs.TrimExcess();
        spawnedCeilingGlyphs.Clear();
        spawnedCeilingGlyphs.TrimExcess();

        glyphsSpawned = true;
    }

    void FireGlyphs()
    {
        for (int i = 0; i < spawnedGroundGlyphs.Count; i++)
        {
            // Unparenting makes the glyph fly in world space, no longer carried along by the boss.
            spawnedGroundGlyphs[i].transform.parent = null;
            spawnedGroundGlyphs[i].SetDestination(chosenGroundTiles[i], GlyphProjectile.FlightPathType.Normal_EaseOutOnly);
        }

        // glyphsFired true with glyphsSpawned false tells Update not to destroy glyphs in flight
        // if the boss is hurt now.
        glyphsFired = true;
        glyphsSpawned = false;
        glyphAmountForced = false;
        allowRandomGlyphFire = false;

        // If the attack clip is still playing, leaving waits for its completion so the animation
        // is not cut; otherwise the boss resumes its path at once.
        if (DWActor.AnimationController.IsClipPlaying(properties.glyphAttackAnimationName))
        {
            DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnComplete += OnFireAnimationCompleteExit;
        }
        else
        {
            DWActor.ResumePath();
            DWActor.BehaviorCollection.Remove(this);
        }
    }

    /// <summary>
    /// Detaches itself first so a later completion of the same clip does not remove the behaviour
    /// again.
    /// </summary>
    void OnFireAnimationCompleteExit(AfterEffectAnimation anim)
    {
        DWActor.AnimationController.GetClipByName(properties.glyphAttackAnimationName).anim.OnComplete -= OnFireAnimationCompleteExit;
        DWActor.ResumePath();
        DWActor.BehaviorCollection.Remove(this);
    }

    /// <summary>
    /// Each glyph calls this once on arrival; the handler is detached before anything else so a
    /// glyph cannot trigger it twice.
    /// </summary>
    void GlyphArrivedAtDestination(GameObject tileToChange, GlyphProjectile sender)
    {
        sender.OnArrived -= GlyphArrivedAtDestination;

        // Only tiles chosen by this attack are changed; an unknown tile leaves everything as it
        // is.
        if (chosenGroundTiles.Contains(tileToChange))
        {
            Audio.PlaySoundEffect("sfx_chazz_poof");
            int index = chosenGroundTiles.IndexOf(tileToChange);
            chosenGroundTiles[index].SetActive(false);
            chosenGroundHazards[index].SetActive(true);

            // The hazard is moved onto the hidden tile's position, so it occupies exactly that
            // grid cell.
            chosenGroundHazards[index].transform.position = chosenGroundTiles[index].transform.position;

            // The cell key comes from TilePositionToColumnRow; a hazard that is already registered
            // is not added a second time.
            if (!DWActor.ActiveHazardTiles.ContainsValue(chosenGroundHazards[index]))
            {
                DWActor.ActiveHazardTiles.Add(DWActor.TilePositionToColumnRow(chosenGroundHazards[index].transform.position), chosenGroundHazards[index]);
            }
        }
    }

    /// <summary>
    /// Makes exactly currentNumOfGlyphsToFire random picks without retrying: a pick that is
    /// inactive, already chosen, or no more than two tile sizes from the player is dropped. With
    /// three picks and one rejected, the list holds two tiles, and it can be empty.
    /// </summary>
    public List<GameObject> GetRandomGroundTilesToChange()
    {
        List<GameObject> groundTilesToChange = new List<GameObject>();

        int num = currentNumOfGlyphsToFire;

        List<Vector2> tilePositions = new List<Vector2>(DWActor.GroundTiles.Keys);

        for (int i = 0; i < currentNumOfGlyphsToFire; i++)
        {    
            Vector2 tilePosition = tilePositions[UnityEngine.Random.Range(0, tilePositions.Count)];

            if (DWActor.GroundTiles[tilePosition].activeInHierarchy 
                && !groundTilesToChange.Contains(DWActor.GroundTiles[tilePosition])
                && Vector3.Distance(DWActor.GroundTiles[tilePosition].transform.position, DWActor.playerRef.position) > Game.TILE_SIZE * 2)
            {
                groundTilesToChange.Add(DWActor.GroundTiles[tilePosition]);
                num--;
            }                 
        }

        return groundTilesToChange;
    }

    /// <summary>
    /// Builds a horizontal run of tiles near the player, then fills any shortfall with random tiles
    /// anywhere. Returns an empty list when no active tile lies within three tile sizes of the
    /// player.
    /// </summary>
    public List<GameObject> GetGroundTilesToChange()
    {
        List<GameObject> groundTilesToChange = new List<GameObject>();
        List<Vector2> eligibleTilePositions = new List<Vector2>();

        foreach (KeyValuePair<Vector2, GameObject> pair in DWActor.GroundTiles)
        {
            if (pair.Value.activeInHierarchy && Vector3.Distance(pair.Value.transform.position, DWActor.playerRef.position) < Game.TILE_SIZE * 3f)
            {
                eligibleTilePositions.Add(pair.Key);
            }
        }

        Vector2 randomTilePositon;

        if (eligibleTilePositions.Count > 0)
        {
            // The anchor is a random eligible tile; the walks below treat dictionary keys as grid
            // coordinates one unit apart along x.
            randomTilePositon = eligibleTilePositions[UnityEngine.Random.Range(0, eligibleTilePositions.Count)];
        }
        else
        {
            return groundTilesToChange;
        }

        int num = currentNumOfGlyphsToFire;

        int length = num;
        // Walks right from the anchor, offset 0 being the anchor itself, and stops at the first
        // missing, inactive or already chosen tile. E.g. with three glyphs, anchor (5,0) and no
        // tile at (7,0), it adds (5,0) and (6,0), leaving one to find.
        for (int x = 0; x < length; x++)
        {
            if (DWActor.GroundTiles.ContainsKey(new Vector2(randomTilePositon.x + x, randomTilePositon.y)) &&
                DWActor.GroundTiles[new Vector2(randomTilePositon.x + x, randomTilePositon.y)].activeInHierarchy &&
                !groundTilesToChange.Contains(DWActor.GroundTiles[new Vector2(randomTilePositon.x + x, randomTilePositon.y)]))
            {
                groundTilesToChange.Add(DWActor.GroundTiles[new Vector2(randomTilePositon.x + x, randomTilePositon.y)]);
                num--;
            }
            else
            {
                break;
            }                
        }

        // The remaining count is the budget for the leftward walk, which begins at offset 1, the
        // tile left of the anchor.
        length = num;
        for (int z = 1; z <= length; z++)
        {            
            if (DWActor.GroundTiles.ContainsKey(new Vector2(randomTilePositon.x - z, randomTilePositon.y)) && 
                DWActor.GroundTiles[new Vector2(randomTilePositon.x - z, randomTilePositon.y)].activeInHierarchy &&
                !groundTilesToChange.Contains(DWActor.GroundTiles[new Vector2(randomTilePositon.x - z, randomTilePositon.y)]))
            {
                groundTilesToChange.Add(DWActor.GroundTiles[new Vector2(randomTilePositon.x - z, randomTilePositon.y)]);
                num--;
            }
            else
            {
                break;
            }                
        }

        // Fills what is left with random active tiles that have no distance limit, making at most
        // one more attempt than there are tiles, so the list can still fall short of the requested
        // count.
        List<Vector2> tilePositions = new List<Vector2>(DWActor.GroundTiles.Keys);
        for (int i = 0; i <= DWActor.GroundTiles.Count; i++)
        {
            if (num == 0)
            {
                break;
            }

            int randomTilePos = UnityEngine.Random.Range(0, tilePositions.Count);

            if (DWActor.GroundTiles[tilePositions[randomTilePos]].activeInHierarchy &&
                !groundTilesToChange.Contains(DWActor.GroundTiles[tilePositions[randomTilePos]]))
            {
                groundTilesToChange.Add(DWActor.GroundTiles[tilePositions[randomTilePos]]);
                num--;
            }                
        }

        return groundTilesToChange;
    }

    /// <summary>
    /// Creates capacityOfList hazards, one per chosen tile; each is a random type from
    /// groundHazardTypes, which must not be empty.
    /// </summary>
    public List<GameObject> GetGroundHazardTiles(int capacityOfList)
    {
        List<GameObject> groundHazardTilesToChange = new List<GameObject>(capacityOfList);
        for (int i = 0; i < groundHazardTilesToChange.Capacity; i++)
        {
            GameObject hazardObj = GetRandomHazardGameObject(properties.groundHazardTypes);
            // Hazards stay hidden until their glyph lands in GlyphArrivedAtDestination.
            hazardObj.SetActive(false);

            groundHazardTilesToChange.Add(hazardObj);
        }

        return groundHazardTilesToChange;
    }

    private GameObject GetRandomHazardGameObject(List<HazardType> allowedHazards)
    {
        HazardType randomHazard = allowedHazards[UnityEngine.Random.Range(0, allowedHazards.Count)];
        // Throws KeyNotFoundException for a type that SetUpHazardDictionary never stored.
        GameObject obj = UnityEngine.Object.Instantiate(hazardObjReference[randomHazard]) as GameObject;

        return obj;
    }

    /// <summary>
    /// Destroys the glyph objects in all three lists, then empties the lists so a later call finds
    /// nothing to destroy.
    /// </summary>
    void DestroyAllSpawnedGlyphs()
    {
        if (spawnedGroundGlyphs.Count > 0)
        {
            for (int i = spawnedGroundGlyphs.Count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(spawnedGroundGlyphs[i].gameObject);
            }
        }
        if (spawnedWallGlyphs.Count > 0)
        {
            for (int i = spawnedWallGlyphs.Count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(spawnedWallGlyphs[i].gameObject);
            }
        }
        if (spawnedCeilingGlyphs.Count > 0)
        {
            for (int i = spawnedCeilingGlyphs.Count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(spawnedCeilingGlyphs[i].gameObject);
            }
        }

        spawnedGroundGlyphs.Clear();
        spawnedWallGlyphs.Clear();
        spawnedCeilingGlyphs.Clear();
    }

    /// <summary>
    /// Creates one template per hazard type and stores it for cloning. Must run once before the
    /// first attack: Dictionary.Add throws on a second call because the keys already exist.
    /// </summary>
    public void SetUpHazardDictionary()
    {
        // Batching is turned off only while these four templates are built and switched back on
        // straight after.
        ATBuilder.forceDoNotBatch = true;
        GameObject lava = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.hazardPit_twoSided_single, Variant.Color0);
        GameObject spikes = ATBuilder.CreateSpike(Theme.IceKingdom, TileClassification.hazard_standardSpike);
        GameObject springLauncher = ATBuilder.CreateSpringboard(Theme.DoodleKingdom, 5, EmitDirection.Up);
        GameObject fallingBlock = ATBuilder.CreateFallingBlock(Theme.DoodleKingdom);

        ATBuilder.forceDoNotBatch = false;

        hazardObjReference.Add(HazardType.Lava, lava);
        hazardObjReference.Add(HazardType.Spikes, spikes);
        hazardObjReference.Add(HazardType.SpringLauncher, springLauncher);
        hazardObjReference.Add(HazardType.FallingBlock, fallingBlock);

        // Only the spike template's sprites under its "Model" child get sorting order 10; the
        // other templates keep their defaults.
        Transform model = spikes.transform.FindChild("Model");
        if (model != null)
        {
            foreach (Transform child in model)
            {
                if (child.GetComponent<tk2dSprite>() != null)
                {
                    child.GetComponent<tk2dSprite>().SortingOrder = 10;
                }
            }
        }

        // Templates are hidden so that only their clones appear in the level.
        lava.SetActive(false);
        spikes.SetActive(false);
        springLauncher.SetActive(false);
        fallingBlock.SetActive(false);
    }

    /// <summary>
    /// Overrides the glyph count for the next attack only; FireGlyphs clears the flag again, after
    /// which Enter goes back to three.
    /// </summary>
    public void ForceGlyphAmountToFire(int amount)
    {
        currentNumOfGlyphsToFire = amount;
        glyphAmountForced = true;
    }
}
