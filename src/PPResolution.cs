/*
 * Records the display's current resolution, pixel count and aspect-ratio string at Awake.
 * simulateWideAspect replaces only the ratio with "16:9" and leaves the measured width and height
 * unchanged.
 */
using UnityEngine;

public class PPResolution : MonoBehaviour 
{
	public int screenWidth;
	public int screenHeight;
	public int pixelCount;
	public string aspectRatio;
	public bool simulateWideAspect;

	void Awake()
	{
		screenWidth = Screen.currentResolution.width;
		screenHeight = Screen.currentResolution.height;
		pixelCount = screenWidth * screenHeight;
		aspectRatio = PPUtil.AspectRatio(screenWidth, screenHeight);

		if(simulateWideAspect)
			SimulateWideAspect();
	}

	void SimulateWideAspect()
	{
		aspectRatio = "16:9";
	}
}
