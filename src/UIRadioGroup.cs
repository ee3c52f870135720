/*
 * Radio group for choosing a report reason. Awake clears every button in radioButtons, fills the
 * offensive one as the default and hooks up the three buttons. A press clears all sprites, sends
 * the button's UIRadioButton ID to PPReportGame, then fills the pressed button.
 */
using UnityEngine;

public class UIRadioGroup : MonoBehaviour {
	
	public GameObject[] radioButtons;
	public GameObject uiRadioOffensive;
	public GameObject uiRadioBroken;
	public GameObject uiRadioOther;
	
	public PPReportGame menuController;

	void Awake() {
		Reset();
		// This only draws the default as filled. It does not call SwitchMode, so the report's mode
		// is left as it is.
		uiRadioOffensive.GetComponentInChildren<UISprite>().spriteName = "ui_radio_filled";
		UIEventListener.Get(uiRadioOffensive).onClick += this.RadioButtonPressed;
		UIEventListener.Get(uiRadioBroken).onClick += this.RadioButtonPressed;
		UIEventListener.Get(uiRadioOther).onClick += this.RadioButtonPressed;
	}

	void Reset() {
		foreach(var radioButton in radioButtons) {
			radioButton.GetComponentInChildren<UISprite>().spriteName = "ui_radio";
		}
	}

	
	void RadioButtonPressed(GameObject sender) {
		Debug.Log(sender);
		SwitchRadioButton(sender);
	}

	/// <summary>
	/// Each button must carry a UIRadioButton and a child UISprite. Clearing first leaves exactly
	/// one button filled.
	/// </summary>
	public void SwitchRadioButton(GameObject radioButton) {
			Reset();
		SwitchMode(radioButton.GetComponent<UIRadioButton>().ID);
		radioButton.GetComponentInChildren<UISprite>().spriteName = "ui_radio_filled";
	}

	/// <summary>
	/// Any ID other than "offensive", "broken" or "other" leaves the report mode unchanged, even
	/// though the pressed button is still drawn filled.
	/// </summary>
	public void SwitchMode(string id) {
		switch(id) {
			case "offensive":
				menuController.SwitchRadioMode(PPReportGame.Mode.offensive);
				break;
			case "broken":
				menuController.SwitchRadioMode(PPReportGame.Mode.broken);
				break;
			case "other":
				menuController.SwitchRadioMode(PPReportGame.Mode.other);
				break;
		}
	}

}//class
