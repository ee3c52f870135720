/*
 * Touches an Android Java class on wake, then loads the GameInit scene.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		using (new AndroidJavaClass("com.turner.pelvanixadventuretime.DummyActivity")) {
		}
		Application.LoadLevel ("GameInit");
	}
}
