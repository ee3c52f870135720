/*
 * Debug panel that steps the main tk2dCamera's zoom factor up or down from four child buttons and
 * shows the current value in a child text mesh. Start finds the children by name and finds the
 * camera by its MainCamera tag. It then shows the starting zoom before subscribing each button's
 * press event.
 */
using UnityEngine;

public class DebugCameraZoom : MonoBehaviour
{
	tk2dUIItem subtractBtn;
	tk2dUIItem addBtn;
	tk2dUIItem subtractFineBtn;
	tk2dUIItem addFineBtn;

	tk2dCamera mainCamera;
	tk2dTextMesh currentZoomText;

	// Use this for initialization
	void Start ()
	{
		subtractBtn = transform.FindChild("Subtract").GetComponent<tk2dUIItem>();
		addBtn = transform.FindChild("Add").GetComponent<tk2dUIItem>();
		subtractFineBtn = transform.FindChild("SubtractFine").GetComponent<tk2dUIItem>();
		addFineBtn = transform.FindChild("AddFine").GetComponent<tk2dUIItem>();
		currentZoomText = transform.FindChild("CurrentZoom").GetComponent<tk2dTextMesh>();

		mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<tk2dCamera>();

		UpdateZoomText();

		subtractBtn.OnDown += SubtractButtonPressed;
		addBtn.OnDown += AddButtonPressed;
		subtractFineBtn.OnDown += SubtractFineButtonPressed;
		addFineBtn.OnDown += AddFineButtonPressed;
	}

	void SubtractButtonPressed() 
	{
		// Coarse buttons change the zoom by 0.1 and fine buttons by 0.01; for example, two coarse
		// presses and one fine press up from 1.0 give 1.21.
		mainCamera.ZoomFactor -= 0.1f;
		UpdateZoomText();
	}

	void AddButtonPressed()
	{
		mainCamera.ZoomFactor += 0.1f;
		UpdateZoomText();		
	}

	void SubtractFineButtonPressed()
	{
		mainCamera.ZoomFactor -= 0.01f;
		UpdateZoomText();
	}

	void AddFineButtonPressed()
	{
		mainCamera.ZoomFactor += 0.01f;
		UpdateZoomText();
	}

	void UpdateZoomText()
	{
		// Every handler calls this after its change, so the label always shows the camera's
		// current value.
		currentZoomText.text = "ZOOM FACTOR:\n" + mainCamera.ZoomFactor.ToString();
	}
}
