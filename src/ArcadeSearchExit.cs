/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;

public class ArcadeSearchExit : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
