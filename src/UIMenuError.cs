/*
 * Holds the title, message label and dismiss button of an error panel.
 */
using UnityEngine;

public class UIMenuError : MonoBehaviour {

	public UILabel title;
	public UILabel message;
	public GameObject uiButtonDismiss;
}
