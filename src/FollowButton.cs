/*
 * Switches between a follow button and a checkmark for the user in detailsController. Awake picks
 * one from the record's followedIt flag. Start hides the button for guests and on the player's own
 * profile. followUser swaps to the checkmark after a saved follow.
 */
using UnityEngine;

public class FollowButton : MonoBehaviour 
{
	public UserDetails detailsController;

	public GameObject bigButton;
	public BoxCollider bigCollider;

	public GameObject checkButton;

	private bool followed;


	void Awake () 
	{
		followed = detailsController.userRecord.followedIt;
		if (bigButton != null && checkButton != null) 
		{
			if (followed == false)
			{
				checkButton.SetActive(false);
				// Scale is zeroed too, and toggleButton restores it to one when showing.
				checkButton.transform.localScale = new Vector3(0f, 0f, 0f);
				// Guests get an unclickable button, which Start also deactivates.
				if (AppStateManager.loggedInUserID == null && bigCollider != null)
					bigCollider.enabled = false;
			} 

			else 
			{
				bigButton.SetActive(false);
				bigButton.transform.localScale = new Vector3(0f, 0f, 0f);
			}
		}

	}
	
	void Start () 
	{
		if (detailsController.userController.isLoggedInUser)
		{
			bigButton.GetComponentInChildren<UISprite>().alpha = 0f;
			bigCollider.enabled = false;
		}

		// Matching ids mean the player is viewing their own profile.
		if (AppStateManager.loggedInUserID == detailsController.userRecord._id)
				bigButton.SetActive(false);
		if (AppStateManager.loggedInUserID == null)
			bigButton.SetActive(false);
	}

	private void toggleButton(bool isFollowed)
	{
		if (bigButton == null || checkButton == null) return;
		
		if (isFollowed == false)
		{
			checkButton.SetActive(false);
			checkButton.transform.localScale = new Vector3(0f, 0f, 0f);
			bigButton.SetActive(true);
			bigButton.transform.localScale = new Vector3(1f, 1f, 1f);
		} 

		else 
		{
			bigButton.SetActive(false);
			bigButton.transform.localScale = new Vector3(0f, 0f, 0f);
			checkButton.SetActive(true);
			checkButton.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void followUser()
	{	
		detailsController.userRecord.Follow((bool saved) =>
		{
			if(!saved) 
			{ 
				// On a failed save, both objects stay as they were.
				return;
			}

			// Reads followedIt back from the record instead of assuming true.
			toggleButton(detailsController.userRecord.followedIt);
		});
	}

}
