/*
 * Top toolbar with a back button that loads Home and a guide button that toggles a guide menu. The
 * back button is hidden when the Home level is already loaded. Each guide press flips
 * guideSelected, colours the guide label light blue when selected and white otherwise, then calls
 * toggleMenu.
 */
using UnityEngine;

public class UITopToolbar : MonoBehaviour {
	public GameObject buttonBack;
	public GameObject buttonGuide;
	public GameObject menuGuide;
	
	public bool guideSelected;
	// Use this for initialization
	
	void Awake () {
		if (Application.loadedLevelName == "Home") {
			NGUITools.SetActive(buttonBack, false);
		}
		UIEventListener.Get(buttonBack).onClick += this.BackButtonPressed;
		UIEventListener.Get(buttonGuide).onClick += this.GuideButtonPressed;
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void BackButtonPressed(GameObject sender) {
		Application.LoadLevel("Home");
	}
	
	void GuideButtonPressed(GameObject sender) {
		
		// Flips the flag; this must come before ToggleLabelHighlight, which reads it.
		if (!guideSelected) {
			guideSelected = true;
		} else {
			guideSelected = false;
		}
		ToggleLabelHighlight(buttonGuide);
		menuGuide.GetComponent<UIMenuGuide>().toggleMenu();
	}
	void ToggleLabelHighlight(GameObject button) {
		UILabel label = button.GetComponent<UILabel>();
		if (guideSelected) {
			label.color = new Color(102f/255f, 217f/255f, 1);
		} else {
			label.color = new Color(1,1,1);
		}
	} 

	
}
