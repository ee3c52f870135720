/*
 * Places a hero pickup on a level tile and lets the player buy heroes that are still locked. A tap
 * opens the hero drawer. DrawerItemSelected maps the chosen hero to a character and applies it
 * only if that character is unlocked. Otherwise it shows a purchase popup, and a confirmed,
 * affordable purchase deducts coins, unlocks the character and calls DrawerItemSelected again with
 * the same message.
 */
using UnityEngine;
using System.Collections.Generic;
using HAN;

public class PPEditorTileHero : PPEditorTile {

	public HeroType hero;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void gameObjectPressed(GameObject sender) {
		
		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerHeroes(gameObject);
	}
	
	void DrawerItemSelected(string message) {
		
		HeroType newHeroType = (HeroType)int.Parse(message);
		CharacterName targetCharacter = LevelBuilder.HeroCharacterHANToMireNix(newHeroType);
		
		if (Unlocks.HasUnlockedCharacter(targetCharacter)) {
			// The same Cantor pairing key as the other tiles. For column 1 and row 1: (2*3)/2 + 1
			// = 4.
			int locationID = (this.location.column + this.location.row)*(this.location.column + this.location.row + 1)/2 + this.location.row;
			pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[this.sheetID].Remove(locationID);
			pageControllerComponent.editorBuilder.configManager.AddHeroToSheet(this.sheetID, this.location, transform.localPosition, newHeroType);
			
			pageControllerComponent.project.SetHeroPickup (sheetID, location, newHeroType);
			hero = newHeroType;
			
			Debug.Log("HERO: " + hero);
			
			UpdateDisplay();
			
		} else {
			// NGUI input stays off while the popup is open, and the callback turns it back on for
			// every answer.
			pageControllerComponent.SetNGUIInputActive(false);
			
			GameObject popup = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
			popup.GetComponent<MessagePopUp>().PopPurchaseCharacter(
				targetCharacter, 
				delegate(bool confirmed) {
					pageControllerComponent.SetNGUIInputActive(true);
					
					if (confirmed) {
						int cost = Unlocks.GetUnlockCostForCharacter(targetCharacter);
						
						if (Unlocks.CanAfford(cost)) {
							Unlocks.RemoveCoinsFromBank(cost);
							// Once the character is unlocked, the recursive call below takes the
							// unlocked branch and applies the pickup.
							Unlocks.AddToCharactersUnlocked(targetCharacter);
							
							//The player has unlocked the character. Call this method again to set things
							//in motion now that it is unlocked.
							DrawerItemSelected(message);
							
						} else {
							GameObject notEnoughPanel = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
							notEnoughPanel.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
							
							// Refreshes the hero drawer after a declined or unaffordable purchase.
							pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().UpdateDrawerHeroes(gameObject);
						}
					}
					// cancel button pressed
					else {
						pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().UpdateDrawerHeroes(gameObject);
					}
				});
		}
		
		// Plays on every call, so a completed purchase plays it again during the recursive call.
		PPSoundManager.instance.PlaySound("button2");
	}
}
