/*
 * Result entry whose Name setter accepts a value but stores or shows nothing.
 */
using UnityEngine;
using SimpleJSON;

public class UIArcadeWorldResult : MonoBehaviour {
	
	// Use this for initialization

	public string Name {
		set {
		}
	}

}
