/*
 * Keeps an in-memory record of the objects placed on each editor sheet and builds editor tiles
 * again from those records. Each Add…ToSheet method converts an editor tile's own enum into a
 * ConfigType, builds a record and stores it under the sheet ID and a key computed from the cell's
 * column and row. A later add for the same sheet and cell replaces the earlier record.
 * Checkpoints, keys, power-ups, barriers, chests and heroes share one map per sheet, while portals
 * and switch buttons each have their own, so a portal or switch button can sit on a cell that also
 * holds one of the others. The Create… methods take a stored record, add a child GameObject under
 * a given parent, attach and configure the matching tile component, point it back at
 * pageController and return the child.
 */
using System;
using System.Collections.Generic;
using HAN;
using UnityEngine;

/// <summary>
/// Holds no scene state of its own; everything it needs from the editor comes through the
/// pageController passed to the constructor, and all records live in the three public nested maps.
/// </summary>
public class ConfigObjectManager
{
    /// <summary>
    /// Numbering starts at 1, so the zero value of ConfigType matches no member. A
    /// default-constructed ConfigInfo carries that zero value, and CreateConfigObjectForType sends
    /// it to its null-returning default branch.
    /// </summary>
    public enum ConfigType
    {
        StartPoint = 1,
        EndPoint,
        Checkpoint,
        Minor,
        Major,
        None,
        Health,
        JetPack,
        Robot,
        Armor,
        Bombs,
        Gun,
        Destructible,
        Switchable,
        Switch,
        LockedMinor,
        LockedMajor,
        SuperCoin,
        Chest,
        MinorChest,
        MajorChest,
        Portal,
        NOHERO,
        Finn,
        Jake,
        Marceline,
        IceKing,
        FlamePrincess,
        BMO,
        Fiona
    };

    /// <summary>
    /// Value type, so a ConfigInfo read from a dictionary is a copy. Changing a field on a
    /// retrieved copy leaves the stored entry unchanged until the copy is written back under the
    /// same key.
    /// </summary>
    public struct ConfigInfo
    {
        public int sheetID;
        public GridLocation location;
        public Vector3 localPosition;
        public ConfigType type;
        public int destinationSheetID;
        public GridLocation destinationLocation;
        public Vector3 destinationLocalPosition;
        /// <summary>
        /// Within this class, AddCoinOrChestToSheet is the one method that sets this, and
        /// CreateConfigObjectForType copies it only onto chest-family tiles.
        /// </summary>
        public TreasurePrizeType treasureContents;

        /// <summary>
        /// Builds a record with fixed destination values: destination sheet -1, destination cell
        /// (-1, -1) and destination position (0, 0, -1000). Treasure contents start as None.
        /// </summary>
        public ConfigInfo(int id, GridLocation loc, Vector3 localPos, ConfigType t)
        {
            sheetID = id;
            location = loc;
            localPosition = localPos;
            destinationSheetID = -1;
            destinationLocation = new GridLocation(-1, -1);
            destinationLocalPosition = new Vector3(0, 0, -1000);
            type = t;
            treasureContents = TreasurePrizeType.None;
        }

        /// <summary>
        /// Same as the other constructor, except that the destination sheet, cell and position come
        /// from the caller; treasure contents still start as None.
        /// </summary>
        public ConfigInfo(int id, GridLocation loc, Vector3 localPos, int destID, GridLocation destLoc, Vector3 destLocalPos, ConfigType t)
        {
            sheetID = id;
            location = loc;
            localPosition = localPos;
            destinationSheetID = destID;
            destinationLocation = destLoc;
            destinationLocalPosition = destLocalPos;
            type = t;
            treasureContents = TreasurePrizeType.None;
        }
    };

    /// <summary>
    /// Reference type, unlike ConfigInfo. The instance kept in configSwitchesForAllSheets is the
    /// one later handed to CreateConfigSwitchButton, which copies its sheet, cell and target onto
    /// the tile.
    /// </summary>
    public class ConfigSwitchButton
    {
        public int sheetID;
        public GridLocation location;
        /// <summary>
        /// Stored exactly as given; nothing in this class checks that the target cell holds a
        /// barrier or anything else.
        /// </summary>
        public GridLocation targetLocation;
        public Vector3 localPosition;
        public Vector3 targetLocalPosition;

        public ConfigSwitchButton(int id, GridLocation loc, GridLocation targetLoc, Vector3 localPos, Vector3 targetLocalPos)
        {
            sheetID = id;
            location = loc;
            targetLocation = targetLoc;
            localPosition = localPos;
            targetLocalPosition = targetLocalPos;
        }
    };

    /// <summary>
    /// Reference type. CreateConfigPortal gives the tile the same instance that sits in
    /// configPortalsForAllSheets, so any change made through the tile's portalInfo, such as
    /// SetDestinationPosition, is visible in the stored entry without writing it back.
    /// </summary>
    public class ConfigPortal
    {
        public int sheetID;
        /// <summary>
        /// Carried inside the record only; the per-sheet portal map is keyed by the portal's cell,
        /// not by this ID.
        /// </summary>
        public int portalID;
        public GridLocation location;
        public Vector3 localPosition;
        public int destinationSheetID;
        public int destinationPortalID;
        public GridLocation destinationLocation;
        public Vector3 destinationLocalPosition;

        public ConfigPortal(int id, int portID, GridLocation loc, Vector3 localPos, int destID, int destPortalID, GridLocation destLoc, Vector3 destLocalPos)
        {
            sheetID = id;
            portalID = portID;
            location = loc;
            localPosition = localPos;
            destinationSheetID = destID;
            destinationPortalID = destPortalID;
            destinationLocation = destLoc;
            destinationLocalPosition = destLocalPos;
        }

        /// <summary>
        /// Changes only the destination position. The destination sheet, portal ID and cell keep
        /// their earlier values.
        /// </summary>
        public void SetDestinationPosition(Vector3 position)
        {
            destinationLocalPosition = position;
        }
    };

    /// <summary>
    /// Value type pairing a sheet cell with a destination cell and their positions, with no
    /// ConfigType and no destination sheet.
    /// </summary>
    public struct ConfigSwitchBlock
    {
        public int           sheetID;
        public GridLocation  location;
        public Vector3       localPosition;
        public GridLocation  destinationLocation;
        public Vector3       destinationLocalPosition;

        public ConfigSwitchBlock(int id, GridLocation loc, Vector3 localPos, GridLocation destLoc, Vector3 destLocalPos)
        {
            sheetID = id;
            location = loc;
            localPosition = localPos;
            destinationLocation = destLoc;
            destinationLocalPosition = destLocalPos;
        }
    };

    /// <summary>
    /// Each created tile points back to this controller's GameObject. Through its editorBuilder the
    /// controller also supplies the project sheets and the levelBarriers list, so it must be
    /// non-null before any Create… method runs.
    /// </summary>
    public PPEditorController pageController;

    // Links int key (location) to value (type) for each sheet (SheetID)
    public Dictionary<int, Dictionary<int, ConfigInfo>> configInfoForAllSheets;
    // Links int key (portalID in sheetID) to value (ConfigPortal) for each sheet (sheetID)
    public Dictionary<int, Dictionary<int, ConfigPortal>> configPortalsForAllSheets;
    // Links int key (switch button location in sheetID) to value (ConfigSwitch) for each sheet (sheetID)
    public Dictionary<int, Dictionary<int, ConfigSwitchButton>> configSwitchesForAllSheets;

    /// <summary>
    /// Starts with three empty outer maps. The inner per-sheet maps are created lazily by the Add
    /// methods the first time a sheet receives a record of that kind.
    /// </summary>
    public ConfigObjectManager(PPEditorController pageController)
    {
        this.pageController = pageController;

        // The capacities 20, 20 and 5 are only initial sizes; each map grows past them as sheets
        // are added.
        configInfoForAllSheets      = new Dictionary<int, Dictionary<int, ConfigInfo>>(20);
        configPortalsForAllSheets   = new Dictionary<int, Dictionary<int, ConfigPortal>>(20);
        configSwitchesForAllSheets  = new Dictionary<int, Dictionary<int, ConfigSwitchButton>>(5);
    }

    /// <summary>
    /// Maps the checkpoint tile's type to StartPoint, EndPoint or Checkpoint, treats any other
    /// value as Checkpoint, and stores the record in the sheet's shared map.
    /// </summary>
    public void AddCheckPointToSheet(int sheetID, GridLocation location, Vector3 localPosition, PPEditorTileCheckpoint.CheckpointType type)
    {
        ConfigType storyType;
        switch (type)
        {
            case PPEditorTileCheckpoint.CheckpointType.Checkpoint:
                storyType = ConfigType.Checkpoint;
                break;
            case PPEditorTileCheckpoint.CheckpointType.StartPoint:
                storyType = ConfigType.StartPoint;
                break;
            case PPEditorTileCheckpoint.CheckpointType.EndPoint:
                storyType = ConfigType.EndPoint;
                break;
            default:
                storyType = ConfigType.Checkpoint;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        // Creates the sheet's inner map on first use, so the indexers below never meet a missing
        // sheet key.
        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        // Only the bool result of TryGetValue matters below; the value written into outConfigInfo
        // is never read.
        ConfigInfo outConfigInfo = new ConfigInfo();
        // Cantor pairing of column and row: for non-negative column c and row r, (c+r)(c+r+1)/2 +
        // r gives each cell its own key. For example, column 2, row 1 gives 3*4/2 + 1 = 7, and
        // column 1, row 2 gives 3*4/2 + 2 = 8, so swapped coordinates do not collide. Every Add
        // method repeats this formula, so all three maps agree on a cell's key.
        int key = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        // Both branches leave configInfo at the key. Adding to an occupied cell therefore replaces
        // whatever record was there, even one of a different kind such as a hero or a chest.
        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }        
    }

    /// <summary>
    /// Keys map to Minor or Major, and any other value is stored as Minor. Keys share the map with
    /// checkpoints, so placing a key on a checkpoint's cell replaces the checkpoint.
    /// </summary>
    public void AddKeyToSheet(int sheetID, GridLocation location, Vector3 localPosition, PPEditorTileKey.KeyType type)
    {
        ConfigType storyType;
        switch (type)
        {
            case PPEditorTileKey.KeyType.Minor:
                storyType = ConfigType.Minor;
                break;
            case PPEditorTileKey.KeyType.Major:
                storyType = ConfigType.Major;
                break;
            default:
                storyType = ConfigType.Minor;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        ConfigInfo outConfigInfo = new ConfigInfo();
        int key = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }
    }

    /// <summary>
    /// Each listed PowerUpType maps to the ConfigType of the same name. PowerUpType.None and any
    /// unlisted value become ConfigType.None, which CreateConfigObjectForType still builds as a
    /// power-up tile.
    /// </summary>
    public void AddPowerUpToSheet(int sheetID, GridLocation location, Vector3 localPosition, PowerUpType type)
    {
        ConfigType storyType;
        switch (type)
        {
            case PowerUpType.Armor:
                storyType = ConfigType.Armor;
                break;
            case PowerUpType.Bombs:
                storyType = ConfigType.Bombs;
                break;
            case PowerUpType.Gun:
                storyType = ConfigType.Gun;
                break;
            case PowerUpType.Health:
                storyType = ConfigType.Health;
                break;
            case PowerUpType.JetPack:
                storyType = ConfigType.JetPack;
                break;
            case PowerUpType.None:
                storyType = ConfigType.None;
                break;
            case PowerUpType.Robot:
                storyType = ConfigType.Robot;
                break;
            default:
                storyType = ConfigType.None;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        ConfigInfo outConfigInfo = new ConfigInfo();
        int key = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }
    }

    /// <summary>
    /// Unlisted barrier types become Destructible. BarrierType.Switch is stored as
    /// ConfigType.Switch, which CreateConfigObjectForType has no case for; switch buttons are built
    /// instead by CreateConfigSwitchButton from configSwitchesForAllSheets.
    /// </summary>
    public void AddBarrierToSheet(int sheetID, GridLocation location, Vector3 localPosition, PPEditorTileBarrier.BarrierType type, GridLocation targetLocation)
    {
        ConfigType storyType;
        switch (type)
        {
            case PPEditorTileBarrier.BarrierType.Destructible:
                storyType = ConfigType.Destructible;
                break;
            case PPEditorTileBarrier.BarrierType.LockedMajor:
                storyType = ConfigType.LockedMajor;
                break;
            case PPEditorTileBarrier.BarrierType.LockedMinor:
                storyType = ConfigType.LockedMinor;
                break;
            case PPEditorTileBarrier.BarrierType.Switch:
                storyType = ConfigType.Switch;
                break;
            case PPEditorTileBarrier.BarrierType.Switchable:
                storyType = ConfigType.Switchable;
                break;
            default:
                storyType = ConfigType.Destructible;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        // Only the destination cell is taken from the caller. The destination sheet and position
        // keep the constructor's fixed values of -1 and (0, 0, -1000).
        configInfo.destinationLocation = targetLocation;

        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        ConfigInfo  outConfigInfo   = new ConfigInfo();
        int         key             = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }
    }

    /// <summary>
    /// SuperCoin and the three chest kinds map by name, and unlisted values become Chest. When the
    /// caller omits contents, it defaults to TreasurePrizeType.None.
    /// </summary>
    public void AddCoinOrChestToSheet(int sheetID, GridLocation location, Vector3 localPosition, PPEditorTileChest.ChestType type, TreasurePrizeType contents = TreasurePrizeType.None)
    {
        ConfigType storyType;
        switch (type)
        {
            case PPEditorTileChest.ChestType.Chest:
                storyType = ConfigType.Chest;
                break;
            case PPEditorTileChest.ChestType.MajorChest:
                storyType = ConfigType.MajorChest;
                break;
            case PPEditorTileChest.ChestType.MinorChest:
                storyType = ConfigType.MinorChest;
                break;
            case PPEditorTileChest.ChestType.SuperCoin:
                storyType = ConfigType.SuperCoin;
                break;
            default:
                storyType = ConfigType.Chest;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        // Set after construction because neither ConfigInfo constructor takes treasure contents.
        configInfo.treasureContents = contents;

        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        ConfigInfo  outConfigInfo   = new ConfigInfo();
        int         key             = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }
    }

    /// <summary>
    /// Switch buttons go into their own per-sheet map, keyed by the button's cell with the same
    /// pairing formula. This allows one button per cell, and re-adding at that cell replaces the
    /// earlier button together with its target.
    /// </summary>
    public void AddSwitchButtonToSheet(int sheetID, GridLocation location, GridLocation targetLocation, Vector3 localPosition, Vector3 targetLocalPosition)
    {
        ConfigSwitchButton configSwitch = new ConfigSwitchButton(sheetID, location, targetLocation, localPosition, targetLocalPosition);

        if (configSwitchesForAllSheets.ContainsKey(sheetID) == false)
        {
            configSwitchesForAllSheets.Add(sheetID, new Dictionary<int, ConfigSwitchButton>(5));
        }

        ConfigSwitchButton outConfigSwitch  = null;
        int               key               = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configSwitchesForAllSheets[sheetID].TryGetValue(key, out outConfigSwitch) == false)
        {
            configSwitchesForAllSheets[sheetID].Add(key, configSwitch);
        }
        else
        {
            configSwitchesForAllSheets[sheetID][key] = configSwitch;
        }
    }

    /// <summary>
    /// Portals have their own per-sheet map keyed by the portal's cell, not by portID. Two portals
    /// on one cell therefore cannot both be kept, and portID is carried only inside the stored
    /// ConfigPortal.
    /// </summary>
    public void AddPortalToSheet(int sheetID, int portID, GridLocation location, Vector3 localPosition, int destinationSheetID, int destPortID, GridLocation destinationLocation, Vector3 destinationLocalPosition)
    {
        // Unlike ConfigInfo, this record is a class instance, so the map holds a reference that
        // later tiles share.
        ConfigPortal portal = new ConfigPortal(sheetID, portID, location, localPosition, destinationSheetID, destPortID, destinationLocation, destinationLocalPosition);

        if (configPortalsForAllSheets.ContainsKey(sheetID) == false)
        {
            configPortalsForAllSheets.Add(sheetID, new Dictionary<int, ConfigPortal>(5));
        }

        ConfigPortal  outPortal = null;
        int           key       = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configPortalsForAllSheets[sheetID].TryGetValue(key, out outPortal) == false)
        {
            configPortalsForAllSheets[sheetID].Add(key, portal);
        }
        else
        {
            configPortalsForAllSheets[sheetID][key] = portal;
        }
    }

    /// <summary>
    /// Each named hero maps to the ConfigType of the same name. Any other HeroType value is stored
    /// as NOHERO, which CreateConfigObjectForType turns back into HeroType.NONE.
    /// </summary>
    public void AddHeroToSheet(int sheetID, GridLocation location, Vector3 localPosition, HeroType type)
    {
        ConfigType storyType;
        switch (type)
        {
            case HeroType.BMO:
                storyType = ConfigType.BMO;
                break;
            case HeroType.Finn:
                storyType = ConfigType.Finn;
                break;
            case HeroType.Fiona:
                storyType = ConfigType.Fiona;
                break;
            case HeroType.FlamePrincess:
                storyType = ConfigType.FlamePrincess;
                break;
            case HeroType.IceKing:
                storyType = ConfigType.IceKing;
                break;
            case HeroType.Jake:
                storyType = ConfigType.Jake;
                break;
            case HeroType.Marceline:
                storyType = ConfigType.Marceline;
                break;
            default:
                storyType = ConfigType.NOHERO;
                break;
        }

        ConfigInfo configInfo = new ConfigInfo(sheetID, location, localPosition, storyType);

        if (configInfoForAllSheets.ContainsKey(sheetID) == false)
        {
            configInfoForAllSheets.Add(sheetID, new Dictionary<int, ConfigInfo>(5));
        }

        ConfigInfo  outConfigInfo   = new ConfigInfo();
        int         key             = ((location.column + location.row) * (location.column + location.row + 1) / 2) + location.row;

        if (configInfoForAllSheets[sheetID].TryGetValue(key, out outConfigInfo) == false)
        {
            configInfoForAllSheets[sheetID].Add(key, configInfo);
        }
        else
        {
            configInfoForAllSheets[sheetID][key] = configInfo;
        }
    }

    /// <summary>
    /// Builds the editor tile for one stored portal as a new child of parentObject and returns that
    /// child.
    /// </summary>
    public GameObject CreateConfigPortal(GameObject parentObject, ConfigPortal configPortal)
    {
        GameObject spriteObject = NGUITools.AddChild(parentObject);
        Transform  transform    = spriteObject.transform;

        // Subtracts the parent's own localPosition from the stored position. For example, stored
        // (100, 50, 0) under a parent at (20, 0, 0) gives a child local position of (80, 50, 0).
        // If the parent is only translated, the tile ends up at the stored position in the
        // grandparent's space.
        transform.localPosition = configPortal.localPosition - parentObject.transform.localPosition;

        PPEditorTilePortal tilePortal = spriteObject.AddComponent<PPEditorTilePortal>();

        if (tilePortal != null)
        {
            tilePortal.pageController   = pageController.gameObject;
            tilePortal.sheetID          = configPortal.sheetID;
            tilePortal.location         = configPortal.location;
            // Passes the stored ConfigPortal instance itself rather than a copy, so the tile and
            // the map see the same destination fields.
            tilePortal.portalInfo       = configPortal;
        }

        return spriteObject;
    }

    /// <summary>
    /// Builds a switch button as a PPEditorTileBarrier of type Switch, placed with the same
    /// parent-offset subtraction as CreateConfigPortal, and returns the new child.
    /// </summary>
    public GameObject CreateConfigSwitchButton(GameObject parentObject, ConfigSwitchButton configSwitch)
    {
        GameObject spriteObject = NGUITools.AddChild(parentObject);
        Transform  transform    = spriteObject.transform;

        transform.localPosition = configSwitch.localPosition - parentObject.transform.localPosition;

        PPEditorTileBarrier tileSwitch = spriteObject.AddComponent<PPEditorTileBarrier>();

        if (tileSwitch != null)
        {
            tileSwitch.pageController    = pageController.gameObject;
            tileSwitch.sheetID           = configSwitch.sheetID;
            tileSwitch.location          = configSwitch.location;
            tileSwitch.barrierType       = PPEditorTileBarrier.BarrierType.Switch;
            tileSwitch.targetLocation    = configSwitch.targetLocation;

            // Called only after the sheet, cell, barrier type and target have all been assigned,
            // so anything it reads from those fields is already in place.
            tileSwitch.EarlyStart();
        }

        return spriteObject;
    }

    /// <summary>
    /// Builds the tile for one ConfigInfo record. It adds a child under parentObject, picks the
    /// tile component from the record's type, copies the sheet, cell and type-specific fields onto
    /// it, and returns the child. Record types with no case, including ConfigType.Switch and the
    /// zero value, return null.
    /// </summary>
    public GameObject CreateConfigObjectForType(GameObject parentObject, ConfigInfo configInfo)
    {
        GameObject spriteObject = NGUITools.AddChild(parentObject);
        Transform transform = spriteObject.transform;

        // Uses the stored position directly, without the parent-offset subtraction that the portal
        // and switch-button builders apply.
        transform.localPosition = configInfo.localPosition;

        // Each case group maps the ConfigType back onto the enum of its own tile class, reversing
        // the switch in the matching Add method.
        switch (configInfo.type)
        {
            case ConfigType.StartPoint:
            case ConfigType.EndPoint:
            case ConfigType.Checkpoint:
                {
                    PPEditorTileCheckpoint theTile = spriteObject.AddComponent<PPEditorTileCheckpoint>();
                    if (theTile != null)
                    {
                        theTile.pageController = pageController.gameObject;
                        theTile.sheetID = configInfo.sheetID;
                        theTile.location = configInfo.location;
                        // The land theme is read from the project sheet whose ID matches this
                        // record's sheetID, reached through pageController.editorBuilder.project.
                        theTile.themeChoice = pageController.editorBuilder.project.SheetWithID(configInfo.sheetID).themeChoices.landTheme;

                        // StartPoint and EndPoint are checked explicitly; the final else covers
                        // Checkpoint, the only other type that reaches this case.
                        if (configInfo.type == ConfigType.StartPoint)
                        {
                            theTile.Type = PPEditorTileCheckpoint.CheckpointType.StartPoint;
                        }
                        else if (configInfo.type == ConfigType.EndPoint)
                        {
                            theTile.Type = PPEditorTileCheckpoint.CheckpointType.EndPoint;
                        }
                        else
                        {
                            theTile.Type = PPEditorTileCheckpoint.CheckpointType.Checkpoint;
                        }
                    }
                    return spriteObject;
                }
            case ConfigType.Minor:
            case ConfigType.Major:
                {
                    PPEditorTileKey theTile = spriteObject.AddComponent<PPEditorTileKey>();
                    if (theTile != null)
                    {
                        theTile.pageController = pageController.gameObject;
                        theTile.sheetID = configInfo.sheetID;
                        theTile.location = configInfo.location;

                        // Only Minor and Major reach this case, so the else always means Major.
                        if (configInfo.type == ConfigType.Minor)
                        {
                            theTile.keyType = PPEditorTileKey.KeyType.Minor;
                        }
                        else
                        {
                            theTile.keyType = PPEditorTileKey.KeyType.Major;
                        }
                    }
                    return spriteObject;
                }
            // ConfigType.None is still built as a power-up tile with PowerUpType.None; it does not
            // produce an empty result.
            case ConfigType.None:
            case ConfigType.Health:
            case ConfigType.JetPack:
            case ConfigType.Robot:
            case ConfigType.Armor:
            case ConfigType.Bombs:
            case ConfigType.Gun:
                {
                    PPEditorTilePowerUp theTile = spriteObject.AddComponent<PPEditorTilePowerUp>();
                    if (theTile != null)
                    {
                        theTile.pageController  = pageController.gameObject;
                        theTile.sheetID         = configInfo.sheetID;
                        theTile.location        = configInfo.location;

                        // Each listed ConfigType maps to the PowerUpType of the same name; within
                        // this case, only Gun reaches the final else.
                        if (configInfo.type == ConfigType.None)
                        {
                            theTile.powerUpType = PowerUpType.None;
                        }
                        else if (configInfo.type == ConfigType.Health)
                        {
                            theTile.powerUpType = PowerUpType.Health;
                        }
                        else if (configInfo.type == ConfigType.JetPack)
                        {
                            theTile.powerUpType = PowerUpType.JetPack;
                        }
                        else if (configInfo.type == ConfigType.Robot)
                        {
                            theTile.powerUpType = PowerUpType.Robot;
                        }
                        else if (configInfo.type == ConfigType.Armor)
                        {
                            theTile.powerUpType = PowerUpType.Armor;
                        }
                        else if (configInfo.type == ConfigType.Bombs)
                        {
                            theTile.powerUpType = PowerUpType.Bombs;
                        }
                        else
                        {
                            theTile.powerUpType = PowerUpType.Gun;
                        }
                    }
                    return spriteObject;
                }
            // Covers every barrier kind except Switch. The record's destinationLocation is not
            // copied onto the barrier tile here.
            case ConfigType.Destructible:
            case ConfigType.Switchable:
            case ConfigType.LockedMinor:
            case ConfigType.LockedMajor:
                {
                    // Only barriers built in this case join editorBuilder.levelBarriers below;
                    // switch buttons built by CreateConfigSwitchButton are not added to that list.
                    PPEditorTileBarrier theBlock = spriteObject.AddComponent<PPEditorTileBarrier>();
                    if (theBlock != null)
                    {
                        theBlock.pageController = pageController.gameObject;
                        theBlock.sheetID        = configInfo.sheetID;
                        theBlock.location       = configInfo.location;

                        if (configInfo.type == ConfigType.Destructible)
                        {
                            theBlock.barrierType = PPEditorTileBarrier.BarrierType.Destructible;
                        }
                        else if (configInfo.type == ConfigType.Switchable)
                        {
                            theBlock.barrierType = PPEditorTileBarrier.BarrierType.Switchable;
                        }
                        else if (configInfo.type == ConfigType.LockedMinor)
                        {
                            theBlock.barrierType = PPEditorTileBarrier.BarrierType.LockedMinor;
                        }
                        else
                        {
                            theBlock.barrierType = PPEditorTileBarrier.BarrierType.LockedMajor;
                        }
                    }

                    // ADD THIS BARRIER TO CACHED LEVEL BARRIERS
                    pageController.editorBuilder.levelBarriers.Add(theBlock);
                    return spriteObject;
                }
            // Tiles in this group also receive the record's treasure contents. For a SuperCoin
            // this is whatever AddCoinOrChestToSheet was given, None by default.
            case ConfigType.SuperCoin:
            case ConfigType.Chest:
            case ConfigType.MinorChest:
            case ConfigType.MajorChest:
                {
                    PPEditorTileChest theChest = spriteObject.AddComponent<PPEditorTileChest>();
                    if (theChest != null)
                    {
                        theChest.pageController = pageController.gameObject;
                        theChest.sheetID        = configInfo.sheetID;
                        theChest.location       = configInfo.location;
                        theChest.contents       = configInfo.treasureContents;

                        // The four types in this case map by name, so the final else always means
                        // MajorChest.
                        if (configInfo.type == ConfigType.SuperCoin)
                        {
                            theChest.type = PPEditorTileChest.ChestType.SuperCoin;
                        }
                        else if (configInfo.type == ConfigType.Chest)
                        {
                            theChest.type = PPEditorTileChest.ChestType.Chest;
                        }
                        else if (configInfo.type == ConfigType.MinorChest)
                        {
                            theChest.type = PPEditorTileChest.ChestType.MinorChest;
                        }
                        else
                        {
                            theChest.type = PPEditorTileChest.ChestType.MajorChest;
                        }
                    }
                    return spriteObject;
                }
            // No Add method in this class stores ConfigType.Portal. This branch sets only the
            // sheet and cell, and unlike CreateConfigPortal it leaves portalInfo unassigned.
            case ConfigType.Portal:
                {
                    PPEditorTilePortal thePortal = spriteObject.AddComponent<PPEditorTilePortal>();
                    if (thePortal != null)
                    {
                        thePortal.pageController = pageController.gameObject;
                        thePortal.sheetID = configInfo.sheetID;
                        thePortal.location = configInfo.location;
                    }
                    return spriteObject;
                }
            // NOHERO and any hero type without its own branch below fall through to the final else
            // and become HeroType.NONE.
            case ConfigType.NOHERO:
            case ConfigType.Finn:
            case ConfigType.Jake:
            case ConfigType.Marceline:
            case ConfigType.IceKing:
            case ConfigType.FlamePrincess:
            case ConfigType.BMO:
            case ConfigType.Fiona:
                {
                    PPEditorTileHero theHero = spriteObject.AddComponent<PPEditorTileHero>();
                    if (theHero != null)
                    {
                        theHero.pageController = pageController.gameObject;
                        theHero.sheetID = configInfo.sheetID;
                        theHero.location = configInfo.location;

                        if (configInfo.type == ConfigType.Finn)
                        {
                            theHero.hero = HeroType.Finn;
                        }
                        else if (configInfo.type == ConfigType.Jake)
                        {
                            theHero.hero = HeroType.Jake;
                        }
                        else if (configInfo.type == ConfigType.Marceline)
                        {
                            theHero.hero = HeroType.Marceline;
                        }
                        else if (configInfo.type == ConfigType.FlamePrincess)
                        {
                            theHero.hero = HeroType.FlamePrincess;
                        }
                        else if (configInfo.type == ConfigType.IceKing)
                        {
                            theHero.hero = HeroType.IceKing;
                        }
                        else if (configInfo.type == ConfigType.BMO)
                        {
                            theHero.hero = HeroType.BMO;
                        }
                        else if (configInfo.type == ConfigType.Fiona)
                        {
                            theHero.hero = HeroType.Fiona;
                        }
                        else
                        {
                            theHero.hero = HeroType.NONE;
                        }
                    }
                    return spriteObject;
                }
            // Reached for ConfigType.Switch and for the zero value of a default ConfigInfo, so
            // callers must be ready for a null result.
            default:
                return null;
        }
    }
}
