/*
 * Sets which power-up a level tile holds and lets the player buy power-ups that are still locked.
 * A tap opens the power-up drawer. An unlocked choice updates the config entry and every sheet
 * power-up at this column and row. A locked one shows a purchase popup that, when confirmed and
 * affordable, spends coins, unlocks the power-up and runs DrawerItemSelected again.
 */
using UnityEngine;
using System.Collections.Generic;
using HAN;

public class PPEditorTilePowerUp : PPEditorTile {

	public PowerUpType powerUpType;
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void gameObjectPressed(GameObject sender) {

		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerPowerUps(gameObject);
	}

	void DrawerItemSelected(string message) {

		PowerUpType newPowerUpType = (PowerUpType)int.Parse(message);
		Collectables targetCollectible = LevelBuilder.PowerUpHANToMireNix(newPowerUpType);


		if (Unlocks.HasUnlockedPowerUp(targetCollectible)) {
			// Assigned before the config entry is rebuilt, so the new type is the one that gets
			// recorded.
			powerUpType = newPowerUpType;

			// The same Cantor pairing key as the chest, hero and key tiles.
			int locationID = (this.location.column + this.location.row)*(this.location.column + this.location.row + 1)/2 + this.location.row;
			pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[this.sheetID].Remove(locationID);
			pageControllerComponent.editorBuilder.configManager.AddPowerUpToSheet(
				this.sheetID, this.location, transform.localPosition, this.powerUpType);
			
			pageControllerComponent.project.ModifySheetWithID(this.sheetID, delegate(ref HAN.Sheet targetSheet) {
				for (int i = 0; i < targetSheet.stillFeatures.powerups.Count; i++) {
					PowerUp thePowerUp = targetSheet.stillFeatures.powerups[i];
					// Each matching entry is read out, changed and stored back into the list.
					if (thePowerUp.location.column == this.location.column
					    && thePowerUp.location.row == this.location.row) {
						thePowerUp.power = this.powerUpType;
						targetSheet.stillFeatures.powerups[i] = thePowerUp;
					}
				}			
			}, true);

			UpdateDisplay();

		} else {
			// Input stays off until the popup callback runs, whatever the answer.
			pageControllerComponent.SetNGUIInputActive(false);

			GameObject popup = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
			popup.GetComponent<MessagePopUp>().PopUpPurchasePowerUp(
				targetCollectible,
				delegate(bool confirmed) {

					pageControllerComponent.SetNGUIInputActive(true);

					if (confirmed) {
						int cost = Unlocks.GetCostForPowerUp(targetCollectible);
						
						if (Unlocks.CanAfford(cost)) {
							Unlocks.RemoveCoinsFromBank(cost);
							// After unlocking, the recursive call below takes the unlocked branch
							// with the same message.
							Unlocks.UnlockPowerUp(targetCollectible);
							
							//The player has unlocked the power-up. Call this method again to set things
							//in motion now that it is unlocked.
							DrawerItemSelected(message);
							
						} else {
							GameObject notEnoughPanel = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
							notEnoughPanel.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
							
							// Refreshes the power-up drawer when the coins fall short, and on
							// cancel below.
							pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().UpdateDrawerPowerUps(gameObject);
						}
					} else {
						//cancel purchase
						pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().UpdateDrawerPowerUps(gameObject);
					}
				});
		}
	}
}
