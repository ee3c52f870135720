/*
 * On an NGUI click, passes this object's sprite name as the chosen avatar to the registration
 * controller when it is set, otherwise to the avatar editor.
 */
using UnityEngine;

public class UIPlayerAvatar : MonoBehaviour {
    public PPRegister controller;
	public AvatarEditor editorController;
    public UISprite avatarSprite;

    void OnClick()
    {
        if(controller != null){
            controller.SwitchAvatar(gameObject.GetComponent<UISprite>().spriteName);
        }else{
			avatarSprite = gameObject.GetComponent<UISprite>();	
            editorController.SwitchAvatar(avatarSprite.spriteName);
        }
    }
}
