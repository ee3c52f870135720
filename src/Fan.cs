/*
 * Declares shared types used across the game. These are int-backed enums for game objects, actor
 * states, AI behaviours, input, editor modes, themes and fonts; delegate signatures for callbacks
 * and events; data structs for health, jump and end-of-level stats; and interfaces for event
 * dispatching, messaging, spawning, game start and damage reaction. Nothing here holds state or
 * logic, and the types only fix the names, numbers and signatures that other code agrees on. Most
 * enums give explicit values, so anything that stores or casts them as ints depends on those
 * numbers staying in place.
 */
using System;
using UnityEngine;

/// <summary>
/// Both layer enums give explicit int values, so a stored 0 or 1 casts back to the same member.
/// </summary>
public enum AELayerBlendingType : int
{
	//Summary:
	//     Normal blending.
	NORMAL = 0,
	//Summary:
	//     Additive blending.
	ADD = 1,
}

public enum AELayerType : int
{
	//Summary:
	//     A layer with visual composition.
	COMPOSITION = 0,
	//Summary:
	//     A layer with a visual asset.
	FOOTAGE = 1,
}

/// <summary>
/// Only 0 and 1 name members here. C# still allows casting any other int to this type, but the
/// result matches no member.
/// </summary>
public enum AESettingsMode : int
{
	Simple = 0,
	Advanced = 1,
}

public enum AEWrapMode : int
{
	Once = 0,
	Loop = 1,
}

/// <summary>
/// The worm's StunTime looks up AIBehavior.Wander in the AI actor's ValidBehaviors and casts the
/// result to Wander, so a worm needs that key registered. Values run from 0 to 21 with no gaps.
/// </summary>
public enum AIBehavior : int
{
	Wander = 0,
	Patrol = 1,
	Chase = 2,
	CandyBatPatrol = 3,
	RunAt = 4,
	SkeletonAttacking = 5,
	BananaGuardCharge = 6,
	GuardPatrol = 7,
	GunterSlide = 8,
	Idle = 9,
	BugBatAttack = 10,
	CherryBombAttack = 11,
	GiantGunterSlide = 12,
	GiantGunterLaser = 13,
	GiantGunterIdle = 14,
	GiantGunterMove = 15,
	Evasive = 16,
	Projectile = 17,
	Melee = 18,
	Hurt = 19,
	Spawner = 20,
	DoodleWizardErase = 21,
}

/// <summary>
/// Values run from 0 to 18 with no gaps. Several names also appear in Collectables and ChestItems
/// with other numbers, so converting between these enums has to go by member, not by casting the
/// int.
/// </summary>
public enum ATObject : int
{
	Terrain = 0,
	Coin = 1,
	SuperCoin = 2,
	WavingSnail = 3,
	CandyBomb = 4,
	CandyArmor = 5,
	HeroPickup = 6,
	NPC = 7,
	LockableBarrier = 8,
	SwitchableSwitch = 9,
	SwitchableBarrier = 10,
	BreakableBarrier = 11,
	CheckPoint = 12,
	HazardPillarEmitter = 13,
	HazardBallEmitter = 14,
	FallingPlatform = 15,
	Treadmill = 16,
	PeppermintButler = 17,
	CandyRockets = 18,
}

/// <summary>
/// Used as a key when pausing and resuming actor states. The worm pauses Move on a directional hit
/// and resumes it when the stun ends. These are single sequential values, unlike the combinable
/// bits in StateFlags.
/// </summary>
public enum ActorStateType : int
{
	Idle = 0,
	Jump = 1,
	Move = 2,
	MeleeAttackSingle = 3,
	MeleeComboAttack = 4,
	MeleeChargeAttack = 5,
	JakePunchAttack = 6,
	JakeGrapple = 7,
	WallHold = 8,
	ProjectileChargeAttack = 9,
	ProjectileAttack = 10,
	LumpyMove = 11,
	Falling = 12,
	Hurt = 13,
	Climb = 14,
	CandyBombAttack = 15,
	CandyBatMove = 16,
	LGDash = 17,
	LGChew = 18,
	LGSlam = 19,
	LGMove = 20,
	LGSlamJump = 21,
	LGSlamMiss = 22,
	BMOProjectileAttack = 23,
	CandyArmor = 24,
	CandyRocket = 25,
}

public enum AvatarPosition : int
{
	Left = 0,
	Right = 1,
}

/// <summary>
/// The values are sequential, not bit flags, so they are compared for equality rather than combined
/// with |.
/// </summary>
public enum ButtonState : int
{
	Pressed = 0,
	Held = 1,
	Released = 2,
	Unpressed = 3,
	Consumed = 4,
	NotConsumed = 5,
	Deferred = 6,
}

//Callbacks
public delegate void Callback();
/// <summary>
/// Callback is overloaded by generic arity, taking from zero to three arguments and always
/// returning void. The number of type arguments picks the overload.
/// </summary>
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
//Callbacks

public enum CharacterName : int
{
	Finn = 0,
	Jake = 1,
	IceKing = 2,
	Marcelene = 3,
	BMO = 4,
	FlamePrincess = 5,
	FionaCake = 6,
}

/// <summary>
/// Element type of the items list passed to ISpawnMethod.Spawn. Its numbering differs from
/// Collectables: Coin is 4 here, while RegularCoin is 2 there.
/// </summary>
public enum ChestItems : int
{
	DinkyKey = 0,
	FancyKey = 1,
	ApplePie = 2,
	LumpyPotion = 3,
	Coin = 4,
	WavingSnailMean = 5,
	WavingSnailHappy = 6,
	Worm = 7,
	Skeleton = 8,
	BananaGuard = 9,
	CandyBomb = 10,
	SuperCoin = 11,
}

/// <summary>
/// None is 8, in the middle of the list rather than at 0, so a default-initialised Collectables
/// value is DinkyKey, not None.
/// </summary>
public enum Collectables : int
{
	DinkyKey = 0,
	FancyKey = 1,
	RegularCoin = 2,
	SuperCoin = 3,
	ApplePie = 4,
	LumpyPotion = 5,
	WavingSnailHappy = 6,
	CandyBomb = 7,
	None = 8,
	CandyRocket = 9,
	PeppermintButler = 10,
	WavingSnailMad = 11,
	CandyArmor = 12,
}

/// <summary>
/// Only AButton and BButton carry summaries. Values run from 0 to 6, and the D-pad directions take
/// 3 to 6.
/// </summary>
public enum ControlButton : int
{
	//
	// Summary:
	//     The A Button that the user can press
	AButton = 0,
	//
	// Summary:
	//     The B Button that the user can press.
	BButton = 1,
	CButton = 2,
	DPadUp = 3,
	DPadRight = 4,
	DPadDown = 5,
	DPadLeft = 6,
}

public enum ConversationCharacter : int
{
	Finn = 0,
	Jake = 1,
	DoodleWizard = 2,
	PrincessBubbleGum = 3,
	IceKing = 4,
}

public enum ConversationItemType : int
{
	Dialogue = 0,
	ChoiceList = 1,
}

/// <summary>
/// None is 0, so a default CreateModeItem means no item. EditorBuilderMode and EditorMode below
/// follow the same pattern.
/// </summary>
public enum CreateModeItem : int
{
	None = 0,
	Theme = 1,
	ThemeVariant = 2,
	PowerUp = 3,
	Enemy = 4,
}

//Delegates
public delegate void CupcakeDeathDelegate();
/// <summary>
/// Data-carrying counterpart of EventHandlerFunction. IDispatcher has add and remove overloads for
/// both, so a listener chooses whether it receives the CEvent.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);

public enum DownloadCompletedAction : int
{
	DoNothing = 0,
	PlayLevel = 1,
	UnpublishLevel = 2,
}

public enum EditorBuilderMode : int
{
	None = 0,
	Stamp = 1,
	Design = 2,
	Thumbnail = 3,
}

public enum EditorMode : int
{
	None = 0,
	Edit = 1,
	EditStamp = 2,
	Config = 3,
	Design = 4,
	Test = 5,
}

public enum EmitDirection : int
{
	Up = 0,
	Left = 1,
	Right = 2,
	Down = 3,
}

/// <summary>
/// Values run from 0 to 18. The worm is 1, and regular enemies and bosses share the one numbering.
/// </summary>
public enum EnemyNPC : int
{
	Skeleton = 0,
	Worm = 1,
	BananaGuard = 2,
	CandyCornBat = 3,
	Gunter = 4,
	CupCake = 5,
	OhDamnLemonGrab = 6,
	BigSkeleton = 7,
	SnowballBat = 8,
	BugBat = 9,
	GiantGunterBoss = 10,
	BossHudson = 11,
	MagicManBoss = 12,
	DoodleWizardBoss = 13,
	Hive = 14,
	DoodleCat = 15,
	DoodleDude = 16,
	NightoDemonFlying = 17,
	NightoDemonGround = 18,
}

//Delegates
public delegate void EventHandlerFunction();
public delegate void ExitProjectileAttack();
public delegate void FlyingAttackFinished();

/// <summary>
/// none is 0, so a default value selects no font. Numbering is not grouped by family:
/// font_titletext_TR is 19, placed after font_numbers at 18.
/// </summary>
public enum FontCollections : int
{
	none = 0,
	font_dialoguetext2 = 1,
	font_dialoguetext2_FR_IT_ES_PT = 2,
	font_dialoguetext2_AR = 3,
	font_dialoguetext2_JP = 4,
	font_dialoguetext2_KO = 5,
	font_dialoguetext2_RU = 6,
	font_dialoguetext2_TR = 7,
	font_dialoguetext2_ZH = 8,
	font_titletext = 9,
	font_titletext_FR_IT_ES_PT = 10,
	font_titletext_AR = 11,
	font_titletext_RU = 12,
	tut_font = 13,
	tut_font_FR_IT_ES_PT = 14,
	tut_font_AR = 15,
	tut_font_RU = 16,
	tut_font_TR = 17,
	font_numbers = 18,
	font_titletext_TR = 19,
}

public enum HazardBallEmitType : int
{
	OutAndExplode = 0,
	OutAndReturn = 1,
}

/// <summary>
/// Four hazard kinds numbered 0 to 3. HazardBallEmitType above picks between the two ball
/// behaviours separately.
/// </summary>
public enum HazardType : int
{
	Lava = 0,
	Spikes = 1,
	SpringLauncher = 2,
	FallingBlock = 3,
}

/// <summary>
/// Serializable lets Unity save this struct inside a component and show its fields in the
/// Inspector. Being a struct, it is copied on assignment, so changing a copy leaves the component's
/// field as it was.
/// </summary>
[Serializable]
public struct HealthVariables
{
	[SerializeField]
	public string hurtAnimation;
	[SerializeField]
	public AudioClip hurtSoundEffect;
	[SerializeField]
	public int stunnedFrame;
}

public enum HiveShotPattern : int
{
	VerticalHorizontalAlternate = 0,
	FourDirectionalOneAtATime = 1,
	FourDirectionalSimultaneous = 2,
}

/// <summary>
/// Every operation comes in a string-name form and an int-ID form, and each dispatch method is the
/// shorter alias of the matching dispatchEvent. Listeners can be registered either as handlers
/// without data or as DataEventHandlerFunction handlers that receive a CEvent.
/// </summary>
public interface IDispatcher
{
	//Summary:
	//     Register to be notified when an event has been dispatched.
	//
	//Parameters:
	//  eventName:
	//     Event name to register for.
	//
	//  handler:
	//     Delegate handler function to register to the event.
	void addEventListener(string eventName, EventHandlerFunction handler);
	//
	// Summary:
	//     Register to be notified when an event has been dispatched.
	//
	// Parameters:
	//  eventID:
	//     ID of the event to register for.
	//
	//  handler:
	//     Delegate handler function to register to the event.
	void addEventListener(int eventID, EventHandlerFunction handler);
	//
	// Summary:
	//     Register to be notified when an event has been dispatched.
	//
	// Parameters:
	//  eventName:
	//     Event name to register for.
	//
	//  handler:
	//     Delegate handler function to register to the event.
	void addEventListener(string eventName, DataEventHandlerFunction handler);
	//
	// Summary:
	//     Register to be notified when an event has been dispatched.
	//
	// Parameters:
	//   eventID:
	//     ID of the event to register for.
	//
	//   handler:
	//     Delegate handler function to register to the event.
	void addEventListener(int eventID, DataEventHandlerFunction handler);
	//
	// Summary:
	//     Unregister for event trigger being dispatched.
	//
	// Parameters:
	//   eventName:
	//     Name of the event to unregister for.
	//
	//   handler:
	//     Delegate handler function to unregister from the event. This is optional.
	//     If the delegate handler is null, it will remove all listeners registered to
	//     the event.
	void removeEventListener(string eventName, EventHandlerFunction handler);
	//
	// Summary:
	//     Unregister for event trigger being dispatched.
	//
	// Parameters:
	//   eventID:
	//     ID of the event to unregister for.
	//
	//   handler:
	//     Delegate handler function to unregister from the event. This is optional.
	//     If the delegate handler is null, it will remove all listeners registered to
	//     the event.
	void removeEventListener(int eventID, EventHandlerFunction handler);
	//
	// Summary:
	//     Unregister for event trigger being dispatched.
	//
	// Parameters:
	//   eventName:
	//     Name of the event to unregister for.
	//
	//   handler:
	//     Delegate handler function to unregister from the event. This is optional.
	//     If the delegate handler is null, it will remove all listeners registered to
	//     the event.
	void removeEventListener(string eventName, DataEventHandlerFunction handler);
	//
	// Summary:
	//     Unregister for event trigger being dispatched.
	//
	// Parameters:
	//   eventID:
	//     ID of the event to unregister for.
	//
	//   handler:
	//     Delegate handler function to unregister from the event. This is optional.
	//     If the delegate handler is null, it will remove all listeners registered to
	//     the event.
	void removeEventListener(int eventID, DataEventHandlerFunction handler);
	//
	// Summary:
	//     Dispatch an event
	//
	// Parameters:
	//   eventID:
	//     ID of the event to dispatch.
	void dispatchEvent(int eventID);
	//
	// Summary:
	//     Dispatch an event with data. This data will be sent to listeners.
	//
	// Parameters:
	//   eventID:
	//     ID of the event to dispatch.
	//
	//   data:
	//     Data packet expected to include the event ID. This same data packet will be
	//     sent to all listeners.
	void dispatchEvent(int eventID, object data);
	//
	// Summary:
	//     Dispatch an event
	//
	// Parameters:
	//   eventName:
	//     Event name to dispatch.
	void dispatchEvent(string eventName);
	//
	// Summary:
	//     Dispatch an event with data. This data will be sent to listeners.
	//
	// Parameters:
	//   eventName:
	//     Event name to dispatch.
	//
	//   data:
	//     Data packet expected to include the event ID. This same data packet will be
	//     sent to all listeners.
	void dispatchEvent(string eventName, object data);
	//
	// Summary:
	//     Short hand alias to dispatchEvent
	//
	// Parameters:
	//   eventID:
	//     ID of the event to dispatch.
	void dispatch(int eventID);
	//
	// Summary:
	//     Short hand alias to dispatchEvent.
	//
	// Parameters:
	//   eventID:
	//     ID of the event to dispatch.
	//
	//   data:
	//     Data packet expected to include the event ID. This same data packet will be
	//     sent to all listeners.
	void dispatch(int eventID, object data);
	//
	// Summary:
	//     Short hand alias to dispatchEvent
	//
	// Parameters:
	//   eventName:
	//     Event name to dispatch.
	void dispatch(string eventName);
	//
	// Summary:
	//     Short hand alias to dispatchEvent.
	//
	// Parameters:
	//   eventName:
	//     Event name to dispatch.
	//
	//   data:
	//     Data packet expected to include the event ID. This same data packet will be
	//     sent to all listeners.
	void dispatch(string eventName, object data);
	//
	// Summary:
	//     Stop giving event notifications.
	void clearEvents();
}

/// <summary>
/// Exposes the starting character and the unlocked set as CharacterName values. The array setter
/// replaces the whole set at once.
/// </summary>
public interface IGameStart
{
	void BeginAwake();
	void BeginGame();

	CharacterName StartingCharacter { get; set; }
	CharacterName[] UnlockedCharacters { get; set; }
}

/// <summary>
/// Recieve is generic, so each call fixes T at the call site. ListenFor only has a getter, so
/// callers can read the string but not set it through this interface.
/// </summary>
public interface IRecieveMessage
{
	void Recieve<T>(T data);
	string ListenFor { get; }
}

public interface ISendMessage
{
	void Send();
}

/// <summary>
/// items and itemCount are parallel lists: the count at an index goes with the item at the same
/// index. Spawn returns an IEnumerator, so a caller can step it over several frames, for example
/// with StartCoroutine. GetSpawnMethod reports which SpawnMethod value the implementer stands for.
/// </summary>
public interface ISpawnMethod
{
	//
	// Summary:
	//     Loops through the list of items and spawns them
	//
	// Parameters:
	//   items:
	//     List of reward items to spawn.
	//
	//	itemCount:
	//     How many of the item to spawn
	//
	//   origin:
	//     Where to spawn the items from.
	//
	//   parent:
	//     The items will be parented to the GameObject that has this transform.
	System.Collections.IEnumerator Spawn(System.Collections.Generic.List<ChestItems> items, System.Collections.Generic.List<int> itemCount, UnityEngine.Vector3 origin, UnityEngine.Transform parent, string parentGUID);
	//
	// Summary:
	//     Sets the origin of the spawned gameobject
	//
	// Parameters:
	//   gameObject:
	//     The newly spawned game object.
	//
	//   origin:
	//     The position to move the gameObject to.
	void SetOrigin(UnityEngine.GameObject gameObject, UnityEngine.Vector3 origin);
	//
	// Summary:
	//     Activates the input game object
	//
	// Parameters:
	//   gameObject:
	//     The gameObject to enable
	void SetActive(UnityEngine.GameObject gameObject);
	//
	// Summary:
	//     Returns the Spawn Method for the input class.
	SpawnMethod GetSpawnMethod();
}

/// <summary>
/// Serializable for the same reason as HealthVariables. It is also a struct, so each copy holds its
/// own velocity, gravity and animation values.
/// </summary>
[Serializable]
public struct JumpVariables
{
	[SerializeField]
	public float GravityDelay;
	[SerializeField]
	public float Velocity;
	[SerializeField]
	public float GravityScale;
	[SerializeField]
	public string Animation;
	[SerializeField]
	public AudioClip SoundEffect;
}

public enum KeyType : int
{
	//
	// Summary:
	//     Can be used to open locks.
	Silver = 0,
	//
	// Summary:
	//     Can be used to open locks.
	Gold = 1,
}

/// <summary>
/// Counts come in collected-and-total pairs for floors, coins, super coins, enemies and keys.
/// Unlike the two structs above it lacks Serializable, so Unity will not serialize it as a
/// component field.
/// </summary>
public struct LevelEndStats
{
	public string levelId;
	public int time;

	public int floorsCompleted;
	public int floorsTotal;

	public int coinsCollected;
	public int coinsTotal;

	public int superCoinsCollected;
	public int superCoinsTotal;

	public int enemiesBeat;
	public int enemiesTotal;

	public int deaths;
	public int damageReceived;

	public int keysCollected;
	public int keysTotal;
}

/// <summary>
/// Lists value types plus string and object. The unsigned types and SByte sit after Object, at 10
/// to 13, rather than next to their signed counterparts.
/// </summary>
public enum ListenForTypes : int
{
	Byte = 0,
	Short = 1,
	Int = 2,
	Long = 3,
	Float = 4,
	Double = 5,
	String = 6,
	Char = 7,
	Bool = 8,
	Object = 9,
	SByte = 10,
	UShort = 11,
	UInt = 12,
	ULong = 13,
}

//Delegates
public delegate void OnArrivedAtDestination(UnityEngine.GameObject tileToChangeOnArrival, GlyphProjectile sender);
public delegate void OnHealthChangeHandler(object sender);
public delegate void OnJumpHandler();
public delegate void OnOpenHandler();
public delegate void OnResumeMainPath();
/// <summary>
/// Takes the same DamageEventArgs type that ReactToDamage.React receives.
/// </summary>
public delegate void OnTakeDamageHandler(object sender, DamageEventArgs args);
public delegate void OnTeleportFinish();
public delegate void OnTilesFound();
public delegate void OnUnlockHandler(object sender);
//Delegates

public enum PortalType : int
{
	Normal = 0,
	Nighto = 1,
	Create = 2,
}

//Delegates
public delegate void ProjectileAttackFinished();
//Delegates

public interface ReactToDamage
{
	/// <summary>
	/// Reacts to a damage event.
	/// </summary>
	/// <param name="damageEventArgs">The damage event.</param>
	void React(DamageEventArgs damageEventArgs);
	
	/// <summary>
	/// Read and written through the interface. The worm sets it on every hit and clears it when the
	/// stun ends or death begins. CheckEnemyCollision finds React on other enemies through
	/// GetComponent(typeof(ReactToDamage)).
	/// </summary>
	bool IsHurt { get; set; }
}

public enum RunState : int
{
	Starting = 0,
	Running = 1,
	Stopping = 2,
	None = 3,
}

public enum SceneName : int
{
	MyProjects = 0,
	Arcade = 1,
	User = 2,
	CreateEditorMulti = 3,
	TitleScreen = 4,
	Browse = 5,
}

public enum SheetSize : int
{
	None = 0,
	Floors_3Floor = 1,
	Sheet20x20 = 2,
	Sheet40x40 = 3,
	Sheet20x40 = 4,
	Sheet20x60 = 5,
	Sheet40x60 = 6,
	Sheet40x20 = 7,
	Sheet60x20 = 8,
	Sheet60x40 = 9,
}

public enum SoundDuckingSetting : int
{
	DoNotDuck = 0,
	OnlyDuckSFX = 1,
	OnlyDuckMusic = 2,
	DuckAll = 3,
}

public enum SoundPocketType : int
{
	Additive = 0,
	Subtractive = 1,
}

/// <summary>
/// This is the type that ISpawnMethod.GetSpawnMethod returns.
/// </summary>
public enum SpawnMethod : int
{
	Fireworks = 0,
	Fountain = 1,
}

/// <summary>
/// Each member's value equals the multiplier in its name, so an int cast gives 1, 2 or 4. No member
/// has the value 3.
/// </summary>
public enum SpriteScale : int
{
	None = 0,
	x1 = 1,
	x2 = 2,
	x4 = 4,
}

/// <summary>
/// Members are distinct powers of two, from 1 up to 2097152 (2 to the 21st), so several states can
/// be combined with | and tested with &amp;. Flags makes ToString list every set member. No member
/// has the value 0, so a value with no bits set prints as 0.
/// </summary>
[Flags]
public enum StateFlags : int
{
	None = 1,
	Running = 2,
	Falling = 4,
	Jumping = 8,
	OnGround = 16,
	InAir = 32,
	Idle = 64,
	Landed = 128,
	Stunned = 256,
	Attacking = 512,
	KnockedBack = 1024,
	Pulling = 2048,
	Pushing = 4096,
	Hurting = 8192,
	FallingNonJump = 16384,
	Climbing = 32768,
	Charging = 65536,
	Lunging = 131072,
	CanJump = 262144,
	CanRun = 524288,
	CanAttack = 1048576,
	Lumpy = 2097152,
}

public enum TerrainBrushType : int
{
	Basic = 0,
	Hidden = 1,
	Tunnel = 2,
	Backing = 3,
	OneSided = 4,
	Vine = 5,
	Lava = 6,
	Spike = 7,
	Ladder = 8,
	LadderVine = 9,
}

/// <summary>
/// Backed by byte, unlike the int enums here, so values must fit in 0 to 255. The default value is
/// DesignMode, while None is 6.
/// </summary>
public enum Theme : byte
{
	DesignMode = 0,
	Grasslands = 1,
	IceKingdom = 2,
	CandyKingdom = 3,
	Nightosphere = 4,
	Universal = 5,
	None = 6,
	Dungeon = 7,
	DoodleKingdom = 8,
	cave_Theme = 9,
	Parallax = 10,
}

public enum ThumbnailMode : int
{
	Glyph = 0,
	Design = 1,
}
