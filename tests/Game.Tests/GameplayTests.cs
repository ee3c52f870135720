/*
 * Story mode and gameplay: the saved game (GameSaveData through BinaryFormatter and its binder,
 * the reset), buying with coins in the create shop (CreateShopButton, MessagePopUp, Unlocks), the
 * real-money featured window (IAP) staying unpaid, a level built from a HANProject sheet through
 * ArcadeGameplayController and LevelBuilder, the hero's health with its invincibility window, an
 * enemy's recovery from a hit (SkeletonReactToDamage), collecting a coin (Collectable,
 * SendMessageCollectable, Inventory), and enemies' attacks: a boomerang axe (SkeletonAxe), a candy
 * bomb (CandyBomb), a cupcake's death bomb (CupcakeAIActor) and a bug bat's dive after a restart
 * (BugBatAIActor); and scattering bushes over the ground (ProceduralBushGeneration).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using HAN;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameTest
{
	/// <summary>
	/// The constructor runs before every test: it nulls the static arcade and campaign managers and
	/// empties Messenger, so managers or listeners left by an earlier test cannot react to this
	/// one's events.
	/// </summary>
	public GameplayTests()
	{
		ArcadeGameStart.manager = null;
		CampaignGameStart.manager = null;
		Messenger.Clear();
	}

	// What a prefab holds: the component the game looks for on it.
	static T Prefab<T>(string path) where T : Component
	{
		// The component is added to the loaded prefab asset itself, so any clone the game later
		// instantiates from this path carries it. An existing component is reused, so repeated
		// calls do not stack duplicates.
		GameObject prefab = (GameObject)Resources.Load(path);
		return prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		// Returns the added component, not the new GameObject; callers take .gameObject when they
		// need the object.
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	// The confirm pop-up prefab: a MessagePopUp with its texts, icons, buttons and overlay.
	static void PopUpPrefab()
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/GUI/PopUpConfirm_Window");
		// If an earlier call already wired the prefab, everything below is skipped, so no second
		// set of children is built.
		if (prefab.GetComponent<MessagePopUp>() != null)
			return;
		MessagePopUp popUp = prefab.AddComponent<MessagePopUp>();
		popUp.headerText = Child<tk2dTextMesh>(prefab, "Header");
		popUp.messageText = Child<tk2dTextMesh>(prefab, "Message");
		popUp.priceText = Child<tk2dTextMesh>(prefab, "Price");
		popUp.yesButtonText = Child<tk2dTextMesh>(prefab, "YesText");
		popUp.iconSprite = Child<tk2dSprite>(prefab, "Icon");
		popUp.iconSprite.gameObject.AddComponent<MeshRenderer>();
		popUp.coinSprite = Child<tk2dSprite>(prefab, "Coin");
		popUp.popUpWindow = Child<Transform>(prefab, "Window").gameObject;
		popUp.yesButton = Child<Transform>(prefab, "Yes").gameObject;
		popUp.noButton = Child<Transform>(prefab, "No").gameObject;
		popUp.coinTotal = Child<Transform>(prefab, "CoinTotal").gameObject;
		popUp.animationAdapter = Child<tk2dAnimationAdapter>(prefab, "Overlay");
		// The overlay's GameObject serves as both the animation adapter's object and the black
		// overlay.
		popUp.blackOverlay = popUp.animationAdapter.gameObject;
	}

	static MessagePopUp OpenPopUp()
	{
		// Assert.Single fails both when no pop-up opened and when more than one is open.
		MessagePopUp[] open = Object.FindObjectsOfType<MessagePopUp>();
		Assert.Single(open);
		return open[0];
	}

	[Fact]
	public void ProgressIsSavedToFileAndReadBackAfterARestart()
	{
		// Load comes first so the additions go into the current data, and Save writes them out.
		GameSaveData.Load();
		GameSaveData.AddToRegularCoinsCollected("1-4-4");
		GameSaveData.AddToCharactersUnlocked(CharacterName.BMO);
		GameSaveData.AddToOpenChests("chest-1");
		GameSaveData.Save();

		// ResetAndLoadStoryModeSaveData reloads from disk, standing in for a restart, so these
		// asserts pass only if Save wrote everything to AT_GW_SAVE. One coin, "1-4-4", gives a
		// count of 1.
		GameSaveData.ResetAndLoadStoryModeSaveData();
		Assert.Equal(1, GameSaveData.GetRegularCoinCount());
		Assert.True(GameSaveData.HasCollectedRegularCoin("1-4-4"));
		Assert.True(GameSaveData.HasUnlockedCharacter(CharacterName.BMO));
		Assert.True(GameSaveData.HasOpenedChest("chest-1"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "AT_GW_SAVE")));
	}

	[Fact]
	public void SaveFilesAdmitTheGamesOwnAndObscuredTypesButRefuseOthers()
	{
		string file = Path.Combine(Application.persistentDataPath, "AT_GW_SAVE");
		// On a fresh run the folder may not exist yet, and File.Create does not create missing
		// directories.
		Directory.CreateDirectory(Application.persistentDataPath);
		BinaryFormatter formatter = new BinaryFormatter();
		// The file is written with a plain BinaryFormatter instead of Save, so the test decides
		// exactly which types are inside.
		using (Stream stream = File.Create(file))
			formatter.Serialize(stream, new Dictionary<string, ObscuredInt> { { "coins", 42 } });
		// A dictionary of strings to ObscuredInt is admitted, and the int conversion gives back
		// 42.
		Dictionary<string, ObscuredInt> read = (Dictionary<string, ObscuredInt>)GameSaveData.DeserializeObjectFromFile(file);
		Assert.Equal(42, (int)read["coins"]);

		// The file is overwritten with an ArrayList, a type that is neither the game's own nor
		// obscured. Load then throws SerializationException instead of returning the list.
		using (Stream stream = File.Create(file))
			formatter.Serialize(stream, new ArrayList { "not", "allowed" });
		Assert.Throws<SerializationException>(() => GameSaveData.Load());
	}

	[Fact]
	public void ResetDataWipesSavedProgressArcadeTotalsAndPortalLinks()
	{
		GameSaveData.Load();
		// Three separate stores get a value: the save file, an ObscuredPrefs total and a portal
		// link.
		GameSaveData.AddToRegularCoinsCollected("c");
		GameSaveData.SetCreateRoomPortals("3", "7", "P");
		ObscuredPrefs.SetInt("Game_Arcade_Completed_Count", 5);
		GameSaveData.Save();

		// A reload follows ResetData, so the asserts read what is on disk. They expect zero coins,
		// an arcade count of 0, an empty project ID for portal 3 and the tutorial flag at 0.
		GameSaveData.ResetData();
		GameSaveData.ResetAndLoadStoryModeSaveData();
		Assert.Equal(0, GameSaveData.GetRegularCoinCount());
		Assert.Equal(0, ObscuredPrefs.GetInt("Game_Arcade_Completed_Count"));
		Assert.Equal(string.Empty, GameSaveData.GetProjectIDForPortal("3"));
		Assert.Equal(0, PlayerPrefs.GetInt("Game_Tutorial_Played"));
	}

	static CreateShopButton ShopButton(HAN.EnemyType enemy)
	{
		GameObject go = new GameObject("ShopButton");
		// The object is built inactive, so CreateShopButton wakes only after every field below is
		// assigned, when SetActive(true) runs.
		go.SetActive(false);
		CreateShopButton button = go.AddComponent<CreateShopButton>();
		button.uiItem = go.AddComponent<tk2dUIItem>();
		button.iconSprite = Child<tk2dSprite>(go, "Icon");
		button.titleText = Child<tk2dTextMesh>(go, "Title");
		button.costText = Child<tk2dTextMesh>(go, "Cost");
		button.lockedGroup = Child<Transform>(go, "Locked").gameObject;
		button.unlockedGroup = Child<Transform>(go, "Unlocked").gameObject;
		go.SetActive(true);
		// UpdateEnemy fills the cost text and picks between the locked and unlocked groups for the
		// given enemy type.
		button.UpdateEnemy(enemy);
		return button;
	}

	[Fact]
	public void BuyingAnEnemyWithEnoughCoinsPaysItsPriceAndUnlocksIt()
	{
		// With 350 coins in the bank and a price of 300, confirming should leave 350 - 300 = 50 in
		// Game_Coin_Bank.
		Unlocks.ResetData();
		Unlocks.AddToCoinBank(350);
		PopUpPrefab();
		CreateShopButton button = ShopButton(HAN.EnemyType.Roly_Poly);
		Assert.Equal("300", button.costText.text);
		Assert.True(button.lockedGroup.activeSelf);

		// The click opens a confirm pop-up made from the prefab wired by PopUpPrefab.
		button.uiItem.SimulateClick();
		MessagePopUp popUp = OpenPopUp();
		Assert.Equal("300", popUp.priceText.text);
		// Confirm pays and unlocks, and the same button switches from its locked group to its
		// unlocked one without being rebuilt.
		popUp.Confirm();

		Assert.True(Unlocks.HasUnlockedEnemy(HAN.EnemyType.Roly_Poly));
		Assert.Equal(50, ObscuredPrefs.GetInt("Game_Coin_Bank"));
		Assert.False(button.lockedGroup.activeSelf);
		Assert.True(button.unlockedGroup.activeSelf);
	}

	[Fact]
	public void CancellingThePurchaseKeepsTheCoinsAndTheLock()
	{
		Unlocks.ResetData();
		Unlocks.AddToCoinBank(350);
		PopUpPrefab();
		CreateShopButton button = ShopButton(HAN.EnemyType.Roly_Poly);
		button.uiItem.SimulateClick();
		// Cancel closes the pop-up without touching the bank, so all 350 coins remain and the
		// locked group stays shown.
		OpenPopUp().Cancel();

		Assert.False(Unlocks.HasUnlockedEnemy(HAN.EnemyType.Roly_Poly));
		Assert.Equal(350, ObscuredPrefs.GetInt("Game_Coin_Bank"));
		Assert.True(button.lockedGroup.activeSelf);
	}

	[Fact]
	public void ARealMoneyThemeIsNotGrantedWhenItsPurchaseIsConfirmed()
	{
		Unlocks.ResetData();
		PopUpPrefab();
		// The window stays inactive until both Doodle Kingdom objects are assigned.
		GameObject window = new GameObject("IAP_Featured_Window");
		window.SetActive(false);
		IAP iap = window.AddComponent<IAP>();
		iap.doodleKingdomButton = Child<Transform>(window, "DoodleKingdomButton").gameObject;
		iap.doodleKingdomCheckmark = Child<Transform>(window, "DoodleKingdomCheckmark").gameObject;
		window.SetActive(true);

		// The Nightosphere purchase shows a pop-up priced at $3.99 in real money, not in coins.
		iap.PurchaseItemNightosphere();
		MessagePopUp popUp = OpenPopUp();
		Assert.Equal("$3.99", popUp.priceText.text);
		popUp.Confirm();
		// Five frames let any follow-up of the confirmation run. The theme is still locked
		// afterwards, so confirming the pop-up by itself grants nothing.
		Engine.Run(5);

		Assert.False(Unlocks.HasUnlockedTheme(Theme.Nightosphere));
	}

	// A one-sheet world: a row of ground, a coin and a skeleton above it, the start at its left.
	static HANProject SmallProject()
	{
		HANProject project = new HANProject(true);
		int id = project.CreateSheetFromGrid(new GlyphGrid(10, 6), SheetMode.Default).sheetID();
		project.PositionGlyphSheet(id, 0, 0);
		project.ModifySheetWithID(id, delegate(ref Sheet sheet)
		{
			// Rows count from the top, so row 5 is the last of the grid's 6 rows. All 10 of its
			// columns become ground, and the coin and the skeleton on row 4 stand just above it.
			for (int c = 0; c < 10; c++)
				sheet.stillFeatures.SetTileAtColumnRow(c, 5, HAN.Tile.Ground_Middle);
			sheet.stillFeatures.coins.Add(new GridLocation(4, 4));
			sheet.stillFeatures.enemies.Add(new HAN.Enemy(7, 4, HAN.EnemyType.Skeleton));
		});
		project.SetStartingLocation(new WorldLocation(id, new GridLocation(1, 4)));
		return project;
	}

	[Fact]
	public void ArcadeGameplayBuildsTheSheetsTerrainCoinAndEnemy()
	{
		// The segment prefabs and the skeleton prefab get their components first, so the clones
		// built from them carry those components.
		foreach (string piece in new[] { "background", "topper", "leftSmallCap", "rightSmallCap" })
			Prefab<tk2dSprite>("Prefabs/Environments/DesignMode/Segments/" + piece);
		Prefab<SkeletonAIActor>("Prefabs/Characters/NPC/Skeleton");
		PlayArcade(SmallProject());

		// tileMaps is keyed by sheet ID, and this project's only sheet is read under ID 1. Its
		// first root holds the static tiles.
		List<GameObject> roots = LevelBuilder.instance.tileMaps[1];
		Transform holder = roots[0].transform.Find("Static Tiles Holder");
		int ground = 0;
		GameObject coin = null;
		foreach (Transform piece in holder)
		{
			// Ground pieces are recognized by their name suffix; the 10 tiles of row 5 give a
			// count of 10.
			if (piece.name.EndsWith("_Terrain_Ground_Middle"))
				ground++;
			// The coin is the piece that carries a GUID.
			if (piece.GetComponent<GUID>() != null)
				coin = piece.gameObject;
		}
		Assert.Equal(10, ground);
		// The GUID joins sheet ID, column and row, so sheet 1, column 4, row 4 gives 1-4-4. This
		// is the same key the save data uses for collected coins.
		Assert.Equal("1-4-4", coin.GetComponent<GUID>().ID);
		// Column and row are each scaled by 2.6666665, with y negated because rows run downward:
		// (10.666666, -10.666666, 0).
		Assert.Equal(new Vector3(4 * 2.6666665f, -4 * 2.6666665f, 0), coin.transform.localPosition);
		Assert.NotNull(holder.GetComponentInChildren<SkeletonAIActor>());
	}

	[Fact]
	public void ACoinOnAMovingLandIsCarriedByItsPlatform()
	{
		foreach (string piece in new[] { "background", "topper", "leftSmallCap", "rightSmallCap" })
			Prefab<tk2dSprite>("Prefabs/Environments/DesignMode/Segments/" + piece);
		HANProject project = new HANProject(true);
		int id = project.CreateSheetFromGrid(new GlyphGrid(10, 6), SheetMode.Default).sheetID();
		project.PositionGlyphSheet(id, 0, 0);
		project.ModifySheetWithID(id, delegate(ref Sheet sheet)
		{
			for (int c = 0; c < 10; c++)
				sheet.stillFeatures.SetTileAtColumnRow(c, 5, HAN.Tile.Ground_Middle);
			// The land mass is 2 by 1, made of two ground tiles with a coin on the second. The
			// coin's GUID uses the land-local location (1, 0), so it reads id-1-0 rather than a
			// sheet location.
			LandMass land = new LandMass(2, 1);
			land.SetTileAtColumnRow(0, 0, HAN.Tile.Ground_Middle);
			land.SetTileAtColumnRow(1, 0, HAN.Tile.Ground_Middle);
			land.coins.Add(new GridLocation(1, 0));
			sheet.movingLandMasses.Add(new MovingLandMass(3, 2, land, Direction.Right, 2));
		});
		project.SetStartingLocation(new WorldLocation(id, new GridLocation(1, 4)));
		PlayArcade(project);

		MovingPlatform platform = null;
		// The platform may sit under any of the sheet's roots, so the first MovingPlatform found
		// is kept.
		foreach (GameObject root in LevelBuilder.instance.tileMaps[id])
			platform = platform ?? root.GetComponentInChildren<MovingPlatform>();
		// Exactly one GUID under the platform means the coin was parented to it and travels with
		// it.
		GUID coin = Assert.Single(platform.GetComponentsInChildren<GUID>());
		Assert.Equal(id + "-1-0", coin.ID);
	}

	static Health Hero(float hitPoints, float invincibility)
	{
		GameObject hero = new GameObject("Finn");
		// The hero is tagged Player and built inactive, so Health and InvincibilityOnDamage wake
		// only after their private fields are set by reflection.
		hero.SetActive(false);
		hero.tag = "Player";
		Health health = hero.AddComponent<Health>();
		// No health variables, and maximum and current hit points equal, so the hero starts at
		// full health.
		SetField(health, "healthVariables", new HealthVariables[0]);
		SetField(health, "maximumHitPoints", hitPoints);
		SetField(health, "currentHitPoints", hitPoints);
		hero.AddComponent<InvincibilityOnDamage>().invincibilityLength = invincibility;
		hero.SetActive(true);
		// One frame lets the new components finish starting before any damage is dealt.
		Engine.Run(1);
		return health;
	}

	[Fact]
	public void AHitCostsHealthThenTheHeroIsInvincibleForAWhileAndALethalHitKills()
	{
		Health health = Hero(3, 1f);
		GameObject killed = null;
		Messenger.AddListener<GameObject>("PlayerKilled", go => killed = go);

		// 3 hit points minus 1 leaves 2, and the hit opens the invincibility window. The second
		// hit lands inside that window and changes nothing.
		health.TakeDamage(new DamageEventArgs { DamageAmount = 1 });
		Assert.Equal(2, health.CurrentHitPoints);
		Assert.True(health.IsInvincible);
		health.TakeDamage(new DamageEventArgs { DamageAmount = 1 });
		Assert.Equal(2, health.CurrentHitPoints);

		// 90 frames are expected to outlast the 1-second window passed to Hero.
		Engine.Run(90);
		Assert.False(health.IsInvincible);
		// 5 damage against 2 hit points stops at 0 rather than going negative. It marks the hero
		// dead and sends PlayerKilled with the hero's own GameObject.
		health.TakeDamage(new DamageEventArgs { DamageAmount = 5 });
		Assert.Equal(0, health.CurrentHitPoints);
		Assert.False(health.IsAlive);
		Assert.Same(health.gameObject, killed);
	}

	// A skeleton as its prefab holds it: body, animation, movement, health and a child that hurts on
	// touch.
	static SkeletonReactToDamage Skeleton()
	{
		// The skeleton's AI is set up with an ObjectLookup in the scene, so one is created before
		// it.
		new GameObject("ObjectLookup").AddComponent<ObjectLookup>();
		GameObject skeleton = new GameObject("Skeleton");
		skeleton.SetActive(false);
		skeleton.AddComponent<Rigidbody2D>();
		skeleton.AddComponent<BoxCollider2D>();
		Child<AEAnimationControllerTk2dNew>(skeleton, "Animation");
		SkeletonAIActor actor = skeleton.AddComponent<SkeletonAIActor>();
		skeleton.AddComponent<MoveProperties>();
		Health health = skeleton.AddComponent<Health>();
		SetField(health, "healthVariables", new HealthVariables[0]);
		SetField(health, "maximumHitPoints", 3f);
		SetField(health, "currentHitPoints", 3f);
		Child<ContactDamage>(skeleton, "ContactDamage");
		SkeletonReactToDamage react = skeleton.AddComponent<SkeletonReactToDamage>();
		skeleton.SetActive(true);
		// ActivateSelf puts the AI into its active state, as a level does at its start, and one
		// frame then lets it settle.
		actor.ActivateSelf();
		Engine.Run(1);
		return react;
	}

	[Fact]
	public void AnEnemyHitWithoutStunRecoversAndHurtsOnTouchAgain()
	{
		SkeletonReactToDamage skeleton = Skeleton();
		ContactDamage touch = skeleton.GetComponentInChildren<ContactDamage>();

		// A melee hit of 1 from direction 1, with no stun: the skeleton becomes hurt, and its
		// ContactDamage child stops hurting on touch.
		skeleton.React(new DamageEventArgs { DamageAmount = 1, AttackDirection = 1, DamageType = DamageEventArgs.DamageTypes.Melee });
		Assert.True(skeleton.IsHurt);
		Assert.False(touch.isActive);

		// After 90 frames it has recovered with 3 - 1 = 2 hit points, is no longer hurt, and hurts
		// on touch again.
		Engine.Run(90);
		Assert.Equal(2, skeleton.GetComponent<Health>().CurrentHitPoints);
		Assert.False(skeleton.IsHurt);
		Assert.True(touch.isActive);
	}

	// A coin as its prefab holds it: the parent carries the GUID, the child the pickup.
	static Collectable Coin(string guid)
	{
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<GUID>().ID = guid;
		GameObject pickup = new GameObject("RegularCoinPickup");
		pickup.SetActive(false);
		pickup.transform.parent = coin.transform;
		pickup.AddComponent<CircleCollider2D>();
		Collectable collectable = pickup.AddComponent<Collectable>();
		collectable.collectable = Collectables.RegularCoin;
		collectable.audioClip = new AudioClip();
		collectable.destroyOnCollect = true;
		// Collectable and SendMessageCollectable both name RegularCoin. The test still expects the
		// inventory and the save data to each rise by exactly one.
		pickup.AddComponent<SendMessageCollectable>().collectable = Collectables.RegularCoin;
		pickup.SetActive(true);
		return collectable;
	}

	[Fact]
	public void TouchingACoinCountsItInTheInventoryAndSavesItOnce()
	{
		GameSaveData.Load();
		// The inventory is created as a ScriptableObject and handed to BadServiceLocator, where
		// the coin's collection code finds it; AwakeInit is then called directly.
		Inventory inventory = ScriptableObject.CreateInstance<Inventory>();
		BadServiceLocator.ProvideInventory(ref inventory);
		inventory.AwakeInit();
		Collectable coin = Coin("1-4-4");
		Collider2D hero = new GameObject("Finn") { tag = "Player" }.AddComponent<BoxCollider2D>();
		// Two frames let the coin's components start before the hero touches it.
		Engine.Run(2);

		// The trigger is called directly with the hero's collider instead of waiting for physics
		// to report the contact.
		coin.OnTriggerEnter2D(hero);
		Assert.Equal(1, inventory.RegularCoinCount);
		Assert.Equal(1, GameSaveData.GetRegularCoinCount());
		Assert.True(GameSaveData.HasCollectedRegularCoin("1-4-4"));
		// The pickup's collider is switched off at once. Because destroyOnCollect is set, the
		// object is gone two frames later, and Unity's overloaded == reports a destroyed object as
		// null.
		Assert.False(coin.GetComponent<CircleCollider2D>().enabled);
		Engine.Run(2);
		Assert.True(coin == null);
	}

	// A boomerang axe as AxeThrow throws it: the prefab's body, collider and script, then
	// InitializeAxe with the thrower's properties (here a thrower that stays asleep).
	[Fact]
	public void ABoomerangAxeTurnsBackOnceAtItsRange()
	{
		// The thrower stays inactive; only its AxeThrowProperties are read.
		GameObject thrower = new GameObject("BigSkeleton");
		thrower.SetActive(false);
		AxeThrowProperties properties = thrower.AddComponent<AxeThrowProperties>();
		properties.projectileSpeed = 20f;
		properties.allowBoomerang = true;
		properties.boomerangRange = 5f;
		properties.boomerangFlipDelay = 1f;
		GameObject axe = new GameObject("BigSkeletonAxe");
		axe.AddComponent<Rigidbody2D>();
		axe.AddComponent<BoxCollider2D>();
		SkeletonAxe script = axe.AddComponent<SkeletonAxe>();
		// Direction 1 sends the axe right at speed 20, with the boomerang turn set at range 5.
		script.InitializeAxe(properties, 1, null);

		// Only changes of direction are recorded. The list stays {1} on the way out and gains -1
		// at the turn; any second flip would add another entry and fail the assert.
		List<int> directions = new List<int> { script.MoveDirection };
		// The loop runs at most 200 frames and stops early once the axe has destroyed itself;
		// script != null uses Unity's destroyed-object check.
		for (int frame = 0; frame < 200 && script != null; frame++)
		{
			Engine.Run(1);
			if (script != null && script.MoveDirection != directions[directions.Count - 1])
				directions.Add(script.MoveDirection);
		}
		Assert.Equal(new List<int> { 1, -1 }, directions);
	}

	// A candy bomb as CandyBombAttack throws it: a clone of the prefab, awake at once, that lights
	// its fuse and blows up; the fuse sound goes with the blast.
	[Fact]
	public void AThrownCandyBombBlowsUpAndTakesItsFuseSoundWithIt()
	{
		// The blast effect prefab gets its animation component before any bomb can spawn it.
		Prefab<AEAnimationTk2d>("Prefabs/FX/Items/CandyBomb_Blast");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Interactables/CandyBomb");
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<CircleCollider2D>();
		// The components go on the prefab itself, so the clone made by Instantiate is awake with
		// them at once.
		CandyBomb bomb = prefab.AddComponent<CandyBomb>();
		bomb.fuseDelay = 0.5f;
		bomb.detonationDelay = 1f;

		Object.Instantiate(prefab);
		// After 100 frames no CandyBomb is left, and no fuse sound object remains behind it.
		Engine.Run(100);

		Assert.Empty(Object.FindObjectsOfType<CandyBomb>());
		Assert.Null(GameObject.Find("sound_candybomb_fuse"));
	}

	// A cupcake as an arcade level holds it: registered with ObjectLookup, activated at the start,
	// deactivated and activated again when the level restarts, then killed.
	[Fact]
	public void ACupcakeKilledAfterALevelRestartDropsOneCherryBomb()
	{
		new GameObject("ObjectLookup").AddComponent<ObjectLookup>();
		// The cherry bomb prefab gets its component, body and collider before the cupcake can drop
		// one.
		CherryBomb bomb = Prefab<CherryBomb>("Prefabs/Hazards/CherryBomb");
		bomb.gameObject.AddComponent<Rigidbody2D>();
		bomb.gameObject.AddComponent<CircleCollider2D>();
		GameObject cupcake = new GameObject("Cupcake");
		cupcake.SetActive(false);
		cupcake.AddComponent<Rigidbody2D>();
		cupcake.AddComponent<BoxCollider2D>();
		Health health = cupcake.AddComponent<Health>();
		SetField(health, "healthVariables", new HealthVariables[0]);
		SetField(health, "maximumHitPoints", 1f);
		SetField(health, "currentHitPoints", 1f);
		cupcake.AddComponent<CupcakeCherryBombProperties>();
		Child<AEAnimationControllerTk2dNew>(cupcake, "Model");
		Child<ContactDamage>(cupcake, "ContactDamage");
		CupcakeAIActor actor = cupcake.AddComponent<CupcakeAIActor>();
		CupcakeReactToDamage react = cupcake.AddComponent<CupcakeReactToDamage>();
		cupcake.SetActive(true);
		Engine.Run(1);

		// Activate, deactivate, activate mirrors a level start followed by a restart. The cupcake
		// has 1 hit point, so one point of damage kills it.
		actor.ActivateSelf();
		actor.DeactivateSelf();
		actor.ActivateSelf();
		react.React(new DamageEventArgs { DamageAmount = 1 });

		// Single rejects both zero bombs and two, so the restart must not double the death drop.
		Assert.Single(Object.FindObjectsOfType<CherryBomb>());
	}

	// A bug bat as an arcade level holds it: its dive attack built by its properties, activated,
	// deactivated and activated again when the level restarts.
	[Fact]
	public void ABugBatActivatedAfterALevelRestartStillHasTheDiveItsIdlePushes()
	{
		new GameObject("ObjectLookup").AddComponent<ObjectLookup>();
		GameObject bat = new GameObject("BugBat");
		bat.SetActive(false);
		bat.AddComponent<Rigidbody2D>();
		bat.AddComponent<BoxCollider2D>();
		bat.AddComponent<BugBatAttackProperties>();
		BugBatAIActor actor = bat.AddComponent<BugBatAIActor>();
		bat.SetActive(true);
		Engine.Run(1);

		// The same start-and-restart sequence as a level uses.
		actor.ActivateSelf();
		actor.DeactivateSelf();
		actor.ActivateSelf();

		// After the second activation, ValidBehaviors still maps BugBatAttack to a BugBatAttack
		// instance.
		Assert.IsType<BugBatAttack>(actor.ValidBehaviors[AIBehavior.BugBatAttack]);
	}

	// The bush generator as it is added to a scene, with its default padding, over one ground tile
	// where no roll places a bush.
	[Fact]
	public void BushGenerationWithItsDefaultPaddingEndsWhenNoRollPlacesABush()
	{
		GameObject ground = new GameObject("Ground") { tag = "Ground" };
		// The ground is three tiles wide and one tile tall, tagged Ground and themed Grasslands to
		// match the generator.
		ground.AddComponent<BoxCollider2D>().size = new Vector2(3 * Game.TILE_SIZE, Game.TILE_SIZE);
		ground.AddComponent<TileInfo>().WorldAssociation = Theme.Grasslands;
		ground.AddComponent<AdjacentTiles>();
		ProceduralBushGeneration generator = new GameObject("Generator").AddComponent<ProceduralBushGeneration>();
		generator.WorldAssociation = Theme.Grasslands;
		// The only bush prefab has probability 0, so no roll can place it.
		generator.Prefabs = new[] { new ProceduralBushPrefab { Prefab = new GameObject("Bush"), Probability = 0 } };

		// Generate runs on a worker task with a 10-second limit, and Wait returns false on
		// timeout, so a loop that never ends fails the test instead of hanging it.
		Assert.True(Task.Run(generator.Generate).Wait(TimeSpan.FromSeconds(10)));
		// The holder named after the theme is still created, and it is left with zero children.
		Assert.Equal(0, GameObject.Find("Procedural Generated Bushes - Grasslands").transform.childCount);
	}
}
