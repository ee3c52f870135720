/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;

public class ArcadeSearchButton : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
