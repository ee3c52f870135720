/*
 * Represents one level in a room-creation list. Start loads the level's thumbnail from a local
 * file into the button's background. OnClick asks for confirmation in a pop-up before passing the
 * project ID to CreateRoom. The scroller's touch blocker stays active while the pop-up is open,
 * and either answer switches it off again.
 */
using System.Collections;
using UnityEngine;

public class ProjectButton : MonoBehaviour 
{
	public string projectID;
	public string url;
	public tk2dTextMesh projectTitle;
	public tk2dSpriteFromTexture levelBackground;
	public GameObject imageGroup;
	public CreateRoom createRoom;
	private Texture2D mTex;
	
	public void OnClick()
	{
		Debug.Log("clicked " + projectTitle.text);
		createRoom.scrollerTouchBlock.SetActive(true);
		
		GameObject popup = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popup.GetComponent<MessagePopUp>().PopCreateRoom(	projectTitle.text, 
			                                              "Choose this level", 
			                                              imageGroup,
			                                              levelBackground.renderer.sharedMaterial.mainTexture,
			                                              (confirmed) => {
				if(confirmed)
				{
					createRoom.scrollerTouchBlock.SetActive(false);
					createRoom.SelectedProjectID(projectID);
				}
				else
				{
					Debug.Log("Cancel Choose Project");
					createRoom.scrollerTouchBlock.SetActive(false);
				}
			});
	}

    private IEnumerator Start()
    {
        // Any url set in the inspector is replaced here by a file URL pointing to the project's
        // thumbnail.
        url = "file://" + HANProject.GetWorldThumb(projectID);
        WWW www = new WWW(url);

        yield return www;

        mTex = www.texture;

        if( (mTex != null) && (www.error == null) )
        {
            mTex = www.texture;
            // The texture goes onto the shared material, so every renderer using that material
            // shows it.
            levelBackground.renderer.sharedMaterial.mainTexture = mTex;
        }

        www.Dispose();
    }

    private void OnDestroy()
    {
        // The loaded texture is destroyed together with the button so it does not outlive it.
        if(mTex != null)
            Destroy(mTex);
    }
}
