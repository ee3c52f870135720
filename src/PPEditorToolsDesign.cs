/*
 * Runs the design toolbar of the level editor. Sheet taps and focus events build the list of
 * selected sheet ids, and UpdateToolsDisplay turns that list into button states, icon sprites and
 * lock overlays. Choosing a theme, terrain, enemy or hero from a menu either applies it through
 * pageController and editorBuilder or, if it is locked, opens a purchase popup whose callback
 * calls the same handler again. A single FingerGestures handler is shared by two tap paths. With
 * the enemy tool active, a tap toggles an enemy on the sheet's grid. Otherwise, once zoomed in far
 * enough, a tap opens the configuration object at the tapped cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PPEditorToolsDesign : MonoBehaviour {

	public PPEditorController pageController;
	public ConfigObjectManager configManager;

	public UIPanPinchZoom panPinchController;
	public UIDrawer drawer;

	public GameObject buttonThemes;
	public GameObject buttonChoices;
	public GameObject buttonEnemies;
	public GameObject buttonHeroes;
	public GameObject buttonConfigure;

	public GameObject buttonIconThemes;
	public GameObject buttonIconChoices;
	public GameObject buttonIconEnemies;
	public GameObject buttonIconHeroes;

	public UILabel buttonLabelEnemies;

	public GameObject menuThemes;
	public GameObject menuChoices;
	public GameObject menuEnemies;
	public GameObject menuHeroes;

	public UISprite menuChoices1;
	public UISprite menuChoices2;
	public UISprite menuChoices3;
	public UISprite menuChoices4;

	/// <summary>
	/// The tool that tap gestures act on. Enemy routes single taps to enemy placement, and None
	/// leaves taps to sheet selection and object configuration.
	/// </summary>
	public DesignToolId activeDesignTool = DesignToolId.None;
	/// <summary>
	/// The enemy type placed by a tap. It only takes effect while activeDesignTool is Enemy, and
	/// HideMenuEnemies resets it to None.
	/// </summary>
	public HAN.EnemyType activeEnemyTool = HAN.EnemyType.None;
	public PPEditorTilePortal activePortalTarget = null;
	public PPEditorTileBarrier activeBarrierTarget = null;

	public bool isActive = false;
    /// <summary>
    /// Each flag records whether its drop-down menu is open, and the matching Show/Hide method
    /// keeps it in step with the menu's active state. HideMenus clears all of them together, so at
    /// most one menu is open at a time.
    /// </summary>
    private bool isActiveMenuThemes = false;
    private bool isActiveMenuChoices = false;
    private bool isActiveMenuEnemies = false;
    private bool isActiveMenuHeroes = false;
	/// <summary>
	/// True while configuration indicators and the portal and barrier config overlays are shown.
	/// Theme, terrain and display updates save this flag, turn configure off, and turn it back on
	/// afterwards.
	/// </summary>
	public bool isActiveConfigure = false;

	/// <summary>
	/// Ids of the sheets the toolbar currently edits. Theme and terrain changes apply to every id
	/// here, and menu lock checks use the first entry.
	/// </summary>
	public List<int> activeSheetIds;
	/// <summary>
	/// Sheet GameObjects keyed by int, and each one carries a PPEditorSheet. Loops read .Values to
	/// clear watermarks and to reskin the selected sheets.
	/// </summary>
	public Dictionary<int, GameObject> designSheets;

	/// <summary>
	/// The config object spawned for the last configuration tap. A new tap on the same location
	/// reuses it, and a tap elsewhere destroys it first, so at most one exists at a time.
	/// </summary>
	private GameObject prevSelectedForConfig = null;

	/// <summary>
	/// Base enemy count per sheet. It is multiplied by 2 for 800-tile sheets and by 4 for 1600-tile
	/// sheets.
	/// </summary>
	private int enemyLimit = 50;


	public enum DesignToolId {
		None,
		Enemy,
		Portal,
		Barrier
	}


	/// <summary>
	/// Matches the subscription made in Awake, so the static FingerGestures event no longer calls
	/// into a destroyed component.
	/// </summary>
	private void OnDestroy(){
		FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
	}

	// Use this for initialization
	private void Awake(){
		// Replaces any Inspector value with the UIPanPinchZoom on the design canvas scroll view.
		// The gesture handler reads twoFingerGestureInProgress from it.
		panPinchController = pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>();

		// Each button's click toggles its menu. Every toggle handler first checks the sender's
		// UIControlStateManager, so a click on a disabled button does nothing.
		UIEventListener.Get(buttonThemes).onClick += ToggleMenuThemes;
		UIEventListener.Get(buttonChoices).onClick += ToggleMenuChoices;
		UIEventListener.Get(buttonEnemies).onClick += ToggleMenuEnemies;
		UIEventListener.Get(buttonHeroes).onClick += ToggleMenuHeroes;
		UIEventListener.Get(buttonConfigure).onClick += ToggleConfigure;

		// Registers with a static event. EnableFingerGestures and DisableFingerGestures add and
		// remove this same handler, so calls to them must be paired to avoid duplicate tap
		// handling.
		FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;

		activeSheetIds = new List<int>();
		designSheets = new Dictionary<int, GameObject>();

		activeDesignTool = DesignToolId.None;

		prevSelectedForConfig = null;

		// Refreshes the remaining-enemy label whenever the controller reports a new focused sheet.
		PPEditorController.onDesignSheetFocusedChanged += UpdateEnemyStockCount;
	}

	// Use this for initialization
	private void Start () {
		// Takes the config manager from the editor builder, replacing any Inspector value. The
		// configuration tap path reads its config, portal and switch dictionaries.
		configManager = pageController.editorBuilder.configManager;
	}

	// Update is called once per frame
	private void Update () {
	
	}


	/// <summary>
	/// Flips the toolbar between shown and hidden using isActive. Show still refuses when no sheet
	/// is selected.
	/// </summary>
	public void Toggle(){
		if (!isActive){
			Show();
		}
		else{
			Hide();
		}
	}


	/// <summary>
	/// Opens the drawer only when at least one sheet is selected and it is not already open. It
	/// closes the bottom config overlay and swaps the page's toolbar button out while the drawer is
	/// up.
	/// </summary>
	public void Show(){
		if (activeSheetIds.Count == 0){
			return;
		}

		if (!isActive){
			isActive = true;
			pageController.overlayBottomConfig.Hide();
			UpdateToolsDisplay();
			drawer.showDrawer();
			pageController.HideToolbarButton();
		}
	}


	/// <summary>
	/// Closes every menu and the drawer. The sheet selection is kept only while the canvas is
	/// zoomed past its threshold, and otherwise it is cleared, so the next Show needs a fresh
	/// selection.
	/// </summary>
	public void Hide(){
		if (isActive){
			HideMenus();
			drawer.hideDrawer();
			isActive = false;
			if(!pageController.designCanvasScrollView.GetComponent<PPEditorDesignCanvas>().ZoomThresholdCrossed){
				activeSheetIds.Clear();
			}
			pageController.ShowToolbarButton();
		}
	}


	/// <summary>
	/// Closes all four menus and clears their button highlights. Enemies go through HideMenuEnemies
	/// so that an active enemy tool is also dropped and double-tap zoom is enabled again.
	/// </summary>
	private void HideMenus(){
		menuThemes.SetActive(false);
		menuChoices.SetActive(false);
		menuHeroes.SetActive(false);

		buttonThemes.GetComponent<UIControlStateManager>().setSelected(false);
		buttonChoices.GetComponent<UIControlStateManager>().setSelected(false);
		buttonEnemies.GetComponent<UIControlStateManager>().setSelected(false);
		buttonHeroes.GetComponent<UIControlStateManager>().setSelected(false);

		isActiveMenuThemes = false;
		isActiveMenuChoices = false;
		isActiveMenuHeroes = false;

		HideMenuEnemies();
	}


#region MenuThemes

	/// <summary>
	/// Opens the themes menu, or closes it if it is already open, and plays the click sound either
	/// way. Opening goes through ShowMenuThemes, which closes every other menu first.
	/// </summary>
	private void ToggleMenuThemes(GameObject sender = null){
		if (sender.GetComponent<UIControlStateManager>().isDisabled()) {
			return;
		}

		buttonChoices.GetComponent<UIControlStateManager>().setSelected(false);

		if (!isActiveMenuThemes){
			ShowMenuThemes();
		}
		else {
			HideMenuThemes();
		}

		PPSoundManager.instance.PlaySound("button1");
	}


	private void ShowMenuThemes(){
		HideMenus();
		menuThemes.SetActive(true);
		isActiveMenuThemes = true;
		buttonThemes.GetComponent<UIControlStateManager>().setSelected(true);
		UpdateMenuThemes();
	}


	private void HideMenuThemes(){
		menuThemes.SetActive(false);
		isActiveMenuThemes = false;
		buttonThemes.GetComponent<UIControlStateManager>().setSelected(false);
	}
	
	
	/// <summary>
	/// Each drawer item's value is parsed as an unsigned number and cast to Theme. Its "lock" child
	/// is shown only when Unlocks reports that theme as still locked.
	/// </summary>
	private void UpdateMenuThemes(){
		var themeItems = menuThemes.GetComponentsInChildren<UIDrawerItem>();
		
		foreach (UIDrawerItem item in themeItems) {
			
			var itemLock = item.transform.FindChild("lock").gameObject;
			
			if (itemLock != null) {
				var targetTheme = (Theme)(byte)(uint.Parse(item.value));
				if (Unlocks.HasUnlockedTheme(targetTheme)) {
					itemLock.SetActive(false);
				}
				else {
					itemLock.SetActive(true);
				}
			}
		}
	}

#endregion


#region MenuChoices
	
	/// <summary>
	/// Works the same way as ToggleMenuThemes, but for the terrain colour menu. UpdateToolsDisplay
	/// disables this button when the selection has more than one theme or has theme 0.
	/// </summary>
	private void ToggleMenuChoices(GameObject sender = null){
		if (sender.GetComponent<UIControlStateManager>().isDisabled()) {
			return;
		}

		buttonThemes.GetComponent<UIControlStateManager>().setSelected(false);

		if (!isActiveMenuChoices){
			ShowMenuChoices();
		}
		else {
			HideMenuChoices();
		}

		PPSoundManager.instance.PlaySound("button1");
	}
	
	
	private void ShowMenuChoices(){
		HideMenus();
		menuChoices.SetActive(true);
		isActiveMenuChoices = true;
		buttonChoices.GetComponent<UIControlStateManager>().setSelected(true);
		UpdateMenuChoices();
	}
	
	
	private void HideMenuChoices(){
		menuChoices.SetActive(false);
		isActiveMenuChoices = false;
		buttonChoices.GetComponent<UIControlStateManager>().setSelected(false);
	}
	
	
	/// <summary>
	/// Lock state depends on the theme of the first selected sheet, because terrain variants are
	/// unlocked per theme. Each item's value is cast to Variant. The enemy stock label is refreshed
	/// at the end as well.
	/// </summary>
	private void UpdateMenuChoices(){
		var choiceItems = menuChoices.GetComponentsInChildren<UIDrawerItem>();
		
		foreach (UIDrawerItem item in choiceItems) {
			var itemLock = item.transform.FindChild("lock").gameObject;
			
			if (itemLock != null) {
                HAN.Sheet firstSheet = pageController.project.SheetWithID(activeSheetIds[0]);
				Theme targetTheme = (Theme)(byte)firstSheet.themeChoices.landTheme.theme;
				Variant targetVariant = (Variant)(byte)(uint.Parse(item.value));
				if (Unlocks.HasUnlockedThemeVariant(targetTheme, targetVariant)) {
					itemLock.SetActive(false);
				}
				else {
					itemLock.SetActive(true);
				}
			}
		}

		UpdateEnemyStockCount();
	}

#endregion
	

#region MenuEnemies
	
	/// <summary>
	/// The menu opens only when it is closed and no enemy tool is active. Otherwise this click
	/// closes the menu, and HideMenuEnemies also clears the enemy tool, so a second click on the
	/// button leaves placement mode.
	/// </summary>
	private void ToggleMenuEnemies(GameObject sender = null){
		if (sender.GetComponent<UIControlStateManager>().isDisabled()) {
			return;
		}

		buttonEnemies.GetComponent<UIControlStateManager>().setSelected(false);

		if (!isActiveMenuEnemies && activeDesignTool != DesignToolId.Enemy){
			ShowMenuEnemies();
		}
		else {
			HideMenuEnemies();
		}
		PPSoundManager.instance.PlaySound("button1");
	}

	
	/// <summary>
	/// In guided mode the guided controller is told the enemy menu opened, before the lock icons
	/// are refreshed.
	/// </summary>
	private void ShowMenuEnemies(){
		HideMenus();
		menuEnemies.SetActive(true);
		isActiveMenuEnemies = true;
		buttonEnemies.GetComponent<UIControlStateManager>().setSelected(true);

		if (pageController.isGuidedMode) {
			pageController.guidedModeController.EventEnemyMenuOpened();
		}

		UpdateMenuEnemies();
	}
	
	
	/// <summary>
	/// Leaving the enemy menu also leaves placement mode. Double-tap zoom, turned off in
	/// EnemyItemSelected so taps can place enemies, is turned back on here.
	/// </summary>
	private void HideMenuEnemies(){
		menuEnemies.SetActive(false);
		isActiveMenuEnemies = false;
		buttonEnemies.GetComponent<UIControlStateManager>().setSelected(false);

		if (activeDesignTool == DesignToolId.Enemy){
			activeDesignTool = DesignToolId.None;
			pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled = true;
		}

		activeEnemyTool = HAN.EnemyType.None;
	}
	
	
	/// <summary>
	/// Each item's value is cast to HAN.EnemyType, and its lock is shown while Unlocks reports that
	/// enemy type as locked.
	/// </summary>
	private void UpdateMenuEnemies(){
		var enemyItems = menuEnemies.GetComponentsInChildren<UIDrawerItem>();

		foreach (UIDrawerItem item in enemyItems) {

			var itemLock = item.transform.FindChild("lock").gameObject;
			
			if (itemLock != null) {
				HAN.EnemyType targetEnemy = (HAN.EnemyType)(int)(uint.Parse(item.value));
				if (Unlocks.HasUnlockedEnemy(targetEnemy)) {
					itemLock.SetActive(false);
				}
				else {
					itemLock.SetActive(true);
				}
			}
		}
	}
	
#endregion
	
	
#region MenuHeroes
	
	/// <summary>
	/// Toggles the hero menu. Lock icons are refreshed after every toggle, whether the menu opened
	/// or closed.
	/// </summary>
	private void ToggleMenuHeroes(GameObject sender = null){
		if (sender.GetComponent<UIControlStateManager>().isDisabled()) {
			return;
		}

		buttonThemes.GetComponent<UIControlStateManager>().setSelected(false);

		if (!isActiveMenuHeroes){
			ShowMenuHeroes();
		}
		else {
			HideMenuHeroes();
		}

		UpdateMenuHeroes();
		PPSoundManager.instance.PlaySound("button1");
	}
	
	
	private void ShowMenuHeroes(){
		HideMenus();
		menuHeroes.SetActive(true);
		isActiveMenuHeroes = true;
		buttonHeroes.GetComponent<UIControlStateManager>().setSelected(true);
	}
	
	
	private void HideMenuHeroes(){
		menuHeroes.SetActive(false);
		isActiveMenuHeroes = false;
		buttonHeroes.GetComponent<UIControlStateManager>().setSelected(false);
	}
	
	
	/// <summary>
	/// Hero item values are HAN.HeroType numbers. They are converted with
	/// LevelBuilder.HeroCharacterHANToMireNix because Unlocks tracks characters by
	/// CharacterName.
	/// </summary>
	private void UpdateMenuHeroes(){
		var heroItems = menuHeroes.GetComponentsInChildren<UIDrawerItem>();
		
		foreach (UIDrawerItem item in heroItems) {
			
			var itemLock = item.transform.FindChild("lock").gameObject;
			
			if (itemLock != null) {
				HAN.HeroType targetHeroHAN = (HAN.HeroType)(int)(uint.Parse(item.value));
				CharacterName targetHeroGrumpyFace = LevelBuilder.HeroCharacterHANToMireNix(targetHeroHAN);
				if (Unlocks.HasUnlockedCharacter(targetHeroGrumpyFace)) {
					itemLock.SetActive(false);
				}
				else {
					itemLock.SetActive(true);
				}
			}
		}
	}
	
#endregion
	

#region Configure
	
	/// <summary>
	/// Switches configuration mode on or off. The selected state of the button is cleared here and
	/// then set again by ActivateConfigure when mode turns on.
	/// </summary>
	private void ToggleConfigure(GameObject sender = null){

		if (sender.GetComponent<UIControlStateManager>().isDisabled()) {
			return;
		}

		buttonConfigure.GetComponent<UIControlStateManager>().setSelected(false);

		if (!isActiveConfigure){
			ActivateConfigure();
		}
		else {
			DeactivateConfigure();
		}

		PPSoundManager.instance.PlaySound("button1");
	}


	/// <summary>
	/// Does nothing if configure is already on. Both config overlays are hidden and then shown
	/// again, so they start from a fresh state before the per-tile indicators appear.
	/// </summary>
	public void ActivateConfigure(){
		if (isActiveConfigure){
			return;
		}

		isActiveConfigure = true;
		buttonConfigure.GetComponent<UIControlStateManager>().setSelected(true);

		pageController.overlayBottomConfig.HidePortalConfig();
		pageController.overlayBottomConfig.HideBarrierConfig();

		pageController.overlayBottomConfig.ShowPortalConfig();
		pageController.overlayBottomConfig.ShowBarrierConfig();

		pageController.editorBuilder.ShowConfigIndicators();

	}


	/// <summary>
	/// Does nothing if configure is already off. It hides both config overlays and the indicators.
	/// Callers that rebuild sheets turn configure off first and then back on.
	/// </summary>
	public void DeactivateConfigure(){
		if (!isActiveConfigure){
			return;
		}
		
		isActiveConfigure = false;
		buttonConfigure.GetComponent<UIControlStateManager>().setSelected(false);

		pageController.overlayBottomConfig.HidePortalConfig();
		pageController.overlayBottomConfig.HideBarrierConfig();
		pageController.editorBuilder.HideConfigIndicators();
	}

#endregion


#region touch management

	/// <summary>
	/// Replaces the whole selection with the focused sheet. It removes every selected id that
	/// belongs to a known design sheet, hides its watermark, and then adds the sender's id. If the
	/// drawer is already open, Show does nothing, so the display is refreshed explicitly.
	/// </summary>
	private void DesignSheetFocused(GameObject sender){
		var sheetComponent = sender.GetComponent<PPEditorSheet>();

		// Deselect old focused sheets.
		foreach (GameObject sheet in designSheets.Values){
			var sheetScript = sheet.GetComponent<PPEditorSheet>();
			if (activeSheetIds.Contains(sheetScript.sheetID)){
				activeSheetIds.Remove(sheetScript.sheetID);
				sheetScript.HideWatermark();
			}
		}
		
		activeSheetIds.Add(sheetComponent.sheetID);
		Show();
		UpdateToolsDisplay();
	}


	/// <summary>
	/// Handles sheet presses only when no design tool is active. If the canvas is zoomed past its
	/// threshold or the config overlay is open, a press just closes the overlay. Otherwise it
	/// toggles the sheet in or out of the selection, with its watermark, and shows or hides the
	/// drawer depending on whether anything is still selected.
	/// </summary>
	private void DesignSheetPressed(GameObject sender){
		var sheetComponent = sender.GetComponent<PPEditorSheet>();
		int sheetID = sheetComponent.SheetID();
		
		if (activeDesignTool == DesignToolId.None){
			// This isn't about config.
			if (pageController.designCanvasScrollView.GetComponent<PPEditorDesignCanvas>().ZoomThresholdCrossed || pageController.overlayBottomConfig.isActive){
				pageController.overlayBottomConfig.UnhighlightTiles();
				pageController.overlayBottomConfig.Hide();
			}
			else{
				if (activeSheetIds.Contains(sheetID)){
					activeSheetIds.Remove(sheetID);
					sheetComponent.HideWatermark();
				}
				else{
					activeSheetIds.Add(sheetID);
					sheetComponent.ShowWatermark();
				}
				
				if (activeSheetIds.Count > 0){
					Show();
				}
				else {
					Hide();
				}

				// With nothing selected, the theme and terrain menus are closed so they cannot act
				// on an empty sheet list.
				if (activeSheetIds.Count == 0){
					HideMenuThemes();
					HideMenuChoices();
				}

				UpdateToolsDisplay();
			}
		}
	}


	/// <summary>
	/// Rebuilds toolbar state from the selection. Icons are made visible first and faded to alpha 0
	/// again only when nothing is selected.
	/// </summary>
	public void UpdateToolsDisplay(){

		buttonIconThemes.GetComponent<UISprite>().alpha = 1.0f;
		buttonIconChoices.GetComponent<UISprite>().alpha = 1.0f;

		if (activeSheetIds.Count > 0){

			// Collects the distinct theme and terrain values across the selected sheets. For
			// example, two sheets with theme 2 and terrains 1 and 3 give themes [2] and terrains
			// [1, 3].
			List<uint> themes = new List<uint>();
			List<uint> terrains = new List<uint>();

			foreach(int id in activeSheetIds){
				if (!themes.Contains(pageController.project.SheetWithID(id).themeChoices.landTheme.theme)){
					themes.Add(pageController.project.SheetWithID(id).themeChoices.landTheme.theme);
				}
				if (!terrains.Contains(pageController.project.SheetWithID(id).themeChoices.landTheme.choice)){
					terrains.Add(pageController.project.SheetWithID(id).themeChoices.landTheme.choice);
				}
			}

			// Default sprites are used when the selection is mixed. In the example above, the
			// theme icon becomes "icon_theme_2" but the terrain icon stays "icon_theme_choice_0",
			// because terrains.Count is 2.
			string themeSprite = "icon_theme_0";
			string terrainSprite = "icon_theme_choice_0";

			if (themes.Count == 1) {
				themeSprite = "icon_theme_" + themes[0];
				if (terrains.Count == 1){
					terrainSprite = "icon_theme_" + themes[0] + "_choice_terrain_" + terrains[0];
				}
				
				// Terrain choices exist only for a single theme above 0. The four menu sprites are
				// renamed to that theme's terrains 1 to 4. Theme 0, or several themes, disables
				// the choices button and closes its menu.
				if (themes[0] > 0){

					menuChoices1.spriteName = "icon_theme_" + themes[0] + "_choice_terrain_1";
					menuChoices2.spriteName = "icon_theme_" + themes[0] + "_choice_terrain_2";
					menuChoices3.spriteName = "icon_theme_" + themes[0] + "_choice_terrain_3";
					menuChoices4.spriteName = "icon_theme_" + themes[0] + "_choice_terrain_4";
				
					buttonChoices.GetComponent<UIControlStateManager>().setDisabled(false);
				}
				else {
					buttonChoices.GetComponent<UIControlStateManager>().setDisabled(true);
					menuChoices.SetActive(false);
				}
				
			}
			else if (themes.Count > 1){
				buttonChoices.GetComponent<UIControlStateManager>().setDisabled(true);
				menuChoices.SetActive(false);
			}

			buttonThemes.GetComponent<UIControlStateManager>().setDisabled(false);
			buttonIconThemes.GetComponent<UISprite>().spriteName = themeSprite;
			buttonIconChoices.GetComponent<UISprite>().spriteName = terrainSprite;
		}
		else {
			buttonThemes.GetComponent<UIControlStateManager>().setDisabled(true);
			menuThemes.SetActive(false);
			buttonIconThemes.GetComponent<UISprite>().alpha = 0.0f;

			buttonChoices.GetComponent<UIControlStateManager>().setDisabled(true);
			menuChoices.SetActive(false);
			buttonIconChoices.GetComponent<UISprite>().alpha = 0.0f;
		}

		// Picks the hero button sprite from the project's starting character. Any hero type not
		// listed leaves the previous sprite in place.
		if (pageController.project.GetStartingCharacter() == HAN.HeroType.Finn){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "finn";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.Jake){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "jake";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.Marceline){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "marceline";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.Icecreamking){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "ice_king";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.Flameprincess){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "flame_princess";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.BMO){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "bmo";
		}
		else if (pageController.project.GetStartingCharacter() == HAN.HeroType.Fionna){
			buttonIconHeroes.GetComponent<UISprite>().spriteName = "fionna";
		}

		// Closes the hero menu and refreshes the lock icons of all four menus so they match the
		// current selection and unlocks.
		HideMenuHeroes();
		UpdateMenuThemes();
		UpdateMenuChoices();
		UpdateMenuEnemies();
		UpdateMenuHeroes();
	}


	/// <summary>
	/// message is the item value as a decimal string. A non-numeric string makes uint.Parse throw.
	/// If the theme is unlocked, it is written to every selected sheet's data and to each matching
	/// sheet object's sprite, with configure turned off and then restored around the change.
	/// </summary>
	private void ThemeItemSelected(string message){
		Theme targetTheme = (Theme)(byte)(uint.Parse(message));
		if (Unlocks.HasUnlockedTheme(targetTheme)) {
			var wasActiveConfigure = isActiveConfigure;
			DeactivateConfigure();

			pageController.editorBuilder.updateSheets_WithTheme(activeSheetIds, uint.Parse(message));

			foreach (GameObject sheet in designSheets.Values){
				PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();

				if (activeSheetIds.Contains(sheetComponent.SheetID())){
					sheetComponent.theme = targetTheme;
					sheetComponent.SetThemeSprite();
				}
			}

			UpdateToolsDisplay();

			if (wasActiveConfigure){
				ActivateConfigure();
			}

			if (pageController.isGuidedMode) {
				pageController.guidedModeController.EventThemeChanged();
			}

		} else { // check if theme is being unlocked
			pageController.SetNGUIInputActive(false);
			GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
			prefab.GetComponent<MessagePopUp>().PopUpPurchaseTheme(targetTheme, delegate(bool confirmed) {
				pageController.SetNGUIInputActive(true);
				if (confirmed) {
					var cost = Unlocks.GetCostForTheme(targetTheme);
					if (Unlocks.CanAfford(cost)) {
						Unlocks.RemoveCoinsFromBank(cost);
						Unlocks.UnlockTheme(targetTheme);
						ThemeItemSelected(message);
					} else {
						GameObject prefab2 = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
						prefab2.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
					}
				}
			});
		}
		// Plays on both branches, so a completed purchase plays this sound a second time through
		// the recursive call.
		PPSoundManager.instance.PlaySound("button2");
	}


	/// <summary>
	/// The variant is checked against the first selected sheet's theme. updateSheets_WithChoice
	/// then applies the chosen terrain to every selected id. Configure is turned off for the update
	/// and restored afterwards, as in ThemeItemSelected.
	/// </summary>
	private void ChoiceItemSelected(string message){
		HAN.Sheet firstSheet = pageController.project.SheetWithID(activeSheetIds[0]);
		Theme targetTheme = (Theme)(byte)firstSheet.themeChoices.landTheme.theme;
		Variant targetVariant = (Variant)(byte)(uint.Parse(message));
		if (Unlocks.HasUnlockedThemeVariant(targetTheme, targetVariant)) {
			var wasActiveConfigure = isActiveConfigure;
			DeactivateConfigure();

			pageController.editorBuilder.updateSheets_WithChoice(activeSheetIds, uint.Parse(message));
			UpdateToolsDisplay();

			if (pageController.isGuidedMode) {
				pageController.guidedModeController.EventThemeColorChanged();
			}

			if (wasActiveConfigure){
				ActivateConfigure();
			}
		} else { // check if theme variant is being unlocked
			// This purchase flow works the same way as the theme flow, using the cost for the
			// theme and variant pair. After unlocking, the handler calls itself so the terrain is
			// applied in the same tap.
			pageController.SetNGUIInputActive(false);
			GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
			prefab.GetComponent<MessagePopUp>().PopUpPurchaseCreateItemTerrain(targetTheme, targetVariant, delegate(bool confirmed) {
				pageController.SetNGUIInputActive(true);
				if (confirmed) {
					var cost = Unlocks.GetCostForThemeVariant(targetTheme, targetVariant);
					if (Unlocks.CanAfford(cost)) {
						Unlocks.RemoveCoinsFromBank(cost);
						Unlocks.UnlockThemeVariant(targetTheme, targetVariant);
						ChoiceItemSelected(message);
					} else {
						GameObject prefab2 = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
						prefab2.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
					}
				}
			});
		}
		PPSoundManager.instance.PlaySound("button2");
	}


	/// <summary>
	/// Arms the enemy tool with the chosen type and copies the item's sprite name and size onto the
	/// enemies button icon. It closes only the menu object, so the tool stays active. Double-tap
	/// zoom is turned off so that taps on the canvas reach placement.
	/// </summary>
	private void EnemyItemSelected(string message){
		HAN.EnemyType targetEnemy = (HAN.EnemyType)(int)(uint.Parse(message));
		if (Unlocks.HasUnlockedEnemy(targetEnemy)) {
			activeDesignTool = DesignToolId.Enemy;
			activeEnemyTool = targetEnemy;
			
			var enemyItems = menuEnemies.GetComponentsInChildren<UIDrawerItem>();
			
			foreach (UIDrawerItem item in enemyItems) {
				
				if (item.value == message){
					buttonIconEnemies.GetComponent<UISprite>().spriteName = item.GetComponent<UISprite>().spriteName;
					buttonIconEnemies.GetComponent<UISprite>().width = item.GetComponent<UISprite>().width;
					buttonIconEnemies.GetComponent<UISprite>().height = item.GetComponent<UISprite>().height;
				}
			}
			menuEnemies.SetActive(false);
			isActiveMenuEnemies = false;
			
			pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled = false;

			if (pageController.isGuidedMode) {
				pageController.guidedModeController.EventEnemyToolSelected();
			}
		
		} else { // check if enemy is being unlocked
			pageController.SetNGUIInputActive(false);
			GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
			prefab.GetComponent<MessagePopUp>().PopUpPurchaseEnemy(targetEnemy, delegate(bool confirmed) {
				pageController.SetNGUIInputActive(true);
				if (confirmed) {
					var cost = Unlocks.GetCostForEnemy(targetEnemy);
					if (Unlocks.CanAfford(cost)) {
						Unlocks.RemoveCoinsFromBank(cost);
						Unlocks.UnlockEnemy(targetEnemy);
						EnemyItemSelected(message);
					} else {
						GameObject prefab2 = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
						prefab2.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
					}
				}
			});
		}
		PPSoundManager.instance.PlaySound("button2");
	}


	/// <summary>
	/// Writes the hero value as the project's starting character, then redraws only the starting
	/// sheet through UpdateDisplay.
	/// </summary>
	private void HeroItemSelected(string message){
		HAN.HeroType targetHeroHAN = (HAN.HeroType)(int)(uint.Parse(message));
		CharacterName targetHeroGrumpyFace = LevelBuilder.HeroCharacterHANToMireNix(targetHeroHAN);
		if (Unlocks.HasUnlockedCharacter(targetHeroGrumpyFace)) {
			pageController.project.SetStartingCharacter(0, uint.Parse(message));
			UpdateToolsDisplay();
			UpdateDisplay(pageController.project.StartingSheet().sheetID);
			
			if (pageController.isGuidedMode) {
				pageController.guidedModeController.EventHeroChanged();
			}
		} else { // check if character is being unlocked
			pageController.SetNGUIInputActive(false);
			GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
			prefab.GetComponent<MessagePopUp>().PopPurchaseCharacter(targetHeroGrumpyFace, delegate(bool confirmed) {
				pageController.SetNGUIInputActive(true);
				if (confirmed) {
					var cost = Unlocks.GetUnlockCostForCharacter(targetHeroGrumpyFace);
					if (Unlocks.CanAfford(cost)) {
						Unlocks.RemoveCoinsFromBank(cost);
						Unlocks.AddToCharactersUnlocked(targetHeroGrumpyFace);
						HeroItemSelected(message);
					} else {
						GameObject prefab2 = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window"));
						prefab2.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
					}
				}
			});
		}
		PPSoundManager.instance.PlaySound("button2");
	}


	/// <summary>
	/// Shows how many more enemies the focused sheet can take, and shows an empty label when no
	/// sheet is focused. The limit grows with sheet size: a 1600-tile sheet with 30 enemies gives
	/// 50 × 4 − 30 = 170. The value is floored at 0, so a sheet already over its limit shows 0
	/// rather than a negative number.
	/// </summary>
	private void UpdateEnemyStockCount(){
		if (buttonLabelEnemies != null){
			buttonLabelEnemies.text = string.Empty;

			if (pageController.designSheetFocused != null){
				PPEditorSheet sheetComp = pageController.designSheetFocused.GetComponent<PPEditorSheet>();
				if (sheetComp != null){
					HAN.Sheet sheet = pageController.project.SheetWithID(sheetComp.sheetID);

					int limit = 1;

					int size = sheet.size().columns * sheet.size().rows;
				
					switch(size){
					case 800:
						limit = 2;
						break;
					case 40*40:
						limit = 4;
						break;
					}

					int stock = (enemyLimit * limit) - sheet.stillFeatures.enemies.Count;
					if (stock < 0){
						stock = 0;
					}

					buttonLabelEnemies.text = stock.ToString();
				}
			}
		}
	}


	/// <summary>
	/// Removes the tap handler, for example while another view owns the gestures. It must be
	/// followed by exactly one EnableFingerGestures call.
	/// </summary>
	public void DisableFingerGestures(){
		FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
	}


	public void EnableFingerGestures(){
		FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
	}


	/// <summary>
	/// Acts only in design mode. It ignores gestures during a two-finger pan or pinch and when no
	/// sheet has been touched, because both paths below convert the touch through sheetLastTouched.
	/// </summary>
	private void FingerGestures_OnGestureEvent(Gesture gesture){

		if (pageController.editorMode == EditorMode.Design){
			// skip this when finger gesture is part of a pan/pinch
			// or no sheet was touched
			if (panPinchController.twoFingerGestureInProgress || pageController.sheetLastTouched == null){
				return;
			}

			if (gesture != null && gesture is TapGesture ){

				// Enemy placement accepts taps in any recognition state, but gives up on multi-tap
				// gestures. The tap position is turned into glyph coordinates on the touched
				// sheet.
				if (activeDesignTool == DesignToolId.Enemy && activeEnemyTool != HAN.EnemyType.None){
					var tap = (TapGesture)gesture;
					Vector2 touchPos = gesture.Position;
					Vector3 targetGlyph = pageController.overlayBottomEdit.screenPointToGlyphPoint(touchPos, pageController.sheetLastTouched);

					int tapCount = tap.Taps;
					if (tapCount > 1){
						return;
					}

					PPEditorSheet sheetPicked = pageController.sheetLastTouched.GetComponent<PPEditorSheet>();
					// Edits the sheet data in place through a ref delegate. Stock is worked out
					// before any removal. A tap on a cell that already holds an enemy removes it
					// even when stock is 0. Placement is allowed only while stock is above 0.
					pageController.project.ModifySheetWithID(sheetPicked.sheetID, delegate(ref HAN.Sheet theSheet) {
						
						int scallingFactor = 1;
						int size = theSheet.size().columns * theSheet.size().rows;

						switch(size){
						case 800:
							scallingFactor = 2;
							break;
						case 40*40:
							scallingFactor = 4;
							break;
						}

						int enemyStock = (enemyLimit * scallingFactor) - theSheet.stillFeatures.enemies.Count;
						int enemyRemovedIndex = -1;
					
						// The loop runs over every enemy, so if more than one shares the tapped
						// cell, the last one found is the one removed.
						for (int i=0; i<theSheet.stillFeatures.enemies.Count; i++){
							if (theSheet.stillFeatures.enemies[i].location.column == (int)targetGlyph.x &&
							    theSheet.stillFeatures.enemies[i].location.row == (int)targetGlyph.y){
								enemyRemovedIndex = i;
							}
						}

						if (enemyRemovedIndex > -1){ // Did we remove an enemy? We might not have.
							theSheet.stillFeatures.enemies.RemoveAt(enemyRemovedIndex);
						}
						else if (enemyStock > 0){ // Place a new enemy?
							HAN.Tile tile = theSheet.TileAtColumnRow((int)targetGlyph.x, (int)targetGlyph.y);
						
							// Enemy is still OK, but only tiles that can contain an enemy can have an enemy
							// So if its a preconfigured grass tile, UNCONFIGURED_TILE constant or unconfigured sand tile
							// then its valid ground, otherwise not.
							if ( ((tile < (HAN.Tile)80 || tile > (HAN.Tile)124) && (tile < (HAN.Tile)45 || tile > (HAN.Tile)51)) && tile != HAN.Tile.TILE_UNSET ){
								// Returning from the delegate leaves the sheet unchanged. The
								// redraw, the guided-mode event and the stock label below still
								// run after any early return.
								return;
							}
						
							// OK, we still have options that we can afford, check there are no treasure chests
							// where we're about to place a baddie
							for(int i=0; i<theSheet.stillFeatures.treasureChests.Count; i++){ // check against treasure
								if((int)targetGlyph.x == theSheet.stillFeatures.treasureChests[i].location.column){
									if((int)targetGlyph.y == theSheet.stillFeatures.treasureChests[i].location.row){
										return;
									}
								}
							}
						
							// OK, we can afford it and aren't about to cover treasure:
							HAN.Enemy enemy = new HAN.Enemy((int)targetGlyph.x, (int)targetGlyph.y, activeEnemyTool);
							theSheet.stillFeatures.enemies.Add (enemy);
						}
						
					}, true);

					// Only the touched sheet is rebuilt. Configure is turned off and back on
					// around the rebuild so indicators match the new enemies.
					UpdateDisplay(sheetPicked.sheetID);

					if (pageController.isGuidedMode) {
						pageController.guidedModeController.EventEnemyToolUsed();
					}

					UpdateEnemyStockCount();

				}
				else if (((TapGesture)gesture).State == GestureRecognitionState.Ended){

					#region CONFIGURATION
					bool isZoomedInEnough = pageController.designCanvasScrollView.transform.localScale.x >= PPEditorPanelMap.layoutZoomThreshold;

					if (!isZoomedInEnough){
						return;
					}

					PPEditorSheet sheet = pageController.sheetLastTouched.GetComponent<PPEditorSheet>();
					
					Vector2 touchPos = gesture.Position;
					Vector3 targetGlyph = pageController.overlayBottomEdit.GetComponent<PPEditorToolsEdit>().screenPointToGlyphPoint(touchPos, sheet.gameObject);
					// Glyph coordinates are floored rather than truncated toward zero. This gives
					// the grid cell used as the key for config objects.
					var location = new HAN.GridLocation(Mathf.FloorToInt(targetGlyph.x), Mathf.FloorToInt(targetGlyph.y));

					Transform configContainerTransform = null;
					// New config objects are parented under the first tile map's "Config Object
					// Container". Without a tile map or that child, the tap is ignored.
					if (pageController.editorBuilder.tileMaps.ContainsKey(sheet.sheetID) && 
					    pageController.editorBuilder.tileMaps[sheet.sheetID].Count > 0 && 
					    pageController.editorBuilder.tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container") != null){
						configContainerTransform = pageController.editorBuilder.tileMaps[sheet.sheetID][0].transform.FindChild ("Config Object Container");
					}
					else {
						return;
					}

					Dictionary<int, ConfigObjectManager.ConfigInfo> configObjectsForThisSheet;
					if (configManager.configInfoForAllSheets.TryGetValue(sheet.sheetID, out configObjectsForThisSheet)){
						// Cantor pairing of column and row gives a unique key for each
						// non-negative cell. For column 3 and row 2: (5 × 6) / 2 + 2 = 17.
						int key = (location.column + location.row) * (location.column + location.row + 1) / 2 + location.row;
						ConfigObjectManager.ConfigInfo newConfigObject = new ConfigObjectManager.ConfigInfo();
						// A cell with no general config info falls back to the portal and switch
						// dictionaries, and so does a sheet with no config entries at all, in the
						// else branch below.
						if (!configObjectsForThisSheet.TryGetValue(key, out newConfigObject)){
							ActivatePortalOrSwitchableBarrier(configContainerTransform, sheet.sheetID, location);
							return;
						}

						GameObject newGuyGO = null;

						// Tapping the location that is already open reuses the existing object, so
						// its state is kept. Any other tap destroys the previous object and
						// creates a new one, which gets EarlyStart before the press message.
						if (prevSelectedForConfig != null && prevSelectedForConfig.GetComponent<PPEditorTile>().location == newConfigObject.location){
							newGuyGO = prevSelectedForConfig;
						}
						else {
							Destroy (prevSelectedForConfig);
							newGuyGO = configManager.CreateConfigObjectForType(configContainerTransform.gameObject, newConfigObject);
							prevSelectedForConfig = newGuyGO;
							newGuyGO.SendMessage("EarlyStart", SendMessageOptions.DontRequireReceiver);
						}

						if (newGuyGO == null){
							return;
						}

						// SendMessage with DontRequireReceiver lets objects without a
						// gameObjectPressed handler ignore the press.
						newGuyGO.SendMessage("gameObjectPressed", newGuyGO, SendMessageOptions.DontRequireReceiver);
					}
					else {
						ActivatePortalOrSwitchableBarrier(configContainerTransform, sheet.sheetID, location);
					}

					#endregion
				}
			}
		}
	}


	/// <summary>
	/// Looks up the tapped cell with the same pairing key as the caller. It checks portals first
	/// and checks switches only when no portal is found, so a portal wins when both exist. If
	/// neither exists, nothing happens.
	/// </summary>
	private void ActivatePortalOrSwitchableBarrier(Transform configContainerTransform, int sheetID, HAN.GridLocation location){

		int key = (location.column + location.row) * (location.column + location.row + 1) / 2 + location.row;

		Dictionary<int, ConfigObjectManager.ConfigPortal> configPortalForThisSheet = null;
		ConfigObjectManager.ConfigPortal newConfigPortal = null;
		bool gotIt = false;
		if (configManager.configPortalsForAllSheets.TryGetValue(sheetID, out configPortalForThisSheet)){
			gotIt = configPortalForThisSheet.TryGetValue(key, out newConfigPortal);
		}
		
		Dictionary<int, ConfigObjectManager.ConfigSwitchButton> configSwitchesForThisSheet = null;
		ConfigObjectManager.ConfigSwitchButton newConfigSwitch = null;
		bool gotIt2 = false;
		if (!gotIt){
			if (configManager.configSwitchesForAllSheets.TryGetValue(sheetID, out configSwitchesForThisSheet)){
				gotIt2 = configSwitchesForThisSheet.TryGetValue(key, out newConfigSwitch);
			}
		}

		if (gotIt){
			
			GameObject newGuyGO2 = null;
			
			// Uses the same reuse-or-replace rule as the general config path, so
			// prevSelectedForConfig remains the only spawned config object.
			if (prevSelectedForConfig != null && prevSelectedForConfig.GetComponent<PPEditorTile>().location == newConfigPortal.location){
				newGuyGO2 = prevSelectedForConfig;
			}
			else {
				Destroy (prevSelectedForConfig);
				newGuyGO2 = configManager.CreateConfigPortal(configContainerTransform.gameObject, newConfigPortal);
				prevSelectedForConfig = newGuyGO2;
				newGuyGO2.SendMessage("EarlyStart", SendMessageOptions.DontRequireReceiver);
			}
			
			if (newGuyGO2 == null){
				return;
			}
			
			newGuyGO2.SendMessage("gameObjectPressed", newGuyGO2, SendMessageOptions.DontRequireReceiver);
		}
		else if (gotIt2){
			
			GameObject newGuyGO2 = null;
			
			if (prevSelectedForConfig != null && prevSelectedForConfig.GetComponent<PPEditorTile>().location == newConfigSwitch.location){
				newGuyGO2 = prevSelectedForConfig;
			}
			else {
				Destroy (prevSelectedForConfig);
				newGuyGO2 = configManager.CreateConfigSwitchButton(configContainerTransform.gameObject, newConfigSwitch);
				prevSelectedForConfig = newGuyGO2;
				newGuyGO2.SendMessage("EarlyStart", SendMessageOptions.DontRequireReceiver);
			}
			
			if (newGuyGO2 == null){
				return;
			}
			
			newGuyGO2.SendMessage("gameObjectPressed", newGuyGO2, SendMessageOptions.DontRequireReceiver);
			
		}
	}


	/// <summary>
	/// A sheetID of -1, the default, reloads the whole design mode, and any other id rebuilds just
	/// that sheet. The bottom config overlay is closed after the rebuild. Configure is turned off
	/// first and restored last, so ActivateConfigure runs ShowConfigIndicators again on the rebuilt
	/// state.
	/// </summary>
	private void UpdateDisplay(int sheetID = -1){
		var wasActiveConfigure = isActiveConfigure;
		DeactivateConfigure();
		
		if (sheetID == -1){
			pageController.ReloadDesignMode();
		}
		else {
			pageController.editorBuilder.UpdateSheetsWithIds(null, sheetID);
		}
		
		pageController.overlayBottomConfig.Hide();

		if (wasActiveConfigure){
			ActivateConfigure();
		}
	}


#endregion

}
