/*
 * Hides the avatar edit button unless the profile shown belongs to the signed-in player.
 */
using UnityEngine;

public class AvatarEditButton : MonoBehaviour 
{
	public UserController userController;
	// Use this for initialization
	void Start () 
	{
		if (!userController.isLoggedInUser)
		{
			gameObject.SetActive (false);
		}
		
	}
}
