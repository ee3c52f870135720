/*
 * Button that shows or hides the zoom debug object on each press, tracking the state in a flag.
 */
using UnityEngine;

public class ToggleZoomDebug : MonoBehaviour 
{
	tk2dUIItem button;
	bool onOff;
	public GameObject zoomDebugObj;

	void Start () 
	{
		button = this.GetComponent<tk2dUIItem>();
		// The flag starts false whatever the object's real state, so the first press always
		// activates it.
		onOff = false;
		button.OnDown += ToggleZoomUI;
	}

	void ToggleZoomUI()
	{
		if(onOff == true)
		{
			onOff = false;
			zoomDebugObj.SetActive(false);
		} else if(onOff == false)
		{
			onOff = true;
			zoomDebugObj.SetActive(true);
		}
	}
}
