/*
 * Finds the scene object named "Up Arrow" on Awake and keeps a reference to it.
 */
using UnityEngine;

public class Climbable : MonoBehaviour {
//contains up arrow indicator

	private GameObject upArrow;

	public void Awake () {
		this.upArrow = GameObject.Find( "Up Arrow" );
	}

}
