/*
 * Dismisses its own print menu through MyProjectsController whenever the Escape key is pressed.
 */
using UnityEngine;

public class MenuPrint : MonoBehaviour 
{
    public MyProjectsController myProjectsController;

	void Start () 
	{
	
	}
	
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            myProjectsController.PrintDismiss(gameObject);
        }
	}
}
