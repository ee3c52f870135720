/*
 * Keeps objectToDestroy from the inspector, but its OnClick handler is empty, so a click has no
 * effect.
 */
using UnityEngine;

public class UIButtonDismiss : MonoBehaviour {
	public GameObject objectToDestroy;
	
	// Use this for initialization
	
	void OnClick() {
	}
}
