/*
 * Component with empty Start and Update and no behaviour.
 */
using UnityEngine;

public class Inventroy : MonoBehaviour {

	// Use this for initialization
	
	void Start () {
		
	
	
	}
	
	// Update is called once per frame
	void Update () {
		

	
	}
}
