/*
 * Draws a heart on the level details menu that shows and flips the logged-in player's favorite
 * mark for the level. Players without an account are sent to the account message mode instead.
 */
using UnityEngine;

public class PPWorldFavorite : MonoBehaviour
{
	public UISprite heart;
	public UILevelDetails menuController;
	public bool isActive;
	
	#region Overrides

	void Awake() {

		gameObject.GetComponent<UIWidget>().depth = 20;
		isActive = false;
	}
	
	void OnEnable() {

		isActive = false;
		// The heart is reset to empty first, so a logged-out player, or a missing menuController,
		// sees an empty heart.
		Deactivate();

		if (AppStateManager.loggedInUserID == null) {
			return;
		}
		if (menuController != null) {
			isActive = menuController.record.favedIt;
			if (isActive) {
				Activate();
			}
		}
	}

	void OnClick() {
		Toggle();
	}

	#endregion
	
	#region Methods
	
	void Toggle() {
		
		if (AppStateManager.loggedInUserID == null) {
			Debug.LogError("need an account");
			menuController.SwitchMenuMode(UILevelDetails.Mode.accountmessage);
			return;
		}

		menuController.record.Favorite(delegate(bool faveStatus) {
			// The icon flips only when the record reports success; on false it keeps its current
			// look.
			if (faveStatus == true) {
				if (!isActive) {
					Activate();
				} else {
					Deactivate();
				}
			}
		});
	}
	
	void Activate() {
		heart.spriteName = "favorite_filled";
		isActive = true;
	}
	void Deactivate() {
		heart.spriteName = "favorite_empty";
		isActive = false;
	}
	#endregion
}
