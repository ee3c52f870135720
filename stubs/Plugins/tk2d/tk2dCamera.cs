/*
 * Stand-in for 2D Toolkit's tk2dCamera: keeps its zoom, native resolution and resolution
 * overrides. The screen camera is the Camera on the same object, and the screen extents are its
 * orthographic view at the current zoom, centred on the camera. Only the members the game calls.
 */
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
	public int nativeResolutionWidth;
	public int nativeResolutionHeight;
	public tk2dCameraResolutionOverride[] resolutionOverride = new tk2dCameraResolutionOverride[0];

	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public Rect ScreenExtents
	{
		get
		{
			Camera screenCamera = ScreenCamera;
			if (screenCamera == null)
				return new Rect(0f, 0f, 0f, 0f);
			float height = 2f * screenCamera.orthographicSize / ZoomFactor;
			float width = height * screenCamera.aspect;
			return new Rect(-width / 2f, -height / 2f, width, height);
		}
	}
}
