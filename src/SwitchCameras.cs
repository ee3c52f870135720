/*
 * Debug toggle, driven by the S key, that switches the game camera between drawing to the screen
 * and drawing into a render texture shown by a separate book camera. The mode field, the book
 * camera's active state and currentCamera are always changed together.
 */
using UnityEngine;

public class SwitchCameras : MonoBehaviour {

	public CameraMode cameraMode;
	public RenderTexture bookTexture;
	
	public string currentCamera;
	
	private Camera bookCamera;
	private Camera gameCamera;
	
	public enum CameraMode {BookMode, GameMode};

	// Use this for initialization
	void Start () {
		bookCamera = GameObject.Find("BookCamera").GetComponent<Camera>();
		gameCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		
		// Start forces game mode whatever the inspector value was, so the mode and the cameras
		// agree from the first frame.
		cameraMode = CameraMode.GameMode;
		SwitchToGame();
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
			ToggleCameraMode();
		}
	}
	
	public void ToggleCameraMode()
	{
		if(cameraMode == CameraMode.BookMode)
		{
			cameraMode = CameraMode.GameMode;
			SwitchToGame();
		}
		else if (cameraMode == CameraMode.GameMode)
		{
			cameraMode = CameraMode.BookMode;
			SwitchToBook();
		}
	}
	
	void SwitchToGame()
	{
		bookCamera.gameObject.SetActive(false);
		// Clearing the target texture sends the game camera's output back to the screen.
		gameCamera.targetTexture = null;
		currentCamera = gameCamera.name;
	}
	
	void SwitchToBook()
	{
		bookCamera.gameObject.SetActive(true);
		// In book mode the game view is rendered into bookTexture instead of the screen.
		gameCamera.targetTexture = bookTexture;
		currentCamera = bookCamera.name;
	}
}
