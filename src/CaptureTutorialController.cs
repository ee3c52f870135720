/*
 * Applies the current language font to this object's labels when it starts.
 */
using UnityEngine;

public class CaptureTutorialController : MonoBehaviour {

	// Use this for initialization
	void Start () {

		PPLanguage.updateParentFont(gameObject);
				
	}

}
