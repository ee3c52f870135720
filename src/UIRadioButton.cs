/*
 * Holds the ID string that UIRadioGroup.SwitchMode matches on to pick a report mode.
 */
using UnityEngine;

public class UIRadioButton : MonoBehaviour {
	public string ID;
	public UIRadioGroup radioGroup;
}//class
