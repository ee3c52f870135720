/*
 * Builds a scrollable column of upgrade buttons for one character, one per upgrade level, each
 * cloned from a prototype under scrollerContainer. The list is rebuilt on enable, on Start and
 * whenever Unlocks raises PurchasedItem. Each rebuild destroys the active buttons and lays them
 * out again from the Unlocks data.
 */
using UnityEngine;
using System;

public class CharacterUpgrade : MonoBehaviour
{
	public CharacterName character;
	public Transform scrollerContainer;
	public GameObject upgradeButtonPrototype;

#region MonoBehaviour functions
	void OnEnable ()
	{
		Unlocks.PurchasedItem += RefreshUpgradeButtons;
		RefreshUpgradeButtons();
	}

	void OnDisable ()
	{
		Unlocks.PurchasedItem -= RefreshUpgradeButtons;
	}

	void Start()
	{
		RefreshUpgradeButtons();
	}
#endregion

	void LayoutPlayerUpgradeButtons ()
	{		
		float paddingFactor = 1.1f;
		int maxUpgradeLevelForCharacter = Unlocks.MaxUpgradeLevelForCharacter( this.character );
		int characterLevel = Unlocks.GetLevelForCharacter( this.character );
		
		float contentLength = 0;
		
		// Each button's state comes from comparing its index with the character's level: at level
		// 2 of 4, buttons 0 and 1 show as owned, button 2 shows its upgrade text and cost, and
		// button 3 shows as locked. A character not yet unlocked gets every button locked, except
		// the one character the check exempts.
		for(int i = 0; i < maxUpgradeLevelForCharacter; i++) {
			
			GameObject button = Instantiate( this.upgradeButtonPrototype ) as GameObject;
			button.SetActive( true );
			button.transform.parent = scrollerContainer;
			// Buttons step 1.1 units downward, so three buttons sit at y 0, -1.1 and -2.2.
			button.transform.localPosition = new Vector3( 0, - ( i * paddingFactor ), 1.8f);
			button.transform.localRotation = Quaternion.identity;
			
			UpgradeButton upgradeButton	= button.GetComponent<UpgradeButton>();
			upgradeButton.parentCharacterUpgrade = this;
			upgradeButton.character = this.character;
			
			if( !Unlocks.HasUnlockedCharacter( this.character ) && this.character != CharacterName.Finn ) {
				upgradeButton.lockedGroup.SetActive( true );
				
			} else {
				
				if( characterLevel == i ) {
					//show just the yellow highlighted button
					upgradeButton.lockedGroupCurrent.SetActive( true );
					upgradeButton.lockedTextCurrent.text = Unlocks.GetUpgradeTextForCharacterLevel( character, i ).ToUpper();
					upgradeButton.costAmount = Unlocks.GetUpgradeCostForCharacterLevel( character, i );
					upgradeButton.costText.text = upgradeButton.costAmount.ToString ();
				}

				if( characterLevel < i ) {
					//show the next upgrade button
					
					upgradeButton.lockedGroup.SetActive( true );
				}

				if( characterLevel > i ) {
					//show the already owned button
					
					upgradeButton.lockedGroupCurrent.SetActive( false );
					upgradeButton.unlockedGroup.SetActive( true );
					upgradeButton.unlockedText.text = Unlocks.GetUpgradeTextForCharacterLevel(character, i ).ToUpper();
				}
			}
			
			// The scroll area's content length grows by 0.7 per button, so three buttons give 2.1.
			contentLength += 0.7f;
		}

		scrollerContainer.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = contentLength;
	}

	/// <summary>
	/// Refreshes the upgrade buttons. Called when buy an upgrade.
	/// </summary>
	public void RefreshUpgradeButtons ()
	{
		//destroy the prior current group, then re-create it
		foreach( Transform t in scrollerContainer.transform ) {
			// Only active children are destroyed, so an inactive prototype kept under the
			// container survives, while clones, which are set active when created, are removed on
			// the next refresh.
			if( t.gameObject.activeSelf == true ) {
				Destroy( t.gameObject );
			}
		}
		LayoutPlayerUpgradeButtons ();	
	}
}
