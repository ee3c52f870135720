/*
 * Shows a thumbs-up for the current level that reflects and toggles the logged-in player's like
 * through the level record. After each toggle it keeps the menu's like count label in step.
 */
using UnityEngine;

public class PPWorldLike : MonoBehaviour
{
	public UISprite likeThumb;
	public UILabel likeCountLabel;
	public UILevelDetails menuController;
	private int likeCount;
	public bool isActive;
	
	#region Overrides

	void Awake() {

		gameObject.GetComponent<UIWidget>().depth = 20;
		isActive = false;
	}
	
	void OnEnable() {

		isActive = false;

		// For a logged-out player only isActive is reset; the thumb sprite is left as it was.
		if (AppStateManager.loggedInUserID == null) {
			return;
		}
		if (menuController != null) {
			isActive = menuController.record.likedIt;
			if (isActive) {
				Activate();
			} else {
				Deactivate();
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

		menuController.record.Like(delegate(bool likeStatus) {
			if (likeStatus == true) {
				if (!isActive) {
					Activate();
				} else {
					Deactivate();
				}
			}

			// The count is redrawn from the record whether or not the like call reported success.
			menuController.likeCount.text = menuController.record.worldLikeCount.ToString();
		});
	}
	
	void Activate() {
		likeThumb.spriteName = "like_filled";
		isActive = true;
	}
	void Deactivate() {
		likeThumb.spriteName = "like_empty";
		isActive = false;
	}
	#endregion
}
