/*
 * Tags a menu button with a UserController mode; it has no behaviour of its own.
 */
using UnityEngine;

public class UIMenuButton : MonoBehaviour {

    public UserController.UserMode buttonMode;
    
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
