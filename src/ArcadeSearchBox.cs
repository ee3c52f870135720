/*
 * Component with an empty Start and no other members.
 */
using UnityEngine;

public class ArcadeSearchBox : MonoBehaviour {

	void Start () {
	
	}
}
