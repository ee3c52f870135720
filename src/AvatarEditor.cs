/*
 * Slides an avatar picker panel in and out along with an overlay, previews the chosen sprite and
 * saves it to the user's record.
 */
using UnityEngine;

public class AvatarEditor : MonoBehaviour {
	
    public GameObject overLay;
	public UserRecord user;
    public UISprite newAvatar;
	public PPRegister registerController;
    public AppStateManager appStateManager;
	
    private float menuBaseX;
    private float menuOffsetX;
	

    // Use this for initialization
    void Start () {

		// Launch slides the panel to x 512 and Dismiss slides it to x 1600; both keep its current
		// y.
		menuBaseX = 512f;
        menuOffsetX = 1600;

    }

    public void SwitchAvatar(string avatarSprite)
    {

		// Only the preview changes; nothing is saved until SaveAvatar runs.
		newAvatar.spriteName = avatarSprite;
    }

    public void Launch(){
        overLay.SetActive(true); 

		TweenPosition.Begin (gameObject, 0.2f, new Vector3(menuBaseX, gameObject.transform.localPosition.y, 0));

	}


	public void hideOverlay()
	{
		overLay.SetActive(false);

	}
	
    public void Dismiss ()
    {
        TweenPosition newPosition = TweenPosition.Begin (gameObject, 0.2f, new Vector3(menuOffsetX, gameObject.transform.localPosition.y, 0));

		hideOverlay();
    }


	
	public void SaveAvatar ()
    {
        string avatarKey = newAvatar.spriteName;
        PPRegister.Avatar userAvatar = registerController.deriveAvatar(avatarKey);
        // Only _id and userAvatar are sent, built from the previewed sprite name.
        string json = @"{""_id"": """ + user._id + @""", ""userAvatar"": """ + userAvatar + @"""}";

        StartCoroutine (ArcadeUser.SaveUser (json, (UserRecord obj) =>  {
            // After the save returns, the menu goes back to the user details view.
            GetComponent<PPRegister>().controller.SwitchMenuMode(PPUserMenu.Mode.UserDetails);
	    }));
    }
}
