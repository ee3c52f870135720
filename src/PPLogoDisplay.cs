/*
 * Shows the logo sprite only when the current language is English; in any other language the logo
 * is hidden and the label is shown instead.
 */
using UnityEngine;
using Language = Prime31.Localization.Language;

public class PPLogoDisplay : MonoBehaviour {

    public UILabel label;
    public UISprite logo;
	// Use this for initialization
	void Start () {
        if (Language.CurrentLanguage().ToString() != "EN")
        {
            logo.gameObject.SetActive(false);
        }
        else
        {
            label.gameObject.SetActive(false);
        }
	}
	
	
}
