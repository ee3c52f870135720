/*
 * Keeps one list per kind of level object and enemy, so a game start can find and activate
 * everything a level built without searching the scene. Objects add themselves with
 * RegisterObject and leave with UnRegisterObject; the overload chosen by the object's type picks
 * the list. Awake makes this instance the static manager, so it must wake before the objects that
 * register.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Acts as a per-level registry with one public list per kind of object. Each list is filled and
/// emptied only through its own RegisterObject and UnRegisterObject pair, and other code reaches
/// the lists through the static manager. The compiler picks the overload from the argument's
/// declared type, so a caller must pass its own type for the right list to receive it. Nothing here
/// clears a list; entries leave only when their object unregisters.
/// </summary>
public class ObjectLookup : MonoBehaviour
{
	/// <summary>
	/// Set by the latest Awake. If a second ObjectLookup wakes, it replaces the first, and the
	/// first one's lists can no longer be reached through manager.
	/// </summary>
	public static ObjectLookup manager;

	/// <summary>
	/// The lists of level objects come first and the enemy lists follow. Each list keeps
	/// registration order and holds an object twice if it registers twice.
	/// </summary>
	public List<Switch> switches = new List<Switch>();
	public List<SwitchBlock> switchBlocks = new List<SwitchBlock>();
	public List<BossDoorTrigger> bossDoorTriggers = new List<BossDoorTrigger>();
	public List<BossDoor> bossDoorSpawners = new List<BossDoor>();
	public List<PortalAT> warpPortals = new List<PortalAT>();
	public List<HazardPillarEmitter> hazardPillars = new List<HazardPillarEmitter>();
	public List<CheckPoint> checkpointObjects = new List<CheckPoint>();
	public List<Lockicade> lockicade = new List<Lockicade>();
	public List<Bob> bobbingObjects = new List<Bob>();
	public List<CreateModeAnimationToggle> animationToggle = new List<CreateModeAnimationToggle>();
	public List<Lockable> lockableObjects = new List<Lockable>();
	public List<LockedChest> lockedChests = new List<LockedChest>();
	public List<HazardBallEmitter> hazardBallEmitter = new List<HazardBallEmitter>();
	/// <summary>
	/// Also holds CreateRoomPortals, which are EndGamePortals.
	/// </summary>
	public List<EndGamePortal> endGamePortal = new List<EndGamePortal>();

	/// <summary>
	/// Each enemy kind has its own list and none is shared between kinds. Code that needs every
	/// enemy has to walk all nine lists.
	/// </summary>
	public List<BananaGuardAIActor> bananaGuards = new List<BananaGuardAIActor>();
	public List<BigSkeletonAIActor> bigSkeletons = new List<BigSkeletonAIActor>();
	public List<BugBatAIActor> bugBats = new List<BugBatAIActor>();
	public List<CandyBatAIActor> candyBats = new List<CandyBatAIActor>();
	public List<CupcakeAIActor> cupCakes = new List<CupcakeAIActor>();
	public List<GunterAIActor> gunters = new List<GunterAIActor>();
	public List<SkeletonAIActor> skeletons = new List<SkeletonAIActor>();
	public List<WormAIActor> worms = new List<WormAIActor>();
	public List<HiveAIActor> hives = new List<HiveAIActor>();

	/// <summary>
	/// No check is made for an existing manager, so the last instance to wake wins, and no code
	/// here sets manager back to null.
	/// </summary>
	void Awake()
	{
		manager = this;
	}

	/// <summary>
	/// Add does not check for duplicates. Remove takes out only the first matching entry and does
	/// nothing when the object is absent, so an object registered twice must unregister twice to
	/// leave.
	/// </summary>
	public void RegisterObject(Switch obj) { switches.Add(obj); }
	public void UnRegisterObject(Switch obj) { switches.Remove(obj); }

	public void RegisterObject(SwitchBlock obj) { switchBlocks.Add(obj); }
	public void UnRegisterObject(SwitchBlock obj) { switchBlocks.Remove(obj); }

	public void RegisterObject(BossDoorTrigger obj) { bossDoorTriggers.Add(obj); }
	public void UnRegisterObject(BossDoorTrigger obj) { bossDoorTriggers.Remove(obj); }

	public void RegisterObject(BossDoor obj) { bossDoorSpawners.Add(obj); }
	public void UnRegisterObject(BossDoor obj) { bossDoorSpawners.Remove(obj); }

	/// <summary>
	/// PortalAT instances go into warpPortals, a list kept apart from the end-game portals.
	/// </summary>
	public void RegisterObject(PortalAT obj) { warpPortals.Add(obj); }
	public void UnRegisterObject(PortalAT obj) { warpPortals.Remove(obj); }

	public void RegisterObject(HazardPillarEmitter obj) { hazardPillars.Add(obj); }
	public void UnRegisterObject(HazardPillarEmitter obj) { hazardPillars.Remove(obj); }

	public void RegisterObject(CheckPoint obj) { checkpointObjects.Add(obj); }
	public void UnRegisterObject(CheckPoint obj) { checkpointObjects.Remove(obj); }

	public void RegisterObject(Lockicade obj) { lockicade.Add(obj); }
	public void UnRegisterObject(Lockicade obj) { lockicade.Remove(obj); }

	public void RegisterObject(Bob obj) { bobbingObjects.Add(obj); }
	public void UnRegisterObject(Bob obj) { bobbingObjects.Remove(obj); }

	public void RegisterObject(CreateModeAnimationToggle obj) { animationToggle.Add(obj); }
	public void UnRegisterObject(CreateModeAnimationToggle obj) { animationToggle.Remove(obj); }

	public void RegisterObject(Lockable obj) { lockableObjects.Add(obj); }
	public void UnRegisterObject(Lockable obj) { lockableObjects.Remove(obj); }

	public void RegisterObject(LockedChest obj) { lockedChests.Add(obj); }
	public void UnRegisterObject(LockedChest obj) { lockedChests.Remove(obj); }

	public void RegisterObject(HazardBallEmitter obj) { hazardBallEmitter.Add(obj); }
	public void UnRegisterObject(HazardBallEmitter obj) { hazardBallEmitter.Remove(obj); }

	/// <summary>
	/// A CreateRoomPortal is an EndGamePortal and no closer overload exists for it, so it comes
	/// here too and shares this list with plain end-game portals.
	/// </summary>
	public void RegisterObject(EndGamePortal obj) { endGamePortal.Add(obj); }
	public void UnRegisterObject(EndGamePortal obj) { endGamePortal.Remove(obj); }

	public void RegisterObject(BananaGuardAIActor obj) { bananaGuards.Add(obj); }
	public void UnRegisterObject(BananaGuardAIActor obj) { bananaGuards.Remove(obj); }

	public void RegisterObject(BigSkeletonAIActor obj) { bigSkeletons.Add(obj); }
	public void UnRegisterObject(BigSkeletonAIActor obj) { bigSkeletons.Remove(obj); }

	public void RegisterObject(BugBatAIActor obj) { bugBats.Add(obj); }
	public void UnRegisterObject(BugBatAIActor obj) { bugBats.Remove(obj); }

	public void RegisterObject(CandyBatAIActor obj) { candyBats.Add(obj); }
	public void UnRegisterObject(CandyBatAIActor obj) { candyBats.Remove(obj); }

	public void RegisterObject(CupcakeAIActor obj) { cupCakes.Add(obj); }
	public void UnRegisterObject(CupcakeAIActor obj) { cupCakes.Remove(obj); }

	public void RegisterObject(GunterAIActor obj) { gunters.Add(obj); }
	public void UnRegisterObject(GunterAIActor obj) { gunters.Remove(obj); }

	public void RegisterObject(SkeletonAIActor obj) { skeletons.Add(obj); }
	public void UnRegisterObject(SkeletonAIActor obj) { skeletons.Remove(obj); }

	public void RegisterObject(WormAIActor obj) { worms.Add(obj); }
	public void UnRegisterObject(WormAIActor obj) { worms.Remove(obj); }

	/// <summary>
	/// The list of enemy kinds ends here. A new kind needs its own list field and its own
	/// RegisterObject and UnRegisterObject pair.
	/// </summary>
	public void RegisterObject(HiveAIActor obj) { hives.Add(obj); }
	public void UnRegisterObject(HiveAIActor obj) { hives.Remove(obj); }
}
