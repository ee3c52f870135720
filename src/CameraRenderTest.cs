/*
 * Hides the game and UI cameras at start; a broadcast "SwitchToGame" message turns them back on
 * and turns the title screen camera off.
 */
using UnityEngine;

public class CameraRenderTest : MonoBehaviour
{
	GameObject mainCamera;
	GameObject uiCamera;
	GameObject titleCamera;

	void Start()
	{
		mainCamera = GameObject.FindWithTag("MainCamera");
		uiCamera = GameObject.FindWithTag("UICamera");
		titleCamera = GameObject.Find("titleScreen_camera");

		mainCamera.SetActive(false);
		uiCamera.SetActive(false);

		Messenger.AddListener("SwitchToGame", SwitchToGame);
	}

	void SwitchToGame()
	{
		mainCamera.SetActive(true);
		uiCamera.SetActive(true);
		
		titleCamera.SetActive(false);
	}
}
