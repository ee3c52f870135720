/*
 * Maps keyboard keys onto the Controls handlers: Space acts as the B button, D as right and A as
 * left. Awake needs a scene object named Controls that carries a Controls component.
 */
using UnityEngine;

public class KeyboardControls : MonoBehaviour {

	private Controls controls;
	
	public void Awake()
	{
		controls = GameObject.Find("Controls").GetComponent<Controls>();
	}

	// Use this for initialization
	void Start () 
	{	
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Space)) { controls.OnBButtonUp(); }
		if(Input.GetKeyDown(KeyCode.Space)) { controls.OnBButtonDown(); }
		

		if (Input.GetKeyDown(KeyCode.D)) {controls.OnRightArrowDown(); }
		else if (Input.GetKeyUp(KeyCode.D)) {controls.OnRightArrowUp(); }
		

		if (Input.GetKeyDown(KeyCode.A)) { controls.OnLeftArrowDown(); }
		else if (Input.GetKeyUp(KeyCode.A)) { controls.OnLeftArrowUp(); }
	}
}
