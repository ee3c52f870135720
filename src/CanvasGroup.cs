/*
 * Holds one region of a level: its name, id, theme, variant, size and grid position, plus every
 * placed piece in it, kept per kind as a string-keyed dictionary with a matching pair of key and
 * value lists. The dictionaries are what Save reads from. Save runs in two phases: every piece
 * first refreshes its stored world position from its scene object, then each dictionary is copied
 * into its two lists so that index i of the key list names the piece at index i of the value list.
 * The lists are cleared and rebuilt on every Save, so anything written into them directly is lost
 * at the next Save.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Serializable lets Unity store this class's serializable fields when it sits inside LevelData's
/// list of regions. Public lists and plain values are stored this way; the dictionaries further
/// down are not, which is why each one has a list pair.
/// </summary>
[System.Serializable]
public class CanvasGroup {
	
	public GameObject groupRoot;
	/// <summary>
	/// LevelData's lookups match this exact string, case-sensitively. If two regions share a name,
	/// only the first one in LevelData's list is ever found.
	/// </summary>
	public string name = string.Empty;
	public string id = string.Empty;
	/// <summary>
	/// Grasslands is also what LevelData.GetThemeForCanvas returns for a name it cannot find, so a
	/// region left at this default looks the same as a missing one.
	/// </summary>
	public Theme theme = Theme.Grasslands;
	public Variant variant = Variant.Color0;
	/// <summary>
	/// GetDimensionsForCanvas returns this value. Its zero default is the same as that method's
	/// not-found result.
	/// </summary>
	public Vector2 dimensions = new Vector2();
	/// <summary>
	/// GetOriginForCanvas returns this as the region's origin. A region at (0,0) cannot be told
	/// apart from a missing one by that call.
	/// </summary>
	public Vector2 gridPosition = new Vector2();
	/// <summary>
	/// In this file each value list and its key list are written only by SaveData, which rebuilds
	/// them from terrainTileObjectDictionary. They always end a Save with equal length and matching
	/// order.
	/// </summary>
	public List<TerrainTileObject> terrainTileObjects = new List<TerrainTileObject>();
	public List<string> terrainTileObjectKeys = new List<string>();
	/// <summary>
	/// Save pairs this list with collectableTileObjectKeys and fills both from
	/// collectableDictionary.
	/// </summary>
	public List<CollectableTileObject> collectbleTileObjects = new List<CollectableTileObject>();
	public List<string> collectableTileObjectKeys = new List<string>();
	public List<ChestTileObject> chestTileObjects = new List<ChestTileObject>();
	public List<string> chestTileObjectKeys = new List<string>();
	public List<EndDoorTileObject> endDoorTileObjects = new List<EndDoorTileObject>();
	public List<string> endDoorTileObjectKeys = new List<string>();

	//obstacles
	
	public List<BreakableBarrierTileObject> breakableBarrierTileObjects = new List<BreakableBarrierTileObject>();
	public List<string> breakableBarrierTileObjectKeys = new List<string>();
	
	public List<LockedBarrierTileObject> lockedBarrierTileObjects = new List<LockedBarrierTileObject>();
	/// <summary>
	/// Save pairs this key list with lockedBarrierTileObjects and fills both from
	/// lockedBarrierDictionary.
	/// </summary>
	public List<string> lockedsBarrierTileObjectKeys = new List<string>();
	
	public List<FireBallEmitterTileObject> fireBallEmitterTileObjects = new List<FireBallEmitterTileObject>();
	public List<string> fireBallEmitterTileObjectKeys = new List<string>();

	public List<FirePillarTileObject> firePillarTileObjects = new List<FirePillarTileObject>();
	public List<string> firePillarTileObjectKeys = new List<string>();

	public List<CheckPointTileObject> checkPointTileObjects = new List<CheckPointTileObject>();
	public List<string> checkPointTileObjectKeys = new List<string>();

	public List<NPCTileObject> npcTileObjects = new List<NPCTileObject>();
	public List<string> npcTileObjectKeys = new List<string>();
	
	public List<FallingBlockTileObject> fallingBlockTileObjects = new List<FallingBlockTileObject>();
	public List<string> fallingBlockTileObjectKeys = new List<string>();
	
	public List<WallSpikeTileObject> wallSpikeTileObjects = new List<WallSpikeTileObject>();
	public List<string> wallSpikeTileObjectKeys = new List<string>();
	
	public List<MidgroundDecalTileObject> midGroundDecalTileObjects = new List<MidgroundDecalTileObject>();
	public List<string> midGroundDecalTileObjectKeys = new List<string>();
	
	public List<HeroPickupTileObject> heroPickupTileObjects = new List<HeroPickupTileObject>();
	public List<string> heroPickupTileObjectKeys = new List<string>();

	public List<SpringLauncherTileObject> springLauncherTileObjects = new List<SpringLauncherTileObject>();
	public List<string> springLauncherTileObjectKeys = new List<string>();
	
	public List<TreadmillTileObject> treadmillTileObjects = new List<TreadmillTileObject>();
	public List<string> treadmillTileObjectKeys = new List<string>();
	
	public List<ExpandingPlatformTileObject> expandingPlatformTileObjects = new List<ExpandingPlatformTileObject>();
	/// <summary>
	/// Save pairs this key list with expandingPlatformTileObjects.
	/// </summary>
	public List<string> expandingPlatformObjectKeys = new List<string>();
	
	public List<SwitchTileObject> switchTileObjects = new List<SwitchTileObject>();
	public List<string> switchObjectKeys = new List<string>();
	
	public List<SwitchBlockTileObject> switchBlockTileObjects= new List<SwitchBlockTileObject>();
	public List<string> switchBlockObjectKeys = new List<string>();
	
	public List<MovingPlatformTileObject> movingPlatformTileObjects = new List<MovingPlatformTileObject>();
	public List<string> movingPlatformObjectKeys = new List<string>();
	
	public List<DialogueTriggerTileObject> dialogueTriggerTileObjects = new List<DialogueTriggerTileObject>();
	/// <summary>
	/// Save pairs this key list with dialogueTriggerTileObjects. The boss and portal key lists
	/// below follow the same pairing.
	/// </summary>
	public List<string> dialogueTriggerTileKeys = new List<string>();
	
	public List<WarpPortalTileObject> warpPortalTileObjects = new List<WarpPortalTileObject>();
	public List<string> warpPortalTileKeys = new List<string>();
	
	public List<BossDoorSpawnerTileObject> bossDoorSpawnerTileObjects = new List<BossDoorSpawnerTileObject>();
	public List<string> bossDoorSpawnerTileKeys = new List<string>();
	
	public List<BossDoorTriggerTileObject> bossDoorTriggerTileObjects = new List<BossDoorTriggerTileObject>();
	public List<string> bossDoorTriggerTileKeys = new List<string>();
	
	public List<BossRoomTileObject> bossRoomTileObjects = new List<BossRoomTileObject>();
	public List<string> bossRoomTileKeys = new List<string>();
	
	/// <summary>
	/// These dictionaries hold the region's pieces while it is being edited. Unity's serializer
	/// does not store Dictionary fields, so Save mirrors each one into the matching key and value
	/// lists above. Each key maps to at most one piece of that kind. The key's format is decided by
	/// whoever adds the entries.
	/// </summary>
	public Dictionary<string, BossRoomTileObject> bossRoomDictionary = new Dictionary<string, BossRoomTileObject>();
	public Dictionary<string, BossDoorTriggerTileObject> bossDoorTriggerDictionary = new Dictionary<string, BossDoorTriggerTileObject>();
	public Dictionary<string, BossDoorSpawnerTileObject> bossDoorSpawnerDictionary = new Dictionary<string, BossDoorSpawnerTileObject>();

	public Dictionary<string, WarpPortalTileObject> warpPortalDictionary = new Dictionary<string, WarpPortalTileObject>();	
	public Dictionary<string, DialogueTriggerTileObject> dialogueTriggerDictionary = new Dictionary<string, DialogueTriggerTileObject>();
	public Dictionary<string, MovingPlatformTileObject> movingPlatformDictionary = new Dictionary<string, MovingPlatformTileObject>();
	public Dictionary<string, SwitchBlockTileObject> switchBlockDictionary = new Dictionary<string, SwitchBlockTileObject>();
	public Dictionary<string, SwitchTileObject> switchDictionary = new Dictionary<string, SwitchTileObject>();
	public Dictionary<string, ExpandingPlatformTileObject> expandingPlatformDictionary = new Dictionary<string, ExpandingPlatformTileObject>();
	public Dictionary<string, TreadmillTileObject> treadmillTileObjectDictionary= new Dictionary<string, TreadmillTileObject>();
	public Dictionary<string, TerrainTileObject> terrainTileObjectDictionary = new Dictionary<string, TerrainTileObject>();
	public Dictionary<string, CollectableTileObject> collectableDictionary = new Dictionary<string, CollectableTileObject>();
	public Dictionary<string, ChestTileObject> chestDictionary = new Dictionary<string, ChestTileObject>();
	public Dictionary<string, EndDoorTileObject> endDoorDictionary = new Dictionary<string, EndDoorTileObject>();
	public Dictionary<string, BreakableBarrierTileObject> breakableBarrierDictionary = new Dictionary<string, BreakableBarrierTileObject>();
	public Dictionary<string, LockedBarrierTileObject> lockedBarrierDictionary = new Dictionary<string, LockedBarrierTileObject>();
	public Dictionary<string, FireBallEmitterTileObject> fireBallEmitterDictionary = new Dictionary<string, FireBallEmitterTileObject>();
	public Dictionary<string, FirePillarTileObject> firePillarDictionary = new Dictionary<string, FirePillarTileObject>();


	public Dictionary<string, CheckPointTileObject> checkPointDictionary = new Dictionary<string, CheckPointTileObject>();

	public Dictionary<string, NPCTileObject> npcDictionary = new Dictionary<string, NPCTileObject>();
	public Dictionary<string, FallingBlockTileObject> fallingBlockDictionary = new Dictionary<string, FallingBlockTileObject>();
	public Dictionary<string, WallSpikeTileObject> wallSpikeDictionary = new Dictionary<string, WallSpikeTileObject>();
	public Dictionary<string, MidgroundDecalTileObject> midgroundDecalDictionary = new Dictionary<string, MidgroundDecalTileObject>();
	public Dictionary<string, HeroPickupTileObject> heroPickupDictionary= new Dictionary<string, HeroPickupTileObject>();
	public Dictionary<string, SpringLauncherTileObject> springLauncherDictionary = new Dictionary<string, SpringLauncherTileObject>();

	
	/// <summary>
	/// Phase one must finish before phase two starts, so that the lists hold pieces whose
	/// coordinates are already current. Because the lists hold the same object references as the
	/// dictionaries, the refreshed positions are what get serialized. Every piece's Save reads
	/// tempObject.transform. That means the scene objects must still exist when this runs, except
	/// for expanding platforms, which check for them first.
	/// </summary>
	public void Save() {
		
		// Save configuration of data.
		foreach (KeyValuePair<string, BossRoomTileObject> kvp in this.bossRoomDictionary) {
			// Each piece's Save copies its scene object's position into its worldCoordinates. No
			// other field is touched.
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, BossDoorTriggerTileObject> kvp in this.bossDoorTriggerDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, BossDoorTriggerTileObject> kvp in this.bossDoorTriggerDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, BossDoorSpawnerTileObject> kvp in this.bossDoorSpawnerDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, WarpPortalTileObject> kvp in this.warpPortalDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, DialogueTriggerTileObject> kvp in this.dialogueTriggerDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, MovingPlatformTileObject> kvp in this.movingPlatformDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, SwitchBlockTileObject> kvp in this.switchBlockDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, SwitchTileObject> kvp in this.switchDictionary) {
			kvp.Value.Save();
		}
		
		// ExpandingPlatformTileObject.Save skips pieces with no scene object and keeps their
		// previously stored coordinates.
		foreach (KeyValuePair<string, ExpandingPlatformTileObject> kvp in this.expandingPlatformDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, TreadmillTileObject> kvp in this.treadmillTileObjectDictionary) {
			kvp.Value.Save();
		}
		
		
		foreach (KeyValuePair<string, SpringLauncherTileObject> kvp in this.springLauncherDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, HeroPickupTileObject> kvp in this.heroPickupDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, MidgroundDecalTileObject> kvp in this.midgroundDecalDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, WallSpikeTileObject> kvp in this.wallSpikeDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, FallingBlockTileObject> kvp in this.fallingBlockDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, NPCTileObject> kvp in this.npcDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, CheckPointTileObject> kvp in this.checkPointDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, FirePillarTileObject> kvp in this.firePillarDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, FireBallEmitterTileObject> kvp in this.fireBallEmitterDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, LockedBarrierTileObject> kvp in this.lockedBarrierDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, BreakableBarrierTileObject> kvp in this.breakableBarrierDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, EndDoorTileObject> kvp in this.endDoorDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, ChestTileObject> kvp in this.chestDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, CollectableTileObject> kvp in this.collectableDictionary) {
			kvp.Value.Save();
		}
		
		foreach (KeyValuePair<string, TerrainTileObject> kvp in this.terrainTileObjectDictionary) {
			kvp.Value.Save();
		}
		
		
		// Phase two starts here. Each call rebuilds one kind's key and value lists from its
		// dictionary. For example, a dictionary holding "a" → A and "b" → B yields keys ["a","b"]
		// and objects [A,B], in the dictionary's enumeration order.
		SaveData<BossRoomTileObject>(
			ref this.bossRoomTileKeys,
			ref this.bossRoomTileObjects,
			ref this.bossRoomDictionary);

		SaveData<BossDoorTriggerTileObject>(
			ref this.bossDoorTriggerTileKeys,
			ref this.bossDoorTriggerTileObjects,
			ref this.bossDoorTriggerDictionary);

		SaveData<BossDoorSpawnerTileObject>(
			ref this.bossDoorSpawnerTileKeys,
			ref this.bossDoorSpawnerTileObjects,
			ref this.bossDoorSpawnerDictionary);

		SaveData<WarpPortalTileObject>(
			ref this.warpPortalTileKeys,
			ref this.warpPortalTileObjects,
			ref this.warpPortalDictionary);

		SaveData<DialogueTriggerTileObject>(
			ref this.dialogueTriggerTileKeys,
			ref this.dialogueTriggerTileObjects,
			ref this.dialogueTriggerDictionary);

		
		SaveData<MovingPlatformTileObject>(
			ref this.movingPlatformObjectKeys,
			ref this.movingPlatformTileObjects,
			ref this.movingPlatformDictionary);
		
		SaveData<SwitchBlockTileObject>(
			ref this.switchBlockObjectKeys,
			ref this.switchBlockTileObjects,
			ref this.switchBlockDictionary);
		
		SaveData<SwitchTileObject>(
			ref this.switchObjectKeys,
			ref this.switchTileObjects,
			ref this.switchDictionary);
		
		SaveData<ExpandingPlatformTileObject>(
			ref this.expandingPlatformObjectKeys,
			ref this.expandingPlatformTileObjects,
			ref this.expandingPlatformDictionary);
		
		SaveData<TreadmillTileObject>(
			ref this.treadmillTileObjectKeys,
			ref this.treadmillTileObjects,
			ref this.treadmillTileObjectDictionary);

		SaveData<SpringLauncherTileObject>(
			ref this.springLauncherTileObjectKeys,
			ref this.springLauncherTileObjects,
			ref this.springLauncherDictionary);

		SaveData<HeroPickupTileObject>(
			ref this.heroPickupTileObjectKeys,
			ref this.heroPickupTileObjects,
			ref this.heroPickupDictionary);
		
		SaveData<MidgroundDecalTileObject>(
			ref this.midGroundDecalTileObjectKeys,
			ref this.midGroundDecalTileObjects,
			ref this.midgroundDecalDictionary);

		SaveData<WallSpikeTileObject>(
			ref this.wallSpikeTileObjectKeys,
			ref this.wallSpikeTileObjects,
			ref this.wallSpikeDictionary);

		SaveData<FallingBlockTileObject>(
			ref this.fallingBlockTileObjectKeys,
			ref this.fallingBlockTileObjects,
			ref this.fallingBlockDictionary);

		SaveData<NPCTileObject>(
			ref this.npcTileObjectKeys,
			ref this.npcTileObjects,
			ref this.npcDictionary);
		
		SaveData<CheckPointTileObject>(
			ref this.checkPointTileObjectKeys,
			ref this.checkPointTileObjects,
			ref this.checkPointDictionary);

		SaveData<FirePillarTileObject>(
			ref this.firePillarTileObjectKeys,
			ref this.firePillarTileObjects,
			ref this.firePillarDictionary);

		SaveData<FireBallEmitterTileObject>(
			ref this.fireBallEmitterTileObjectKeys,
			ref this.fireBallEmitterTileObjects,
			ref this.fireBallEmitterDictionary);

		// The key list here is named lockedsBarrierTileObjectKeys. It is the serialized partner of
		// lockedBarrierTileObjects.
		SaveData<LockedBarrierTileObject>(
			ref this.lockedsBarrierTileObjectKeys,
			ref this.lockedBarrierTileObjects,
			ref this.lockedBarrierDictionary);

		SaveData<BreakableBarrierTileObject>(
			ref this.breakableBarrierTileObjectKeys,
			ref this.breakableBarrierTileObjects,
			ref this.breakableBarrierDictionary);

		SaveData<TerrainTileObject>(
			ref this.terrainTileObjectKeys,
			ref this.terrainTileObjects,
			ref this.terrainTileObjectDictionary);

		// The value list here is named collectbleTileObjects. It is still the partner of
		// collectableTileObjectKeys.
		SaveData<CollectableTileObject>(
			ref this.collectableTileObjectKeys,
			ref this.collectbleTileObjects,
			ref this.collectableDictionary);

		SaveData<ChestTileObject>(
			ref this.chestTileObjectKeys,
			ref this.chestTileObjects,
			ref this.chestDictionary);

		SaveData<EndDoorTileObject>(
			ref this.endDoorTileObjectKeys,
			ref this.endDoorTileObjects,
			ref this.endDoorDictionary);
	}
	
	/// <summary>
	/// Rebuilds both lists in place from the dictionary. Because the same List instances are
	/// reused, any other holder of these lists sees the new contents. An empty dictionary leaves
	/// both lists empty.
	/// </summary>
	public void SaveData<T> (ref List<string> keys, ref List<T> tileObjects, ref Dictionary<string, T> dictionarY)
	{
		// Clearing first stops entries from an earlier Save from piling up. Without it, every Save
		// would append another full copy of the pieces.
		keys.Clear();
		tileObjects.Clear();
		
		// Keys and values are added in the same pass, which keeps their indexes paired. The order
		// is the dictionary's enumeration order, which Dictionary does not promise matches
		// insertion order.
		foreach (KeyValuePair<string, T> kvp in dictionarY) {
			keys.Add (kvp.Key);
			tileObjects.Add(kvp.Value);
		}
	}
}
