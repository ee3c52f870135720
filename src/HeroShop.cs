/*
 * Shows each hero's level or, while the hero is locked, a buy button with its coin cost, a shifted
 * portrait texture and a "???" name, and sells locked heroes through a confirmation popup.
 * OnEnable subscribes to purchase and language-change events and redraws at once; OnDisable
 * unsubscribes. Every redraw goes through UpdateCharacterLevels, which both event handlers and
 * each successful purchase call. The four purchase handlers share one flow: confirm, re-read the
 * cost, check the bank, deduct coins, record the unlock, then redraw.
 */
using UnityEngine;

public class HeroShop : MonoBehaviour 
{
	public tk2dTextMesh finnLevelText;
	public tk2dTextMesh jakeLevelText;
	public tk2dTextMesh iceKingLevelText;
	public tk2dTextMesh BMOLevelText;
	public tk2dTextMesh flamePrincessLevelText;
	public tk2dTextMesh marcelineLevelText;
	public tk2dTextMesh fionnaLevelText;

	public GameObject jakeBuyButton;
	public GameObject iceKingBuyButton;
	public GameObject BMOBuyButton;
	public GameObject flamePrincessBuyButton;
	public GameObject marcelineBuyButton;
	public GameObject fionnaBuyButton;

	/// <summary>
	/// Parallel arrays indexed by slot: 0 Finn, 1 Jake, 2 Ice King, 3 BMO, 4 Flame Princess, and 5
	/// and 6 always shown as locked. Both need at least seven entries or the redraw throws.
	/// </summary>
	public tk2dTextMesh[] characterNamesText;
	public Renderer[] characterRenderers;

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means a disabled shop never redraws, and
		// handlers don't stack across enable cycles.
		Unlocks.PurchasedItem += UpdateCharacterLevels;
		LanguageScreen.LanguageChanged += HandleLanguageChanged;
		UpdateCharacterLevels();
	}

	private void OnDisable()
	{
		Unlocks.PurchasedItem -= UpdateCharacterLevels;
		LanguageScreen.LanguageChanged -= HandleLanguageChanged;
	}

	/// <summary>
	/// The language code is ignored; the redraw reads Language.CurrentLanguage again itself.
	/// </summary>
	private void HandleLanguageChanged (LanguageCode langCode)
	{
		UpdateCharacterLevels();
	}

	/// <summary>
	/// Builds the level label from the localized LEVEL word. Arabic and Turkish put the number
	/// first, so level 3 reads "3 LEVEL" there and "LEVEL 3" elsewhere, with the word translated.
	/// </summary>
	private string GetLevelStringForLanguage(int levelNumber)
	{
		if (Language.CurrentLanguage() == LanguageCode.AR ||
			Language.CurrentLanguage() == LanguageCode.TR)
		{
			return levelNumber.ToString() + " " + Language.Get("LEVEL", "TITLE, STORY, GAMEPLAY");
		}
		else
		{
			return Language.Get("LEVEL", "TITLE, STORY, GAMEPLAY") + " " + levelNumber.ToString();
		}
	}

	private void UpdateCharacterLevels()
	{
		// Stored levels are zero-based, so a stored 0 displays as level 1; Finn has no locked
		// branch and no buy button.
		finnLevelText.text = GetLevelStringForLanguage(Unlocks.GetLevelForCharacter(CharacterName.Finn) + 1);
		characterNamesText[0].text = Language.Get("FINN", "TITLE, STORY, GAMEPLAY").ToUpper();

		if(Unlocks.HasUnlockedCharacter(CharacterName.Jake))
		{
			jakeLevelText.gameObject.SetActive(true);
			jakeLevelText.text = GetLevelStringForLanguage(Unlocks.GetLevelForCharacter(CharacterName.Jake) + 1);
			// The buy button's grandparent is the object toggled, so the whole purchase widget
			// hides once the hero is owned.
			jakeBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(false);
			// A zero texture offset shows the unlocked portrait; the locked branch sets a per-hero
			// negative vertical offset instead, such as -0.15 for Jake.
			characterRenderers[1].material.mainTextureOffset = new Vector2(0, 0);
			characterNamesText[1].text = Language.Get("JAKE", "TITLE, STORY, GAMEPLAY").ToUpper();
		}
		else
		{
			jakeLevelText.gameObject.SetActive(false);
			jakeBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(true);
			// The label is the raw unlock cost as an integer string, e.g. a cost of 500 shows as
			// "500".
			jakeBuyButton.GetComponent<tk2dTextMesh>().text = Unlocks.GetUnlockCostForCharacter(CharacterName.Jake).ToString();
			characterRenderers[1].material.mainTextureOffset = new Vector2(0, -0.15f);
			characterNamesText[1].text = "???";
		}
		
		if(Unlocks.HasUnlockedCharacter(CharacterName.IceKing))
		{
			iceKingLevelText.gameObject.SetActive(true);
			iceKingLevelText.text = GetLevelStringForLanguage(Unlocks.GetLevelForCharacter(CharacterName.IceKing) + 1);
			iceKingBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(false);
			characterRenderers[2].material.mainTextureOffset = new Vector2(0, 0);
			characterNamesText[2].text = Language.Get("ICE_KING", "TITLE, STORY, GAMEPLAY").ToUpper();
		}
		else
		{
			iceKingLevelText.gameObject.SetActive(false);
			iceKingBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(true);
			iceKingBuyButton.GetComponent<tk2dTextMesh>().text = Unlocks.GetUnlockCostForCharacter(CharacterName.IceKing).ToString();
			characterRenderers[2].material.mainTextureOffset = new Vector2(0, -0.15f);
			characterNamesText[2].text = "???";
		}
		
		if(Unlocks.HasUnlockedCharacter(CharacterName.BMO))
		{
			BMOLevelText.gameObject.SetActive(true);
			BMOLevelText.text = GetLevelStringForLanguage(Unlocks.GetLevelForCharacter(CharacterName.BMO) + 1);
			BMOBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(false);
			characterRenderers[3].material.mainTextureOffset = new Vector2(0, 0);
			characterNamesText[3].text = Language.Get("BMO", "TITLE, STORY, GAMEPLAY").ToUpper();
		}
		else
		{
			BMOLevelText.gameObject.SetActive(false);
			BMOBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(true);
			BMOBuyButton.GetComponent<tk2dTextMesh>().text = Unlocks.GetUnlockCostForCharacter(CharacterName.BMO).ToString();
			characterRenderers[3].material.mainTextureOffset = new Vector2(0, -0.13f);
			characterNamesText[3].text = "???";
		}

		if(Unlocks.HasUnlockedCharacter(CharacterName.FlamePrincess))
		{
			flamePrincessLevelText.gameObject.SetActive(true);
			flamePrincessLevelText.text = GetLevelStringForLanguage(Unlocks.GetLevelForCharacter(CharacterName.FlamePrincess) + 1) ;
			flamePrincessBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(false);
			characterRenderers[4].material.mainTextureOffset = new Vector2(0, 0);
			characterNamesText[4].text = Language.Get("FLAME_PRINCESS", "TITLE, STORY, GAMEPLAY").ToUpper();
		}
		else
		{
			flamePrincessLevelText.gameObject.SetActive(false);
			flamePrincessBuyButton.gameObject.transform.parent.parent.gameObject.SetActive(true);
			flamePrincessBuyButton.GetComponent<tk2dTextMesh>().text = Unlocks.GetUnlockCostForCharacter(CharacterName.FlamePrincess).ToString();
			characterRenderers[4].material.mainTextureOffset = new Vector2(0, -0.17f);
			characterNamesText[4].text = "???";
		}

		// Slots 5 and 6 get no unlock check and always show a locked offset and a "???" name.
		characterRenderers[5].material.mainTextureOffset = new Vector2(0, -0.15f);
		characterRenderers[6].material.mainTextureOffset = new Vector2(0, -0.175f);
		characterNamesText[5].text = "???";
		characterNamesText[6].text = "???";
	}

	public void ClickedUnlockJake()
	{
		// Each click loads a fresh confirmation popup from Resources; the delegate receives the
		// player's answer.
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopPurchaseCharacter (CharacterName.Jake, delegate(bool confirmed) {
			if(confirmed)
			{
				// Cost and affordability are read inside the callback, so the check uses the bank
				// balance at the moment the player confirms.
				int jakeUnlockCost = Unlocks.GetUnlockCostForCharacter(CharacterName.Jake);
				if(Unlocks.CanAfford(jakeUnlockCost))
				{
					// Coins are deducted before the unlock is recorded, and the redraw then swaps
					// the buy button for the level label straight away.
					Unlocks.RemoveCoinsFromBank(jakeUnlockCost);
					Unlocks.AddToCharactersUnlocked(CharacterName.Jake);				
					UpdateCharacterLevels();
				}
				else
				{
					// When the player can't afford the hero, a second popup instance opens rather
					// than reusing the first.
					GameObject popupBuyCoins = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
					popupBuyCoins.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
				}
			}
			else
			{
				// Declining only logs; coins and unlocks stay unchanged.
				Debug.Log ("Cancel purchase");
			}
		});
	}

	/// <summary>
	/// Same confirm, afford, deduct, unlock and redraw flow as Jake, for Ice King.
	/// </summary>
	public void ClickedUnlockIceKing()
	{
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopPurchaseCharacter (CharacterName.IceKing, delegate(bool confirmed) {
			if(confirmed){
				int iceKingUnlockCost = Unlocks.GetUnlockCostForCharacter(CharacterName.IceKing);
				if (Unlocks.CanAfford(iceKingUnlockCost))
				{
					Unlocks.RemoveCoinsFromBank(iceKingUnlockCost);
					Unlocks.AddToCharactersUnlocked(CharacterName.IceKing);				
					UpdateCharacterLevels();
				}
				else
				{
					GameObject popupBuyCoins = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
					popupBuyCoins.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
				}
			}
			else
			{
				Debug.Log ("Cancel purchase");
			}
		});
	}

	public void ClickedUnlockBMO()
	{
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopPurchaseCharacter (CharacterName.BMO, delegate (bool confirmed) {
			if(confirmed){
				int BMOUnlockCost = Unlocks.GetUnlockCostForCharacter(CharacterName.BMO);
				if (Unlocks.CanAfford (BMOUnlockCost))
				{
					Unlocks.RemoveCoinsFromBank(BMOUnlockCost);
					Unlocks.AddToCharactersUnlocked(CharacterName.BMO);				
					UpdateCharacterLevels();
				}
				else
				{
					GameObject popupBuyCoins = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
					popupBuyCoins.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
				}
			}
			else
			{
				Debug.Log ("Cancel purchase");
			}
		});
	}

	public void ClickedUnlockFlamePrincess()
	{
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopPurchaseCharacter (CharacterName.FlamePrincess, delegate(bool confirmed) {
			if(confirmed){
				int flamePrincessUnlockCost = Unlocks.GetUnlockCostForCharacter(CharacterName.FlamePrincess);
				if (Unlocks.CanAfford (flamePrincessUnlockCost))
				{
					Unlocks.RemoveCoinsFromBank(flamePrincessUnlockCost);
					Unlocks.AddToCharactersUnlocked(CharacterName.FlamePrincess);				
					UpdateCharacterLevels();
				}
				else
				{
					GameObject popupBuyCoins = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
					popupBuyCoins.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
				}
			}
			else
			{
				Debug.Log ("Cancel purchase");
			}
		});	
	}
}
