/*
 * Asks MyProjectsController to dismiss this settings menu when Escape is pressed, and skips the
 * call if no controller is assigned.
 */
using UnityEngine;

public class SettingsContainer : MonoBehaviour 
{
	public MyProjectsController myProjectsController;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape) && myProjectsController != null)
        {
			myProjectsController.DismissSettingsMenu(gameObject);
        }
	}
}
