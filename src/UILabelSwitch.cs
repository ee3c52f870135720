/*
 * Caches its own UILabel in Awake; Switch only writes a log line.
 */
using UnityEngine;

public class UILabelSwitch : MonoBehaviour {

	public UILabel label;

	// Use this for initialization

	void Awake () {
		label = GetComponent<UILabel>();
	}

	void Switch () {
		Debug.Log("Label Switched");
	}
}
