/*
 * Fills in and shows a modal dialog whose text, price, icon and button layout depend on which Pop
 * method the caller uses, then reports the player's answer through one stored Action<bool>
 * callback. Each Pop method writes the header, message and price texts and puts either a sprite or
 * a built object in the icon slot. Outside the title screen it also moves the window to world x =
 * -15. The theme, terrain variant, power-up and enemy purchase methods first record the item in
 * itemType, itemTheme and itemEnemy, because CreatorPack reads those fields to decide whether to
 * open the featured bundle window instead. Confirm or Cancel then invokes the callback, plays the
 * Disable animation, fades the overlay and destroys the object 0.6 seconds later, so each instance
 * serves one dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using HAN;

/*
 * Handles display of MessagePopUp prefab with different data
 */
public class MessagePopUp : MonoBehaviour 
{
	// set this at popup
	public tk2dTextMesh headerText;
	public tk2dTextMesh messageText;
	public tk2dTextMesh priceText;
	/// <summary>
	/// Either shows a sprite, or has its renderer turned off and serves as the parent for a built
	/// tile, hero pickup or image group shown as the icon.
	/// </summary>
	public tk2dSprite iconSprite;
	public tk2dSprite coinSprite;
	
	public GameObject popUpWindow;
	public GameObject yesButton;
	public GameObject noButton;
	/// <summary>
	/// Turned on by every purchase dialog and by the coin warning; PopOK, PopIAP and PopCreateRoom
	/// leave it as the prefab has it.
	/// </summary>
	public GameObject coinTotal;
	public GameObject blackOverlay;
	public Animator animator;
	
	/// <summary>
	/// FadeOutBlackOverlay lowers this adapter's colour alpha to zero while the popup closes.
	/// </summary>
	public tk2dAnimationAdapter animationAdapter;
	
	public tk2dTextMesh yesButtonText;
	
	/// <summary>
	/// Set only by PopUpNotEnoughCoins; Confirm checks it to refresh the coin amount shown by the
	/// title screen book.
	/// </summary>
	bool notEnoughCoins = false;
	/// <summary>
	/// Together with itemType and itemEnemy, this holds the item on offer. CreatorPack reads these
	/// fields, so each purchase method sets them before calling it.
	/// </summary>
	Theme itemTheme = Theme.None;
	
	/// <summary>
	/// Local x used for the message text whenever it is anchored upper left beside the icon.
	/// </summary>
	float anchorLeftTextPositionX = -3.2f;
	
	/// <summary>
	/// Latches on the first Confirm so that a second tap cannot report true again; Cancel does not
	/// check it.
	/// </summary>
	public bool pressed = false;
	
	public bool isIAP;
	
	CreateModeItem itemType;
	HAN.EnemyType itemEnemy;
	
	/// <summary>
	/// Clone made by PopCreateRoom and parented under the icon, so it is destroyed along with the
	/// popup.
	/// </summary>
	public GameObject tempGameObject;
	
	/// <summary>
	/// One callback shared by every dialog kind: Confirm passes true and Cancel passes false.
	/// PopUpNotEnoughCoins never sets it.
	/// </summary>
	Action<bool> tempCallback;

	/// <summary>
	/// Sets only the texts and the callback. Unlike the other entry points it does not call
	/// ShowPopUpWindow, so the window and overlay stay as the prefab left them.
	/// </summary>
	public void Pop( string header, string message, Action<bool> callback )
	{
		headerText.text = header.ToUpper();
		messageText.text = message;
		
		tempCallback = callback;
	}
	
	/// <summary>
	/// Activates the window and the black overlay. Every entry point except Pop calls this;
	/// PopCreateRoom and the character dialogs call it before filling in the content.
	/// </summary>
	void ShowPopUpWindow()
	{
		popUpWindow.SetActive(true);
		blackOverlay.SetActive(true);
	}
	
	public void PopOK( string header, string message, Action<bool> callback )
	{
		headerText.text = header.ToUpper();
		messageText.text = message;
		
		tempCallback = callback;
		
		// Makes a single-button notice: hiding No and moving Yes to x = 0 centres it, and its
		// label becomes the localised OK.
		noButton.SetActive(false);
		yesButtonText.text = Language.Get("OK", "CREATE, ACCOUNTS, ARCADE").ToUpper();
		yesButton.transform.localPosition = new Vector3(0f, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);	
		// Only this OK variant adds an AndroidBackListener, with highPriotity set, to the Yes
		// button.
		yesButton.AddComponent<AndroidBackListener>().highPriotity = true;
		
		ShowPopUpWindow();
	}
	
	/// <summary>
	/// Takes the price string from the caller and picks the icon by name from the icon sprite's
	/// current collection, instead of loading the shop collection as the purchase methods do.
	/// </summary>
	public void PopIAP(string header, string message, string spriteName, string price, Action<bool> callback) 
	{
		headerText.text = header.ToUpper();
		messageText.text = message;
		
		priceText.text = price;		
		
		iconSprite.SetSprite(spriteName);		
		
		tempCallback = callback;
		
		ShowPopUpWindow();
		
		// Applies when not on the title screen and no TitleScreenBook manager exists. This variant
		// uses z = -1; the purchase dialogs use -2 and the coin warning uses -3.
		if(Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null)
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -1f);
		}
	}
	
	/// <summary>
	/// Shows a preview of a created level: a copy of imageGroup takes the icon's place, its preview
	/// text is hidden and its sprite gets the supplied texture. The price label shows the localised
	/// OK instead of a cost.
	/// </summary>
	public void PopCreateRoom(string header, string message, GameObject imageGroup, Texture texture, Action<bool> callback)
	{
		ShowPopUpWindow();
		
		headerText.text = header.ToUpper();
		messageText.text = message;
		
		priceText.text = Language.Get("OK", "CREATE, ACCOUNTS, ARCADE").ToUpper();
		
		messageText.gameObject.transform.localPosition = new Vector3(-3f, messageText.gameObject.transform.localPosition.y, messageText.gameObject.transform.localPosition.z);
		
		iconSprite.gameObject.renderer.enabled = false;
		
		// Instantiate clones imageGroup, so the caller's object is left unchanged; only the clone
		// is reparented and rescaled.
		tempGameObject = Instantiate(imageGroup) as GameObject;
		tempGameObject.transform.parent = iconSprite.gameObject.transform;
		tempGameObject.transform.localPosition = new Vector3(0.4f, -0.2f, 0f);
		tempGameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		
		// turn off preview text
		tempGameObject.GetComponentInChildren<tk2dTextMesh>().gameObject.SetActive(false);
		
		// Get child from createLevelGroup
		var previewTex = tempGameObject.GetComponentInChildren<tk2dSpriteFromTexture>();
		// Assigning to sharedMaterial changes the material that every renderer using it shares,
		// not just this preview's copy.
		previewTex.renderer.sharedMaterial.mainTexture = texture;
		
		tempCallback = callback;
	}
	
	/// <summary>
	/// Offers a theme with its icon from the shop sprite collection at double scale and a centred
	/// message. itemType and itemTheme are set first because CreatorPack reads them; for
	/// DoodleKingdom the bundle window opens instead.
	/// </summary>
	public void PopUpPurchaseTheme(Theme theme, Action<bool> callback)
	{		
		itemType = CreateModeItem.Theme;
		
		itemTheme = theme;
		tempCallback = callback;
		
		// When CreatorPack takes over, the featured window already holds the callback. Clearing it
		// here means this popup never reports as well, and the popup, never shown, is destroyed.
		if(CreatorPack(callback)) 
		{	
			tempCallback = null;
			Destroy(gameObject, 0.6f);
			
			return;
		}
					
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = GetTitleForTheme(theme);
		messageText.text = GetDescriptionForTheme(theme);
		priceText.text = Unlocks.GetCostForTheme(theme).ToString();
		
		tk2dSpriteCollectionData collectionData = Resources.Load("CollectionData/Shop_SpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		iconSprite.SetSprite(collectionData, GetSpriteNameForTheme(theme));
		iconSprite.scale = new Vector3(2f, 2f, 2f);
		iconSprite.transform.localPosition = new Vector3(0f, -0.8f, 0f);
		coinSprite.gameObject.SetActive(true);
		
		messageText.anchor = TextAnchor.MiddleCenter;
		messageText.gameObject.transform.localPosition = new Vector3(-1.3f, 1.3f, 
		                                                             messageText.gameObject.transform.localPosition.z);
	
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -2f);
		}
	}
	
	/// <summary>
	/// Offers a colour variant of a theme's terrain. The icon is a real terrain tile that ATBuilder
	/// builds for that theme and variant. DoodleKingdom variants go to the bundle window.
	/// </summary>
	public void PopUpPurchaseCreateItemTerrain(Theme theme, Variant variantType, Action<bool> callback)
	{
		itemType = CreateModeItem.ThemeVariant;
		
		itemTheme = theme;
		tempCallback = callback;
		
		if(CreatorPack(callback))
		{
			tempCallback = null;
			Destroy(gameObject, 0.6f);
			
			return;
		}
		
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);		
		
		headerText.text = GetTitleForThemeVariant();
		messageText.text = GetDescriptionForThemeVariant();
		priceText.text = Unlocks.GetCostForThemeVariant(theme, variantType).ToString();
		
		// The tile is a scene object parented under the icon, so it is removed when the popup is
		// destroyed.
		GameObject tile = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_single, variantType);		
		iconSprite.gameObject.renderer.enabled = false;
		tile.transform.parent = iconSprite.gameObject.transform;
		tile.transform.localPosition = new Vector3(0.4f, -0.6f, 0f);
		tile.transform.localScale = new Vector3(1f, 1f, 1f);
		tile.layer = LayerMask.NameToLayer("GUI");
		// SetLayerRecursively covers the root and every child, inactive ones included, so the
		// whole tile ends up on the GUI layer, not just its root.
		SetLayerRecursively(tile, LayerMask.NameToLayer("GUI"));
		
		coinSprite.gameObject.SetActive(true);
		
		messageText.anchor = TextAnchor.UpperLeft;
		messageText.gameObject.transform.localPosition = new Vector3(anchorLeftTextPositionX, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
		
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -2f);
		}
	}
	
	/// <summary>
	/// CreatorPack has no case that makes a power-up count as a bundle item, so this method always
	/// shows the popup. itemTheme and itemEnemy are left untouched because CreatorPack ignores them
	/// for this type.
	/// </summary>
	public void PopUpPurchasePowerUp(Collectables powerupType, Action<bool> callback) 
	{
		itemType = CreateModeItem.PowerUp;
		
		tempCallback = callback;
		
		if(CreatorPack(callback))
		{
			tempCallback = null;
			Destroy(gameObject, 0.6f);
			
			return;
		}
		
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		// An unknown power-up gives an empty header, since GetTitleForPowerUp returns an empty
		// string for it.
		headerText.text = GetTitleForPowerUp(powerupType).ToUpper();
		messageText.text = GetDescriptionForPowerUp(powerupType);
		priceText.text = Unlocks.GetCostForPowerUp(powerupType).ToString();
		
		tk2dSpriteCollectionData collectionData = Resources.Load("CollectionData/Shop_SpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		iconSprite.SetSprite(collectionData, GetSpriteNameForPowerUp(powerupType));
		iconSprite.scale = new Vector3(2f, 2f, 2f);
		coinSprite.gameObject.SetActive(true);
		
		messageText.anchor = TextAnchor.UpperLeft;
		messageText.gameObject.transform.localPosition = new Vector3(anchorLeftTextPositionX, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
		
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -2f);
		}
	}
	
	/// <summary>
	/// Sprinkles and Doodle go to the bundle window. Those two and the Nightosphere enemies have no
	/// title or description case, so a Nightosphere enemy shows empty texts with its own sprite.
	/// </summary>
	public void PopUpPurchaseEnemy(HAN.EnemyType enemyType, Action<bool> callback) 
	{
		itemType = CreateModeItem.Enemy;
		
		itemEnemy = enemyType;
		tempCallback = callback;
		
		if(CreatorPack(callback))
		{
			tempCallback = null;
			Destroy(gameObject, 0.6f);
			
			return;
		}
		
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = GetTitleForEnemy(enemyType).ToUpper();
		messageText.text = GetDescriptionForEnemy(enemyType);
		priceText.text = Unlocks.GetCostForEnemy(enemyType).ToString();
		
		tk2dSpriteCollectionData collectionData = Resources.Load("CollectionData/Shop_SpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		iconSprite.SetSprite(collectionData, GetSpriteNameForEnemy(enemyType));
		iconSprite.scale = new Vector3(2f, 2f, 2f);
		coinSprite.gameObject.SetActive(true);
		
		messageText.anchor = TextAnchor.UpperLeft;
		messageText.gameObject.transform.localPosition = new Vector3(anchorLeftTextPositionX, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
		
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -2f);
		}
	}
	
	/// <summary>
	/// Offers a character unlock as a black silhouette of its hero pickup, built for the Grasslands
	/// theme. The header and message are fixed localised strings; only the price depends on the
	/// character.
	/// </summary>
	public void PopPurchaseCharacter(CharacterName character, Action<bool> callback) 
	{
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = Language.Get("UNLOCK_NEW_CHARACTER", "TITLE, STORY, GAMEPLAY").ToUpper();
		messageText.text = Language.Get("UNLOCK_DOODLE_DUDE", "TITLE, STORY, GAMEPLAY");
		priceText.text = Unlocks.GetUnlockCostForCharacter(character).ToString();		
		
		iconSprite.gameObject.SetActive(true);
		coinSprite.gameObject.SetActive(true);
		
		iconSprite.renderer.enabled = false;		
		
		GameObject character3D = ATBuilder.CreateHeroPickup(Theme.Grasslands, character);
		
		// make silhouette
		tk2dSprite[] sprites = character3D.GetComponentsInChildren<tk2dSprite>(true);
		 
		// Painting every sprite, inactive children included, opaque black creates the silhouette.
		// Alpha stays at 1, so the shape still shows.
		foreach(tk2dSprite sprite in sprites)
		{
			sprite.color = new Color(0f,0f,0f,1f);
		}
		
		if(character3D.GetComponent<RenderCheck>() != null)
			character3D.GetComponent<RenderCheck>().enabled = false;
		
		iconSprite.gameObject.renderer.enabled = false;
		character3D.transform.parent = iconSprite.gameObject.transform;
		character3D.transform.localPosition = new Vector3(0.4f, -0.7f, 0f);
		character3D.transform.localScale = new Vector3(1f, 1f, 1f);
		character3D.layer = LayerMask.NameToLayer("GUI");
		SetLayerRecursively(character3D, LayerMask.NameToLayer("GUI"));
		
		messageText.anchor = TextAnchor.UpperLeft;
		messageText.gameObject.transform.localPosition = new Vector3(anchorLeftTextPositionX, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
			
		// The callback is stored after the layout here, whereas the purchase methods store it
		// first, before CreatorPack.
		tempCallback = callback;
		
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			gameObject.transform.position = new Vector3(-15f, 0f, -2f);
		}
	}
	
	public void PopUpPurchaseCreateItem(string header, string message, string price, string spriteName, tk2dSpriteCollectionData collectionData, Action<bool> callback) 
	{
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = header.ToUpper();
		messageText.text = message;
		priceText.text = price;
		
		iconSprite.SetSprite(collectionData, spriteName);
		iconSprite.scale = new Vector3(2f, 2f, 2f);
		coinSprite.gameObject.SetActive(true);
		
		messageText.anchor = TextAnchor.UpperLeft;
		messageText.gameObject.transform.localPosition = new Vector3(anchorLeftTextPositionX, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
		
		tempCallback = callback;
	}
	
	/// <summary>
	/// Works like PopPurchaseCharacter but shows the hero in full colour, placed further right at x
	/// = 4.3, with the message centred at x = -1.58. The texts and price come from the caller.
	/// </summary>
	public void PopUpgradeCharacter(string header, string message, string price, CharacterName character, Action<bool> callback) 
	{
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = header.ToUpper();
		messageText.text = message;
		priceText.text = price;
		
		iconSprite.gameObject.SetActive(true);
		coinSprite.gameObject.SetActive(true);
		
		GameObject character3D = ATBuilder.CreateHeroPickup(Theme.Grasslands, character);
		
		if(character3D.GetComponent<RenderCheck>() != null)
			character3D.GetComponent<RenderCheck>().enabled = false;
		
		iconSprite.gameObject.renderer.enabled = false;
		character3D.transform.parent = iconSprite.gameObject.transform;
		character3D.transform.localPosition = new Vector3(4.3f, -1.1f, 0f);
		character3D.transform.localScale = new Vector3(1f, 1f, 1f);
		character3D.layer = LayerMask.NameToLayer("GUI");
		SetLayerRecursively(character3D, LayerMask.NameToLayer("GUI"));
		
		messageText.anchor = TextAnchor.UpperCenter;
		messageText.gameObject.transform.localPosition = new Vector3(-1.58f, 
		                                                             messageText.gameObject.transform.localPosition.y, 
		                                                             messageText.gameObject.transform.localPosition.z);
			
		tempCallback = callback;
	}
	
	/// <summary>
	/// A minimal purchase dialog: texts, price and a sprite name from the icon's current
	/// collection. Anchors and positions stay as the prefab has them.
	/// </summary>
	public void PopPurchaseTerrain(string header, string message, string spriteName, string price, Action<bool> callback) 
	{
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		headerText.text = header.ToUpper();
		messageText.text = message;
		priceText.text = price;
		iconSprite.SetSprite(spriteName);		
		
		tempCallback = callback;
	}
	
	public void PopUpNotEnoughCoins()
	{
		ShowPopUpWindow();
		
		coinTotal.SetActive(true);
		
		// Confirm reads this to refresh the coin counter on the title screen book after the
		// warning closes.
		notEnoughCoins = true;
		
		headerText.text = Language.Get("NOT_ENOUGH_COINS_HEADER", "TITLE, STORY, GAMEPLAY").ToUpper();
		messageText.text = Language.Get("NOT_ENOUGH_COINS_BODY", "TITLE, STORY, GAMEPLAY");
		
		noButton.SetActive(false);
		yesButtonText.text = Language.Get("OK", "CREATE, ACCOUNTS, ARCADE").ToUpper();
		yesButton.transform.localPosition = new Vector3(0f, yesButton.transform.localPosition.y, yesButton.transform.localPosition.z);
		// The whole icon object is hidden, unlike the other variants that only disable its
		// renderer, because this warning has no item.
		iconSprite.gameObject.SetActive(false);
		
		messageText.anchor = TextAnchor.UpperCenter;
		messageText.gameObject.transform.localPosition = new Vector3(-1.3f, 1.6f, 
		                                                             messageText.gameObject.transform.localPosition.z);
		
		// On the title screen only the local z changes, to -1.2, so the popup keeps the x and y
		// its parent gave it.
		if (Application.loadedLevelName != "TitleScreen" && TitleScreenBook.manager == null) 
		{
			// in level screens
			gameObject.transform.position = new Vector3(-15f, 0f, -3f);
		}
		else
		{
			// title screen
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -1.2f);			
		}
	}
	
	/// <summary>
	/// Reports false, plays Disable if an Animator is assigned, starts the overlay fade and
	/// destroys the object 0.6 s later. There is no pressed check here, so each call reports false
	/// again.
	/// </summary>
	public void Cancel()
	{
		if(tempCallback != null)
			tempCallback(false);
		
		if (animator)
		{
			animator.Play("Disable");
		}
		
		// The 0.6 s delay leaves time for the animation and the fade; destroying the object also
		// stops the fade coroutine if it is still running.
		Destroy(gameObject, 0.6f);
		
		StartCoroutine("FadeOutBlackOverlay");
		
		Audio.PlaySoundEffect("sfx_menus_exit");
	}
	
	/// <summary>
	/// Runs the same closing steps as Cancel but reports true, and only on the first call.
	/// </summary>
	public void Confirm()
	{
		if(pressed)
			return;
		pressed = true;
		
		// The callback runs before any closing step, while the popup is still fully present.
		if(tempCallback != null)
			tempCallback(true);
		
		if (animator)
		{
			animator.Play("Disable");
		}
		
		// Only the coin warning sets notEnoughCoins, and only the title screen book has a manager
		// whose coin display can be refreshed.
		if (notEnoughCoins && TitleScreenBook.manager != null)
		{
			TitleScreenBook.manager.ShowCoinAmount();
		}
		
		Destroy(gameObject, 0.6f);
		
		StartCoroutine("FadeOutBlackOverlay");
		
		Audio.PlaySoundEffect("sfx_menus_normalbutton2");
	}
	
	/// <summary>
	/// Lowers the adapter's alpha by 0.08 per frame until it is no longer above zero. From an alpha
	/// of 1, twelve steps leave 0.04, so a thirteenth frame runs and ends at about -0.04.
	/// </summary>
	IEnumerator FadeOutBlackOverlay()
	{
		float start = animationAdapter.color.a;
		
		while (animationAdapter.color.a > 0)
		{
			animationAdapter.color.a -= 0.08f;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren with true returns the root's Transform plus every descendant, active
	/// or not, so one loop sets the layer on the whole hierarchy. A null object is ignored.
	/// </summary>
	public static void SetLayerRecursively(GameObject go, int layerNumber) 
	{   
		if (go == null) 
			return;
		
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) 
		{ 
			trans.gameObject.layer = layerNumber;
		}
	}
	
	#region Enemies
	
	/// <summary>
	/// Maps enemy types to localised, upper-cased names. Types without a case, such as Sprinkles,
	/// Doodle and the Nightosphere enemies, give an empty string.
	/// </summary>
	string GetTitleForEnemy(HAN.EnemyType enemyType)
	{
		switch (enemyType)
		{
			
		case HAN.EnemyType.BasicWorm:		
			return Language.Get("ENEMIES_WORM_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.GlassCasePistol:
			return Language.Get("ENEMIES_GUNTER_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.Guard:
			return Language.Get("ENEMIES_BANANAGUARD_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.Hulk:
			return Language.Get("ENEMIES_BIGSKELETON_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.hurty:
			return Language.Get("ENEMIES_BATBUG_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.MovingCandyBat:
			return Language.Get("ENEMIES_CANDYBAT_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.Mushroom:
			return Language.Get("ENEMIES_CUPCAKE_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Pumpkin:
			return Language.Get("ENEMIES_EYEBALL_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Skeleton:
			return Language.Get("ENEMIES_SKELETON_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Snowball:
			return Language.Get("ENEMIES_SNOWBALL_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Same mapping for descriptions; for enemies these are upper-cased too, whereas power-up
	/// descriptions are not.
	/// </summary>
	string GetDescriptionForEnemy(HAN.EnemyType enemyType)
	{
		switch (enemyType)
		{
			
		case HAN.EnemyType.BasicWorm:
			return Language.Get("ENEMIES_WORM_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.GlassCasePistol:
			return Language.Get("ENEMIES_GUNTER_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Guard:
			return Language.Get("ENEMIES_BANANAGUARD_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Hulk:
			return Language.Get("ENEMIES_BIGSKELETON_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.hurty:
			return Language.Get("ENEMIES_BATBUG_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.MovingCandyBat:
			return Language.Get("ENEMIES_CANDYBAT_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Mushroom:
			return Language.Get("ENEMIES_CUPCAKE_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Pumpkin:
			return Language.Get("ENEMIES_EYEBALL_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case HAN.EnemyType.Skeleton:
			return Language.Get("ENEMIES_SKELETON_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case HAN.EnemyType.Snowball:
			return Language.Get("ENEMIES_SNOWBALL_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Static, so it needs no popup instance. Every type listed here has a shop sprite, including
	/// those with no title, and unknown types fall back to the worm icon.
	/// </summary>
	public static string GetSpriteNameForEnemy(HAN.EnemyType enemyNPC)
	{
		switch (enemyNPC)
		{	
		case HAN.EnemyType.Guard:
			return "powerUps_bananaGuard";						
			
		case HAN.EnemyType.BasicWorm:			
			return "powerUps_worm";							
			
		case HAN.EnemyType.hurty:			
			return "powerUps_bugBat";			
			
		case HAN.EnemyType.MovingCandyBat:			
			return "powerUps_candyBat";			
			
		case HAN.EnemyType.Mushroom:
			return "powerUps_cupcake";							
			
		case HAN.EnemyType.GlassCasePistol:			
			return "powerUps_gunter";				
			
		case HAN.EnemyType.Pumpkin:			
			return "powerUps_hive";				
			
		case HAN.EnemyType.Hulk:		
			return "powerUps_skelethrow";
			
		case HAN.EnemyType.Skeleton:
			return "powerUps_skeleton";			
			
		case HAN.EnemyType.Snowball:			
			return "powerUps_snowball";				
			
		case HAN.EnemyType.Sprinkles:
			return "powerUps_doodcat";			
			
		case HAN.EnemyType.Doodle:
			return "powerUps_doodblue";	
			
		case HAN.EnemyType.Nightosphere_Demon:
			return "powerUps_nightodemon";	        
			
		case HAN.EnemyType.Nightosphere_AirPumpkin:
			return "powerUps_nightofireball";	        
		
		default:			
			return "powerUps_worm";			
		}
	}
	
	#endregion
	
	#region PowerUps
	
	/// <summary>
	/// Unknown power-ups give an empty title.
	/// </summary>
	string GetTitleForPowerUp(Collectables powerUpType)
	{
		switch (powerUpType)
		{
		case Collectables.CandyArmor:
			return Language.Get("POWERUP_ARMOR_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();			
			
		case Collectables.CandyBomb:
			return Language.Get("POWERUP_BOMB_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case Collectables.CandyRocket:
			return Language.Get("POWERUP_ROCKETS_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case Collectables.LumpyPotion:
			return Language.Get("POWERUP_LUMPS_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case Collectables.PeppermintButler:
			return Language.Get("POWERUP_BUTLER_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
			
		case Collectables.ApplePie:
			return Language.Get("POWERUP_PIE_TITLE", "TITLE, STORY, GAMEPLAY").ToUpper();	
		
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Descriptions keep the casing that Language.Get returns.
	/// </summary>
	string GetDescriptionForPowerUp(Collectables powerUpType)
	{
		switch (powerUpType)
		{
		case Collectables.CandyArmor:
			return Language.Get("POWERUP_ARMOR_DESC", "TITLE, STORY, GAMEPLAY");			
			
		case Collectables.CandyBomb:
			return Language.Get("POWERUP_BOMB_DESC", "TITLE, STORY, GAMEPLAY");	
			
		case Collectables.CandyRocket:
			return Language.Get("POWERUP_ROCKETS_DESC", "TITLE, STORY, GAMEPLAY");	
			
		case Collectables.LumpyPotion:
			return Language.Get("POWERUP_LUMPS_DESC", "TITLE, STORY, GAMEPLAY");	
			
		case Collectables.PeppermintButler:
			return Language.Get("POWERUP_BUTLER_DESC", "TITLE, STORY, GAMEPLAY");	
			
		case Collectables.ApplePie:
			return Language.Get("POWERUP_PIE_DESC", "TITLE, STORY, GAMEPLAY");	
			
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Names of sprites in the shop sprite collection; unknown types fall back to the invincible
	/// icon. ApplePie is the one entry with a pickups_ prefix.
	/// </summary>
	public static string GetSpriteNameForPowerUp(Collectables powerUpType)
	{
		switch (powerUpType)
		{
		case Collectables.CandyArmor:
			return "powerUps_invincible";
			
		case Collectables.LumpyPotion:		
			return "powerUps_lumpy";
			
		case Collectables.CandyRocket:
			return "powerUps_rocket";				
			
		case Collectables.PeppermintButler:
			return "powerUps_peppermintButler";		
			
		case Collectables.CandyBomb:
			return "powerUps_bomb";
			
		case Collectables.ApplePie:
			return "pickups_pie";
			
		default:
			return "powerUps_invincible";	
		}
	}
	
	#endregion
	
	#region Themes
	
	/// <summary>
	/// Theme titles come from CreateShop, not from a table in this class.
	/// </summary>
	string GetTitleForTheme(Theme theme)
	{
		return CreateShop.GetThemeTitle(theme);
	}
	
	/// <summary>
	/// Variant dialogs use one title and one description whatever theme or colour is offered.
	/// </summary>
	string GetTitleForThemeVariant()
	{
		return Language.Get("LEVEL_COLORS", "TITLE, STORY, GAMEPLAY").ToUpper();
	}
	
	/// <summary>
	/// Returns an upper-cased description for each theme; Theme.None and any other value give an
	/// empty string.
	/// </summary>
	string GetDescriptionForTheme(Theme theme)
	{
		switch (theme)
		{
		case Theme.Grasslands:			
			return Language.Get("THEME_GRASSLANDS_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case Theme.CandyKingdom:
			return Language.Get("THEME_CANDYKINGDOM_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case Theme.IceKingdom:
			return Language.Get("THEME_ICEKINGDOM_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case Theme.Dungeon:
			return Language.Get("THEME_DUNGEON_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case Theme.DoodleKingdom:
			return Language.Get("THEME_DOODLEKINGDOM_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		case Theme.Nightosphere:			
			return Language.Get("THEME_NIGHTOSPHERE_DESC", "TITLE, STORY, GAMEPLAY").ToUpper();
			
		default:
			return string.Empty;
		}
	}
	
	string GetDescriptionForThemeVariant()
	{
		return Language.Get("LEVEL_COLORS_DESC", "TITLE, STORY, GAMEPLAY");
	}
	
	/// <summary>
	/// Unknown themes fall back to the grasslands icon.
	/// </summary>
	public static string GetSpriteNameForTheme(Theme theme)
	{
		switch (theme)
		{
		case Theme.Grasslands:			
			return "CS_themes_grasslands_icon";
			
		case Theme.CandyKingdom:
			return "CS_themes_candyKingdom_icon";
			
		case Theme.IceKingdom:
			return "CS_themes_iceKingdom_icon";
			
		case Theme.Dungeon:
			return "CS_themes_dungeon_icon";
			
		case Theme.DoodleKingdom:
			return "CS_themes_doodleKingdom_icon";
			
		case Theme.Nightosphere:
			return "CS_themes_nightosphere_icon";
			
		default:
			return "CS_themes_grasslands_icon";
		}
	}
	
	#endregion
	
	/// <summary>
	/// Uses itemType, itemTheme and itemEnemy to decide whether the item belongs to the featured
	/// bundle: a DoodleKingdom theme or variant, or the Sprinkles or Doodle enemy. If so it creates
	/// the featured IAP window, hands it the callback and returns true, and the caller then drops
	/// this popup. Example: PopUpPurchaseEnemy with Doodle sets itemType to Enemy and itemEnemy to
	/// Doodle, so isCreator becomes true.
	/// </summary>
	bool CreatorPack(Action<bool> callback)
	{
		bool isCreator = false;
		
		if(itemType == CreateModeItem.Theme && itemTheme == Theme.DoodleKingdom)
		{
			isCreator = true;
		}
		
		if(itemType == CreateModeItem.ThemeVariant && itemTheme == Theme.DoodleKingdom)
		{
			isCreator = true;
		}
		
		if(itemType == CreateModeItem.PowerUp)
		{
			// no creator pack powerups
		}
		
		if(itemType == CreateModeItem.Enemy)
		{
			if(itemEnemy == HAN.EnemyType.Sprinkles || itemEnemy == HAN.EnemyType.Doodle)
			{
				isCreator = true;
			}
		}
		
		if(isCreator)
		{
			GameObject tempPack = Instantiate(Resources.Load("Prefabs/GUI/IAP_Featured_Window")) as GameObject;
			// The bundle window now owns the answer; the calling method clears tempCallback so
			// this popup does not report too.
			tempPack.GetComponent<IAP>().tempCallback = callback;
			
			// On the title screen the window is parented to the object tagged UICamera, anchored
			// to that camera's middle centre, then set to local z = 4.
			if(Application.loadedLevelName == "TitleScreen" || TitleScreenBook.manager != null)
			{
				GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
				
				tempPack.transform.parent = uiCamera.transform;
				
				tk2dCameraAnchor anchorScript = tempPack.AddComponent<tk2dCameraAnchor>();
				
				anchorScript.AnchorCamera = uiCamera.GetComponent<Camera>();
				anchorScript.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
				
				tempPack.transform.localPosition = new Vector3(tempPack.transform.localPosition.x, tempPack.transform.localPosition.y, 4f);
			}
			else
			{
				// Elsewhere the window has no parent, so this local position is the same world
				// spot, x = -15, that the purchase popups use.
				tempPack.transform.localPosition = new Vector3(-15f, 0f, -2f);
			}
			
			return true;		
		}			
		
		return false;
	}
}
