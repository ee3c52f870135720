/*
 * Holds one in-memory GameData record of player progress behind static methods, and writes it to
 * or reads it from a binary file on the device. Story progress uses one file under the persistent
 * data folder, and each player-made world has its own file under Worlds/<uuid>. Progress methods
 * add GUIDs or names to lists on that record, and many of them ask the loaded LevelData's canvas
 * groups which items belong to a theme. Save and Load share the static path, so the last Load,
 * GetDataForWorld, ResetData or ResetWorldData decides which file Save writes. Reads pass through
 * VersionDeserializationBinder, which admits only an allow-list of types.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using HAN;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class GameSaveData : MonoBehaviour
{
    private const int VERSION = 1;

    private static string fileName = "AT_GW_SAVE";
    /// <summary>
    /// The file Save writes to and Load reads from. Load, GetDataForWorld, ResetData and
    /// ResetWorldData reassign it; setting worldPath alone does not change where Save writes.
    /// </summary>
    private static string path = Application.persistentDataPath + "/" + fileName;
    /// <summary>
    /// The single progress record that every accessor below reads and changes; it is replaced, not
    /// cleared, on each reset.
    /// </summary>
    private static GameData gameSaveData = new GameData();
    private static bool setOnce = false;

    /// <summary>
    /// Empty means story mode; otherwise it holds the full save path of the current world, and the
    /// SaveData getter hands it to Load.
    /// </summary>
    private static string worldPath = string.Empty;

    /// <summary>
    /// A saveVersion of -1 makes the getter call Load before returning, so the first access after a
    /// reset may read from disk. Any path change that Load makes happens as a side effect of
    /// reading this property.
    /// </summary>
    public static GameData SaveData {
        get { 
            if (gameSaveData.saveVersion == -1) {
                Load(worldPath);
            }
            return gameSaveData;
        }
    }

    /// <summary>
    /// Drops the current record and points worldPath back at story mode; nothing is read until
    /// SaveData is next accessed.
    /// </summary>
    public static void ResetAndLoadStoryModeSaveData() {
        gameSaveData = new GameData();
        worldPath = string.Empty;
    }

    /// <summary>
    /// Replaces the record with a fresh one, then loads the world's file from
    /// Worlds/&lt;worldUUID&gt;/, which also sets path to that file.
    /// </summary>
    public static void ResetAndLoadSaveDataForWorld(string worldUUID, bool inArcade = false) {
        gameSaveData = new GameData();
        worldPath = Application.persistentDataPath + "/Worlds/" + worldUUID + "/" + fileName;
        Load (worldPath);

        // The first time a world is played in arcade (hasPlayedWorldArcade still false), whatever
        // was loaded is thrown away for a fresh record. The flag is set on it and it is saved at
        // once, so later arcade entries keep their progress.
        if (inArcade) {
            if (!SaveData.hasPlayedWorldArcade) {
                gameSaveData = new GameData();
                gameSaveData.hasPlayedWorldArcade = true;
                Save();
            }
        }
    }

    private static void SetEnvironmentVariables() {
    }

    /// <summary>
    /// Restores the tutorial and control PlayerPrefs defaults and zeroes both ObscuredPrefs arcade
    /// totals, then writes a fresh record over the story save.
    /// </summary>
    public static void ResetData() {
        PlayerPrefs.SetInt("firstTimeEditor", 1);
        PlayerPrefs.SetInt("Game_Tutorial_Played", 0);
        PlayerPrefs.SetInt("Game_First_Create", 0);

        PlayerPrefs.SetInt("Settings_Dpad_Option", Controls.DPAD);
        PlayerPrefs.SetInt("Settings_Button_Option", Controls.ACTION_JUMP);

        ObscuredPrefs.SetInt("Game_Arcade_Completed_Count", 0);
        ObscuredPrefs.SetInt("Game_Arcade_100d_Count", 0);

        // Points path back at the story file so that the Save below overwrites story progress
        // rather than the last world file.
        path = Application.persistentDataPath + "/" + fileName;
        // Must run before the record is replaced, because it walks the createRoomPortals list of
        // the current record.
        ResetAllCreateRoomPortals();
        gameSaveData = new GameData();
        Save();
    }

    /// <summary>
    /// Writes a fresh record for the world. path is pointed at the world's file so that Save
    /// writes there.
    /// </summary>
    public static void ResetWorldData(string worldUUID, bool setHasPlayedWorld = false) {
        gameSaveData = new GameData();
        worldPath = Application.persistentDataPath + "/Worlds/" + worldUUID + "/" + fileName;
        path = worldPath;
        Save(setHasPlayedWorld);
    }

    /// <summary>
    /// Writes the object with BinaryFormatter, replacing any existing file and creating its folder
    /// when missing. Any exception is caught and logged, so callers get no signal when a write fails.
    /// </summary>
    public static void SerializeObjectToFile(object serializableObject, string filePath)
    {
        try {
            SetEnvironmentVariables();
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            Stream Filestream = File.Open(filePath, FileMode.Create);
            BinaryFormatter bin = new BinaryFormatter();
            bin.Binder = new VersionDeserializationBinder();
            bin.Serialize(Filestream, serializableObject);
            Filestream.Close();
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Returns null when the file does not exist, including when it disappears between the Exists
    /// check and the open. Other I/O or deserialization errors, such as a SerializationException
    /// from the binder, are not caught here and reach the caller.
    /// </summary>
    public static object DeserializeObjectFromFile(string filePath)
    {
        if (!File.Exists(filePath)) {
            return null;
        }
        SetEnvironmentVariables();
        Stream Filestream = null;
        try {
            Filestream = File.Open(filePath, FileMode.Open);
        } catch(FileNotFoundException) {
            return null;
        }

        BinaryFormatter bin = new BinaryFormatter();
        // The binder limits which types the stream may create; see VersionDeserializationBinder.
        bin.Binder = new VersionDeserializationBinder();
        object d = bin.Deserialize(Filestream);
        Filestream.Close();

        return d;
    }

	/// <summary>
	/// In test mode nothing is written. setHasPlayedWorld only sets hasPlayedWorld to true and
	/// never clears it.
	/// </summary>
	public static void Save(bool setHasPlayedWorld = false) {

        if (ArcadeGameStart.manager != null)
        {
            if (ArcadeGameStart.manager.isTestMode) {
                return;
            }

            // Because saveVersion is above -1 here, the SaveData reads below return the current
            // record without triggering a Load.
            if (gameSaveData.saveVersion > -1) {

                // In arcade, banks each collected coin not yet in coinsCollectedBanked and credits
                // it once through Unlocks.AddCoin. For example, collected {a,b,c} with banked {a}
                // adds b and c and credits two coins; a second Save credits nothing more.
                if (ArcadeGameStart.manager.inArcade && SaveData != null) {
                    foreach (string coin in SaveData.coinsCollected) {
                        if (!SaveData.coinsCollectedBanked.Contains(coin)) {
                            SaveData.coinsCollectedBanked.Add(coin);
                            Unlocks.AddCoin();
                        }
                    }
                }

                if (setHasPlayedWorld) {
                    SaveData.hasPlayedWorld = setHasPlayedWorld;
                }
            }
        }

        // Runs even when no arcade manager exists; this is the story-mode path for writing.
        SerializeObjectToFile(gameSaveData, path);
    }

    /// <summary>
    /// Reads a world's record without replacing the current one, but it does set the shared path.
    /// When the file is missing it calls Save with a fresh record in place, so a blank record is
    /// written to that path, and returns null.
    /// </summary>
    public static GameData GetDataForWorld(string worldPath="") {
        if (worldPath != string.Empty) {
            path = worldPath;
        } else {
            path = Application.persistentDataPath + "/" + fileName;
        }

        if (File.Exists(path))
        {
            return (GameData)DeserializeObjectFromFile(path);
        }
        else
        {
            Debug.Log("File not found, creating a new save file...");
            GameData currentData = gameSaveData;
            gameSaveData = new GameData();
            Save();
            gameSaveData = currentData;
            return null;
        }
    }

    /// <summary>
    /// Replaces gameSaveData with the record read from the given path, or from the story file when
    /// the argument is empty. A failed read throws from the binder or the formatter.
    /// </summary>
    public static void Load(string worldPath="") {

        if (ArcadeGameStart.manager != null)
        {
            if (ArcadeGameStart.manager.isTestMode)
            {
                return;
            }
        }

        if (worldPath != string.Empty) {
            path = worldPath;
        } else {
            path = Application.persistentDataPath + "/" + fileName;
        }

        // When an arcade manager exists, a request for the story file sets path but returns before
        // reading, so the current record stays in memory.
        if (ArcadeGameStart.manager != null)
        {
            string normalPath = Application.persistentDataPath + "/" + fileName;
            if (path == normalPath)
            {
                return;
            }
        }

        if (File.Exists(path))
        {
            gameSaveData = (GameData)DeserializeObjectFromFile(path);
        }
        else
        {
            Debug.Log("File not found, creating a new save file...");
            Save();
        }
    }

    /// <summary>
    /// Counts chests of the theme whose GUIDs are in openedChests by walking every canvas group of
    /// that theme. It returns 0 when no LevelDataLoader is present.
    /// </summary>
    public static int GetChestsCollectedForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int collected = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                for (int i = 0; i < group.chestTileObjectKeys.Count; i++) {
                    string chestGuid = group.chestTileObjectKeys[i];
                    if (SaveData.openedChests.Contains(chestGuid)) {
                        collected++;
                    }
                }
            }
        }

        return collected;
    }

    /// <summary>
    /// Total chests of the theme: the sum of chestTileObjectKeys across all of its canvas groups.
    /// </summary>
    public static int GetTotalChestsForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int count = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                count += group.chestTileObjectKeys.Count;
            }
        }
        return count;
    }

    /// <summary>
    /// A sheet counts as discovered when its canvas group name is in canvasVisited.
    /// </summary>
    public static int GetSheetsDiscoveredForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int count = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                if (SaveData.canvasVisited.Contains(group.name)) {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// One sheet per canvas group of the theme.
    /// </summary>
    public static int GetTotalSheetsForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int count = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts every visited canvas name in the record, across all themes.
    /// </summary>
    public static int GetTotalSheetsVisitedCount() {
        return SaveData.canvasVisited.Count;
    }

    /// <summary>
    /// Counts collectable keys of the theme whose GUIDs are in doodleCoinsCollected. Every
    /// collectable key is checked, not only super coins.
    /// </summary>
    public static int GetDoodleCoinsCollectedForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int count = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                for (int i = 0; i < group.collectableTileObjectKeys.Count; i++) {
                    string coinGuid = group.collectableTileObjectKeys[i];
                    if (SaveData.doodleCoinsCollected.Contains(coinGuid)) {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts SuperCoin collectables of the theme.
    /// </summary>
    public static int GetTotalDoodleCoinsForTheme(Theme theme) {
        if (LevelDataLoader.manager == null) {
            return 0;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        int count = 0;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                for (int i = 0; i < group.collectableTileObjectKeys.Count; i++) {
                    // Reads collectbleTileObjects by the index of collectableTileObjectKeys, so
                    // the two lists must stay the same length and in the same order.
                    CollectableTileObject co = group.collectbleTileObjects[i];
                    if (co.CollectableType == Collectables.SuperCoin) {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// A chest is recorded once; only a new entry triggers the minimap progress check.
    /// </summary>
    public static void AddToOpenChests(string guid) {
        if (!SaveData.openedChests.Contains(guid)) {
            SaveData.openedChests.Add(guid);
            MiniMapProgressBar.CheckCompletedStatusForCurrentTheme();
        }
    }

    public static bool HasOpenedChest(string guid) {
        if (SaveData.openedChests.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static int GetOpenedChestCount() {
        return SaveData.openedChests.Count;
    }

    /// <summary>
    /// Canvas names are recorded once; only a new visit refreshes minimap progress.
    /// </summary>
    public static void AddToCanvasVisits(string name) {
        if (!SaveData.canvasVisited.Contains(name)) {
            SaveData.canvasVisited.Add(name);
            MiniMapProgressBar.CheckCompletedStatusForCurrentTheme();
        }
    }

    public static bool HasVisitedCanvas(string name) {
        if (SaveData.canvasVisited.Contains(name)) {
            return true;
        }
        return false;
    }

    public static void SendTotalArcade100d() {
    }

    /// <summary>
    /// addedTo100d is a per-record guard, so each save record adds to the shared 100% total at most
    /// once.
    /// </summary>
    public static void AddToGames100d() {
        if (!SaveData.addedTo100d) {
            SaveData.addedTo100d = true;
            int total100ds = ObscuredPrefs.GetInt("Game_Arcade_100d_Count");
            ObscuredPrefs.SetInt("Game_Arcade_100d_Count", total100ds+1);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// The completed-world total rises only the first time this record is completed and only with
    /// an arcade manager present. The achievement fires when the new total reaches 10 or more;
    /// completedWorld is set and saved on every call.
    /// </summary>
    public static void SetWorldCompleted() {

        if (!SaveData.completedWorld) {

            if (ArcadeGameStart.manager != null) {
                int completedTotal = ObscuredPrefs.GetInt("Game_Arcade_Completed_Count");
                ObscuredPrefs.SetInt("Game_Arcade_Completed_Count", completedTotal+1);

                if ((completedTotal+1) >= 10) { 
                    Game.UnlockAchievementId("ATGW_scribbleyslamamazing");
                }

            }
        }


        SaveData.completedWorld = true;
        Save();
    }

    /// <summary>
    /// Reads the world's file by way of GetDataForWorld, then puts the shared path back; it may
    /// create the file when it is missing.
    /// </summary>
    public static bool HasCompletedWorld(string uuid) {
        string previousPath = path;
        GameData data = GetDataForWorld(Application.persistentDataPath + "/Worlds/" + uuid + "/" + fileName);
        path = previousPath;

        if (data != null) {
            return data.completedWorld;
        }

        return false;
    }

    /// <summary>
    /// Records the checkpoint once but always makes it the last one visited, even on a repeat.
    /// Campaign play notifies the player info, and the record is saved with hasPlayedWorld set.
    /// </summary>
    public static void AddToCheckPointVisits(string guid) {
        if (!SaveData.checkPointsVisited.Contains(guid)) {
            SaveData.checkPointsVisited.Add(guid);
        }
        SaveData.lastCheckPointVisited = guid;

        if (CampaignGameStart.manager != null) {
            CampaignGameStart.manager.playerInfo.GameSaved();
        }

        Save(true);
    }

    /// <summary>
    /// Marks the checkpoint as visited without changing lastCheckPointVisited and without saving.
    /// </summary>
    public static void AddToCheckPointVisitsNotLast(string guid) {
        if (!SaveData.checkPointsVisited.Contains(guid)) {
            SaveData.checkPointsVisited.Add(guid);
        }
    }

    /// <summary>
    /// Looks up the theme of the canvas group with this name, falling back to Grasslands when none
    /// matches or no level data is loaded.
    /// </summary>
    public static Theme GetThemeForSheetName(string sheetCanvas) {

        if (LevelDataLoader.manager == null) {
            return Theme.Grasslands;
        }

        LevelData data = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup sheet in data.canvasGroup) {
            if (sheet.name == sheetCanvas) {
                return sheet.theme;
            }
        }

        return Theme.Grasslands;
    }

    /// <summary>
    /// Grasslands always counts as visited; any other theme needs at least one of its canvas names
    /// in canvasVisited.
    /// </summary>
    public static bool HasVisitedTheme(Theme theme) {
        if (theme == Theme.Grasslands) {
            return true;
        }

        if (LevelDataLoader.manager == null) {
            return false;
        }

        LevelData levelData = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                if (SaveData.canvasVisited.Contains(group.name)) {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool HasVisitedCheckPoint(string guid) {
        if (SaveData.checkPointsVisited.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static int GetCheckPointCount() {
        return SaveData.checkPointsVisited.Count;
    }

    /// <summary>
    /// Searches every canvas group's checkpoint keys for the GUID and returns that group's name, or
    /// an empty string when none matches.
    /// </summary>
    public static string GetSheetNameForCheckPoint(string guid) {
        if (LevelDataLoader.manager == null) {
            return string.Empty;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            
            for (int i = 0; i < group.checkPointTileObjectKeys.Count; i++) {
                string checkPointGuid = group.checkPointTileObjectKeys[i];
                if (guid == checkPointGuid) {
                    return group.name;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Story-mode lookup. checkPointTileObjects is read at the index of the matching key, so it
    /// must line up with checkPointTileObjectKeys; no match gives Vector2.zero.
    /// </summary>
    public static Vector2 GetPositionForCheckPoint(string guid) {
        if (LevelDataLoader.manager == null) {
            return Vector2.zero;
        }
        LevelData levelData = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            
            for (int i = 0; i < group.checkPointTileObjectKeys.Count; i++) {
                string checkPointGuid = group.checkPointTileObjectKeys[i];
                if (guid == checkPointGuid) {
                    return group.checkPointTileObjects[i].WorldCoordinates;
                }
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Arcade lookup; it needs ArcadeGameStart.manager to be set. Checkpoint GUIDs take the form
    /// sheetID-column-row, and every sheet is walked with a later match overwriting an earlier one.
    /// Rows count downward, so with origin column 10 and row 20, a checkpoint at column 3 and row 5
    /// lands at (13 × TILE_SIZE, 15 × TILE_SIZE).
    /// </summary>
    public static Vector2 GetPositionForCheckPointArcade(string guid) {
        Vector2 checkpointFound = Vector2.zero;

        ArcadeGameStart.manager.levelBuilder.project.EnumerateAllWorldSheets(delegate(ref Sheet sheet) {
            foreach (GridLocation cpLocation in sheet.stillFeatures.checkpoints) {
                string checkpointGuid = sheet.sheetID + "-" + cpLocation.column + "-" + cpLocation.row;
                if (checkpointGuid == guid) {
                    checkpointFound = new Vector2((sheet.origin.column + cpLocation.column) * Game.TILE_SIZE, (sheet.origin.row - cpLocation.row) * Game.TILE_SIZE);
                }
            }
        });

        return checkpointFound;
    }

    public static string GetSheetNameForLastCheckPointVisited() {
        return GetSheetNameForCheckPoint(SaveData.lastCheckPointVisited);
    }

    public static string GetLastCheckPointVisited() {
        return SaveData.lastCheckPointVisited;
    }

    /// <summary>
    /// Chooses the arcade or story lookup by whether an arcade manager exists.
    /// </summary>
    public static Vector2 GetPositionForLastCheckPointVisited() {
        if (ArcadeGameStart.manager != null) {

            return GetPositionForCheckPointArcade(SaveData.lastCheckPointVisited);
        }
        return GetPositionForCheckPoint(SaveData.lastCheckPointVisited);
    }


    /// <summary>
    /// In campaign the coin is credited on every call, before the duplicate check. Arcade coins are
    /// only recorded here and are credited later, when Save banks them.
    /// </summary>
    public static void AddToRegularCoinsCollected(string guid) {
        if (CampaignGameStart.manager != null) {
            Unlocks.AddCoin();
        }


        if (!SaveData.coinsCollected.Contains(guid)) {
            SaveData.coinsCollected.Add(guid);
        }
    }

    public static bool HasCollectedRegularCoin(string guid) {
        if (SaveData.coinsCollected.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static int GetRegularCoinCount() {
        return SaveData.coinsCollected.Count;
    }

    /// <summary>
    /// Each doodle coin counts as 10 regular coins, so 25 regular and 3 doodle coins give 55.
    /// </summary>
    public static int GetAllCoinCount() {
        return SaveData.coinsCollected.Count + SaveData.doodleCoinsCollected.Count*10;
    }

    /// <summary>
    /// Campaign credits SuperCoinAmount on every call. Arcade credits it only when the GUID is new,
    /// just before recording it.
    /// </summary>
    public static void AddToDoodleCoinsCollected(string guid) {
        if (CampaignGameStart.manager != null) {
            Unlocks.AddToCoinBank(Unlocks.SuperCoinAmount);
        }

        if (!SaveData.doodleCoinsCollected.Contains(guid)) {
            if (ArcadeGameStart.manager != null) {
                if (ArcadeGameStart.manager.inArcade) {
                    Unlocks.AddToCoinBank(Unlocks.SuperCoinAmount);
                }
            }
            SaveData.doodleCoinsCollected.Add(guid);
            MiniMapProgressBar.CheckCompletedStatusForCurrentTheme();
        }
    }

    public static bool HasCollectedDoodleCoin(string guid) {
        if (SaveData.doodleCoinsCollected.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static int GetDoodleCoinCount() {
        return SaveData.doodleCoinsCollected.Count;
    }

    public static void AddToDinkyKeyCount() {
        SaveData.dinkyKeyCount++;
    }

    /// <summary>
    /// Clamped so the count never goes below 0.
    /// </summary>
    public static void SubtractFromDinkyKeyCount() {
        SaveData.dinkyKeyCount--;

        if (SaveData.dinkyKeyCount < 0) {
            SaveData.dinkyKeyCount = 0;
        }
    }

    public static int GetDinkyKeyCount() {
        return SaveData.dinkyKeyCount;
    }

    public static void AddToKeysCollected(string guid) {
        if (!SaveData.keysCollected.Contains(guid)) {
            SaveData.keysCollected.Add(guid);
        }
    }

    public static bool HasCollectedKey(string guid) {
        if (SaveData.keysCollected.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static void AddToOpenLocks(string guid) {
        if (!SaveData.openedLocks.Contains(guid)) {
            SaveData.openedLocks.Add(guid);
        }
    }

    public static bool HasOpenedLock(string guid) {
        if (SaveData.openedLocks.Contains(guid)) {
            return true;
        }
        return false;
    }

    public static void AddToFancyKeyCount() {
        SaveData.fancyKeyCount++;
    }

    /// <summary>
    /// Clamped at 0 like the dinky key count.
    /// </summary>
    public static void SubtractFromFancyKeyCount() {
        SaveData.fancyKeyCount--;

        if (SaveData.fancyKeyCount < 0) {
            SaveData.fancyKeyCount = 0;
        }
    }

    public static int GetFancyKeyCount() {
        return SaveData.fancyKeyCount;
    }

    /// <summary>
    /// Dialogues are tracked only in campaign play; elsewhere this does nothing and
    /// HasTriggeredDialogue returns false.
    /// </summary>
    public static void AddToDialoguesTriggered(string guid) {
        if (CampaignGameStart.manager == null) {
            return;
        }

        if (!SaveData.dialoguesTriggered.Contains(guid)) {
            SaveData.dialoguesTriggered.Add(guid);
        }
    }

    public static bool HasTriggeredDialogue(string guid) {
        if (CampaignGameStart.manager == null) {
            return false;
        }

        if (SaveData.dialoguesTriggered.Contains(guid)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the snail once and refreshes minimap progress only on a new entry.
    /// </summary>
    public static void AddToSnailsCollected(string guid) {
        if (!SaveData.snailsCollected.Contains(guid)) {
            SaveData.snailsCollected.Add(guid);
            MiniMapProgressBar.CheckCompletedStatusForCurrentTheme();
        }
    }

    /// <summary>
    /// True when any collectable key in a canvas group of the theme is in snailsCollected. Outside
    /// campaign play, or without level data, it is false.
    /// </summary>
    public static bool HasCollectedSnailForTheme(Theme theme) {
        if (CampaignGameStart.manager == null) {
            return false;
        }

        if (LevelDataLoader.manager == null) {
            return false;
        }

        LevelData levelData = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                for (int i = 0; i < group.collectableTileObjectKeys.Count; i++) {
                    string collectableGuid = group.collectableTileObjectKeys[i];
                    if (SaveData.snailsCollected.Contains(collectableGuid)) {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    public static int GetSnailsCollectedCount() {
        return SaveData.snailsCollected.Count;
    }

    public static bool HasCollectedSnail(string guid) {
        if (SaveData.snailsCollected.Contains(guid)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the boss GUID once; only a new defeat refreshes minimap progress.
    /// </summary>
    public static void AddToDeaftedBoss(string guid) {
        if (!SaveData.bossesDefeated.Contains(guid)) {
            SaveData.bossesDefeated.Add(guid);


            MiniMapProgressBar.CheckCompletedStatusForCurrentTheme();
        }
    }

    public static bool HasDefeatedBoss(string guid) {
        if (SaveData.bossesDefeated.Contains(guid)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any NPC key in the theme's canvas groups is a defeated boss. Outside campaign
    /// play, or without level data, it is false.
    /// </summary>
    public static bool HasDefeatedBossForTheme(Theme theme) {
        if (CampaignGameStart.manager == null) {
            return false;
        }

        if (LevelDataLoader.manager == null) {
            return false;
        }

        LevelData levelData = LevelDataLoader.manager.levelData;

        foreach (CanvasGroup group in levelData.canvasGroup) {
            if (group.theme == theme) {
                for (int i = 0; i < group.npcTileObjectKeys.Count; i++) {
                    string npcGuid = group.npcTileObjectKeys[i];
                    if (SaveData.bossesDefeated.Contains(npcGuid)) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static void AddToSwitchesOn(string guid) {
        
        if (!SaveData.switchesOn.Contains(guid)) {
            SaveData.switchesOn.Add(guid);
        }
    }

    public static void RemoveFromSwitchesOn(string guid) {
        if (SaveData.switchesOn.Contains(guid)) {
            SaveData.switchesOn.Remove(guid);

        }
    }

    /// <summary>
    /// Turns a stored name back into CharacterName; null and unknown strings fall back to Finn. The
    /// strings must match the enum's ToString output that SetLastCharacterUsed stores.
    /// </summary>
    private static CharacterName CharacterStringToCharacterName(string name) {
        if (name == "Finn") {
            return CharacterName.Finn;
        } else if (name == "Jake") {
            return CharacterName.Jake;
        } else if (name == "IceKing") {
            return CharacterName.IceKing;
        } else if (name == "BMO") {
            return CharacterName.BMO;
        } else if (name == "FlamePrincess") {
            return CharacterName.FlamePrincess;
        } else if (name == "Marcelene") {
            return CharacterName.Marcelene;
        } else if (name == "FionaCake") {
            return CharacterName.FionaCake;
        }

        return CharacterName.Finn;
    }

    public static void SetLastCharacterUsed(CharacterName character) {
        SaveData.lastCharacterUsed = character.ToString();
    }

    /// <summary>
    /// Characters are kept as their enum names, each one once.
    /// </summary>
    public static void AddToCharactersUnlocked(CharacterName character) {
        if (!SaveData.charactersUnlocked.Contains(character.ToString())) {
            SaveData.charactersUnlocked.Add(character.ToString());
        }           
    }

    public static bool HasUnlockedCharacter(CharacterName character) {
        if (SaveData.charactersUnlocked.Contains(character.ToString())) {
            return true;
        }
        return false;
    }

    public static CharacterName GetLastCharacterUsed() {
        return CharacterStringToCharacterName(SaveData.lastCharacterUsed);
    }

    #region CreateRoom Stuffs

    /// <summary>
    /// Without a LevelDataLoader, the story level asset is loaded from Resources, so this works
    /// outside a running level. Only CreateRoomPortal portals match, and a miss returns
    /// Vector2.zero.
    /// </summary>
    public static Vector2 GetPositionForPortalID(int portalID) {
        LevelData levelData = null;
        if (LevelDataLoader.manager == null) {
            levelData = Resources.Load("Levels/StoryMode_LevelAsset") as LevelData;
        } else {
            levelData = LevelDataLoader.manager.levelData;
        }

        if (levelData != null) {
            foreach (CanvasGroup group in levelData.canvasGroup) {
                foreach (WarpPortalTileObject portal in group.warpPortalTileObjects) {
                    if (portal.Type == (int)PortalType.Create && portal.PortalID == portalID) {
                        return portal.WorldCoordinates;
                    }
                }
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Same lookup as GetPositionForPortalID but returns the canvas group's name, or an empty
    /// string.
    /// </summary>
    public static string GetSheetForPortalID(int portalID) {
        LevelData levelData = null;
        if (LevelDataLoader.manager == null) {
            levelData = Resources.Load("Levels/StoryMode_LevelAsset") as LevelData;
        } else {
            levelData = LevelDataLoader.manager.levelData;
        }

        if (levelData != null) {
            foreach (CanvasGroup group in levelData.canvasGroup) {
                foreach (WarpPortalTileObject portal in group.warpPortalTileObjects) {
                    if (portal.Type == (int)PortalType.Create && portal.PortalID == portalID) {
                        return group.name;
                    }
                }
            }
        } else {
            Debug.Log("level data null");
        }

        return string.Empty;
    }

    /// <summary>
    /// Blanks the Portal_&lt;id&gt; project link for each portal ID the record lists. The _From and
    /// _Exit keys are left as they are.
    /// </summary>
    public static void ResetAllCreateRoomPortals() {
        foreach (string key in SaveData.createRoomPortals) {
            PlayerPrefs.SetString("Portal_" + key, string.Empty);
        }
    }

    public static string GetProjectIDForPortal(string portalID) {
        return PlayerPrefs.GetString("Portal_" + portalID);
    }

    public static string GetFromPortalIDForProjectID(string projectID) {
        return PlayerPrefs.GetString("Portal_" + projectID + "_From");
    }

    public static string GetExitPortalIDForProjectID(string projectID) {
        return PlayerPrefs.GetString("Portal_" + projectID + "_Exit");
    }

    /// <summary>
    /// Links both portals to the project and to each other in PlayerPrefs. For from "3", exit "7"
    /// and project "P": Portal_P_From=3, Portal_P_Exit=7, Portal_3=P, Portal_7=P, Portal_3_Exit=7
    /// and Portal_7_Exit=3.
    /// </summary>
    public static void SetCreateRoomPortals(string fromPortal, string exitPortal, string projectID) {
        PlayerPrefs.SetString("Portal_" + projectID + "_From", fromPortal);
        PlayerPrefs.SetString("Portal_" + projectID + "_Exit", exitPortal);
        PlayerPrefs.SetString("Portal_" + fromPortal, projectID);
        PlayerPrefs.SetString("Portal_" + exitPortal, projectID);

        // Portal IDs are kept once in the record so that ResetAllCreateRoomPortals can find and
        // blank them.
        if (!SaveData.createRoomPortals.Contains(fromPortal)) {
            SaveData.createRoomPortals.Add(fromPortal);
        }

        if (!SaveData.createRoomPortals.Contains(exitPortal)) {
            SaveData.createRoomPortals.Add(exitPortal);
        }

        PlayerPrefs.SetString("Portal_" + fromPortal + "_Exit", exitPortal);
        PlayerPrefs.SetString("Portal_" + exitPortal + "_Exit", fromPortal);
    }

    #endregion

    /// <summary>
    /// Resolves each type named in a save stream and throws a SerializationException for any type
    /// that cannot be found or is off the allow-list, which stops Load.
    /// </summary>
    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                Type typeToDeserialize = null;

                string requestedAssemblyName = assemblyName;
                // The name is first tried against the running assembly, so records written by
                // another build of the game still resolve; the requested assembly is the fallback.
                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

                // The following line of code returns the type. 
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

                if (typeToDeserialize == null) {
                    typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, requestedAssemblyName));
                }

                if (typeToDeserialize == null || !IsAllowedType(typeToDeserialize)) {
                    throw new SerializationException("Unexpected type in save data: " + typeName);
                }

                return typeToDeserialize;
            }

            throw new SerializationException("Unexpected type in save data: " + typeName);
        }

        /// <summary>
        /// Allow-list check. Arrays are judged by their element type. Generics are judged by every
        /// type argument and then by their definition, which is why Nullable&lt;&gt; can match
        /// below. Delegates are always rejected.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray) {
                return IsAllowedType(type.GetElementType());
            }

            if (type.IsGenericType) {
                foreach (Type argument in type.GetGenericArguments()) {
                    if (!IsAllowedType(argument)) {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }

            if (typeof(Delegate).IsAssignableFrom(type)) {
                return false;
            }

            // The game's own types, Anti-Cheat Toolkit obscured types and
            // System.Collections.Generic collections are accepted.
            if (type.Assembly == System.Reflection.Assembly.GetExecutingAssembly()) {
                return true;
            }

            if (type.Assembly == typeof(ObscuredInt).Assembly && type.Namespace == typeof(ObscuredInt).Namespace) {
                return true;
            }

            if (type.Namespace == "System.Collections.Generic") {
                return true;
            }

            // From the core library, only primitives, enums, string, decimal, DateTime and
            // Nullable<> pass; all other types are rejected.
            if (type.Assembly == typeof(string).Assembly) {
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(Nullable<>);
            }

            return false;
        }
    }
}
