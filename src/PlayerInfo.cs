/*
 * Owns the player's Inventory and the instantiated playable characters, tracks which are unlocked,
 * and places the chosen one in the scene. AwakeInit must run first: it creates the dictionary and
 * the inventory and hands the inventory to BadServiceLocator. StartInit then gets a
 * CoroutineManager and starts one asynchronous load per character. Each load adds its object to
 * the dictionary and bumps characterCount, and finishedLoadingCharacters turns true at five.
 * Campaign unlocks are queued and reach Unlocks only when GameSaved runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
 public class PlayerInfo : ScriptableObject
{
    /// <summary>
    /// Keyed by character name. Add throws on a duplicate, so each name loads once until
    /// ClearInventory empties the dictionary. The indexer lookups in UnlockCharacter, LockCharacter
    /// and StartWithCharacter throw if that character has not finished loading.
    /// </summary>
    Dictionary<CharacterName, GameObject> characters;
    Inventory inventory;
	CoroutineManager coroutineManager;
    public bool finishedLoadingCharacters;
    int characterCount;
	/// <summary>
	/// Campaign unlocks awaiting GameSaved; UnlockCharacter keeps it free of duplicates.
	/// </summary>
	List<CharacterName> charactersToUnlock = new List<CharacterName>();

    public void AwakeInit()
    {
        characters = new Dictionary<CharacterName, GameObject>();
        inventory = ScriptableObject.CreateInstance<Inventory>();
        inventory.AwakeInit();
        BadServiceLocator.ProvideInventory(ref inventory);
        RefreshInventory();
    }

	/// <summary>
	/// Reloads counts from save data for whichever game mode manager exists. Campaign takes regular
	/// coins from Unlocks.GetTotalCoins; arcade takes them from GameSaveData. Only non-negative
	/// counts are broadcast. With neither manager nothing changes; with both, the arcade values are
	/// written last.
	/// </summary>
	public void RefreshInventory()
	{
		if (CampaignGameStart.manager != null)
		{
			inventory.SilverKeyCount = GameSaveData.GetDinkyKeyCount();
			inventory.GoldKeyCount = GameSaveData.GetFancyKeyCount();
			inventory.SuperCoinCount = GameSaveData.GetDoodleCoinCount();
			inventory.RegularCoinCount = Unlocks.GetTotalCoins();
			
			if(inventory.GoldKeyCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateFancyKeyCounter", inventory.GoldKeyCount);
			}
			if(inventory.SilverKeyCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateDinkyKeyCounter", inventory.SilverKeyCount);
			}
			if(inventory.RegularCoinCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateRegularCoinCounter", inventory.RegularCoinCount);
			}
		}
		
		if (ArcadeGameStart.manager != null)
		{
			inventory.SilverKeyCount = GameSaveData.GetDinkyKeyCount();
			inventory.GoldKeyCount = GameSaveData.GetFancyKeyCount();
			inventory.SuperCoinCount = GameSaveData.GetDoodleCoinCount();
			inventory.RegularCoinCount = GameSaveData.GetRegularCoinCount();
			
			if(inventory.GoldKeyCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateFancyKeyCounter", inventory.GoldKeyCount);
			}
			if(inventory.SilverKeyCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateDinkyKeyCounter", inventory.SilverKeyCount);
			}
			if(inventory.RegularCoinCount >= 0)
			{
				Messenger.Broadcast<int>("UpdateRegularCoinCounter", inventory.RegularCoinCount);
			}
		}
		
	}

    public void StartInit()
    {
        SetupCoroutineManager();
        StandInForLoadingCharacterFromFile();
    }

	
	/// <summary>
	/// Loads every listed character with health 6. Only the starting character is unlocked, unless
	/// unlockAll is true. finishedLoadingCharacters is set only after five loads, so an array
	/// shorter than five never sets it.
	/// </summary>
	public void StartInit(CharacterName[] unlockedCharacters, CharacterName startingCharacter, bool unlockAll = false)
	{
        SetupCoroutineManager();
        for (int i = 0; i < unlockedCharacters.Length; i++)
        {
            bool unlocked = false;
            if(unlockedCharacters[i] == startingCharacter || unlockAll)
            {
                unlocked = true;
            }
            LoadCharacter(unlockedCharacters[i], 6, 1, unlocked);
        }
	}

    /// <summary>
    /// Reuses an object named "CoroutineManager" if one exists, otherwise creates it. Either way
    /// the object is parented under "_DYNAMIC_GAMEPLAY_ELEMENTS", which must exist or the transform
    /// access throws. It runs only while no manager is cached.
    /// </summary>
    void SetupCoroutineManager()
    {
        if(coroutineManager == null)
        {
            GameObject coroutineManagerInstance = GameObject.Find("CoroutineManager");
            if (coroutineManagerInstance == null)
            {
                coroutineManagerInstance = new GameObject("CoroutineManager");
                coroutineManager = coroutineManagerInstance.AddComponent<CoroutineManager>();
            }
			else
			{
				coroutineManager = coroutineManagerInstance.GetComponent<CoroutineManager>();
			}
			coroutineManagerInstance.transform.parent = GameObject.Find("_DYNAMIC_GAMEPLAY_ELEMENTS").transform;
        }
    }

    /// <summary>
    /// Resets the load counter and empties the dictionary so a fresh load can reach five again. The
    /// character objects already instantiated are not destroyed here.
    /// </summary>
    public void ClearInventory()
    {
        characterCount = 0;
        finishedLoadingCharacters = false;
        characters.Clear();
        inventory.Clear();
    }

    /// <summary>
    /// Loads a fixed set of five characters. The first is always unlocked; the second reads its
    /// flag from GameSaveData and the rest from Unlocks.
    /// </summary>
    void StandInForLoadingCharacterFromFile()
    {
        finishedLoadingCharacters = false;
        LoadCharacter(CharacterName.Finn, 6, 1, true);
        LoadCharacter(CharacterName.Jake, 6, 1, GameSaveData.HasUnlockedCharacter(CharacterName.Jake));
        LoadCharacter(CharacterName.BMO, 6, 1, Unlocks.HasUnlockedCharacter(CharacterName.BMO));
        LoadCharacter(CharacterName.IceKing, 6, 1, Unlocks.HasUnlockedCharacter(CharacterName.IceKing));
        LoadCharacter(CharacterName.FlamePrincess, 6, 1, Unlocks.HasUnlockedCharacter(CharacterName.FlamePrincess));
    }
	
	/// <summary>
	/// Re-applies every unlock recorded in the save data; in campaign mode each one is also queued
	/// for GameSaved.
	/// </summary>
	public void CheckUnlockedCharacters()
	{
		if (GameSaveData.HasUnlockedCharacter(CharacterName.Finn))
			UnlockCharacter(CharacterName.Finn);
		if(GameSaveData.HasUnlockedCharacter(CharacterName.BMO))
			UnlockCharacter(CharacterName.BMO);
		if(GameSaveData.HasUnlockedCharacter(CharacterName.Jake))
			UnlockCharacter(CharacterName.Jake);
		if(GameSaveData.HasUnlockedCharacter(CharacterName.IceKing))
			UnlockCharacter(CharacterName.IceKing);
		if(GameSaveData.HasUnlockedCharacter(CharacterName.FlamePrincess))
			UnlockCharacter(CharacterName.FlamePrincess);
	}
	
	/// <summary>
	/// Loads the prefab named after the enum value from Resources under "Prefabs/Characters/PC/"
	/// and waits for the load to finish. It then instantiates the prefab and sets its health. The
	/// prefab must carry Health and CharacterActor components.
	/// </summary>
	public IEnumerator LoadCharacterAsync(CharacterName name, int currentHealth, bool unlocked)
	{
        ResourceRequest request = Resources.LoadAsync("Prefabs/Characters/PC/" + name.ToString());
        yield return request;

		GameObject characterObject = Instantiate(request.asset as GameObject) as GameObject;
        Health health = characterObject.GetComponent<Health>();
        health.SetHealth(currentHealth);
		characters.Add(name, characterObject);
		if (unlocked)
		{
			characterObject.GetComponent<CharacterActor>().isUnlocked = true;
		}
        characterCount++;

        // Five matches the number of characters StandInForLoadingCharacterFromFile loads.
        if(characterCount >= 5)
        {
            finishedLoadingCharacters = true;
        }
	}

	public void LoadCharacter(CharacterName name, int currentHealth, int level, bool unlocked)
	{
        // SetupCoroutineManager must have run first. Loads run concurrently, so they may finish in
        // a different order than they were started.
        coroutineManager.StartCoroutine(LoadCharacterAsync(name,currentHealth, unlocked));
	}
	
	/// <summary>
	/// Writes every queued unlock to Unlocks, then empties the queue so the next save does not
	/// repeat them.
	/// </summary>
	public void GameSaved()
	{
		foreach(CharacterName character in charactersToUnlock)
		{
			Unlocks.AddToCharactersUnlocked(character);
		}
		
		charactersToUnlock.Clear();
	}
	
	/// <summary>
	/// The character is flagged unlocked at once. In campaign mode the persistent record is written
	/// only on the next GameSaved.
	/// </summary>
	public void UnlockCharacter(CharacterName name)
	{
		if (CampaignGameStart.manager != null)
		{
			if(!charactersToUnlock.Contains(name))
			{
				charactersToUnlock.Add(name);
			}
		}
		characters[name].GetComponent<CharacterActor>().isUnlocked = true;
	}
	
	public void LockCharacter(CharacterName name)
	{
		characters[name].GetComponent<CharacterActor>().isUnlocked = false;
	}
	
	/// <summary>
	/// Activates the character, moves it to the spawn point and broadcasts "SetActiveCharacter". It
	/// then points the camera and the heart HUD at it, marks it unlocked and notifies the HUD.
	/// </summary>
	public void StartWithCharacter(Vector3 spawnPosition, CharacterName characterName)
	{
		GameObject character = characters[characterName];
		character.SetActive(true);
		character.transform.position = spawnPosition;
		Messenger.Broadcast<Transform>("SetActiveCharacter", character.transform);
		CameraController.manager.SetTarget(character.transform);
		GameHUD.manager.heartContainer.SetTarget(character.GetComponent<Health>());
		
		characters[characterName].GetComponent<CharacterActor>().isUnlocked = true;
		
		GameHUD.manager.CallNewCharacterLoaded(character);
	}

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by callers affect this
    /// object.
    /// </summary>
    public Dictionary<CharacterName, GameObject> GetCharacterList()
    {
        return characters;
    }
}
