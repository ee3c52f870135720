/*
 * On click, shrinks and fades its own object over a tenth of a second, then destroys the object of
 * the first PPUserMenu found under "Window".
 */
using UnityEngine;

public class PPUserMenuDismiss : MonoBehaviour 
{
	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick += CloseButtonPressed;
	}

    private void CloseButtonPressed(GameObject sender)
    {
		TweenScale.Begin(gameObject, 0.1f, new Vector3(0f, 0f, 0f));
		TweenAlpha.Begin(gameObject, 0.1f, 0f);
		
		GameObject window = GameObject.Find("Window");
		GameObject userMenu = window.GetComponentInChildren<PPUserMenu>().gameObject;
		Destroy (userMenu);
	}
}
