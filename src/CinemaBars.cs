/*
 * Slides one letterbox bar between its starting local position and a fixed on-screen height,
 * turning its renderer on before sliding in and off after sliding out. Each slide is a coroutine
 * that eases with smoothstep over a given number of seconds of scaled time.
 */
using UnityEngine;
using System.Collections;

public class CinemaBars : MonoBehaviour 
{
	/// <summary>
	/// should always be placed on the nested UI name in the layout;
	/// </summary>
	
	public bool movingUpOrDown;
	/// <summary>
	/// Starting local position, saved in Start, which the bar returns to when hidden.
	/// </summary>
	private Vector3 idleLocalPosition;
	private Vector3 onScreenLocalPosition;
	private float currentLerp;
	private float lerpTime;
	
	private Controls controls;

    void Awake()
    {
        controls = Controls.manager;
    }

    void Start() 
    {
		idleLocalPosition = transform.localPosition; // save off this local position so we get the offset

		// movingUpOrDown true puts the on-screen position at local y -0.875, and false puts it at
		// 0.875; x and z keep their starting values.
		if(movingUpOrDown)
		{
        	onScreenLocalPosition = new Vector3(transform.localPosition.x, -0.875f, transform.localPosition.z); // down
		}
		else
		{
        	onScreenLocalPosition = new Vector3(transform.localPosition.x, 0.875f, transform.localPosition.z); // up
		}
	}

	/// <summary>
	/// Sequence run through GameHUD: after 3 seconds it shows the bars over half a second, disables
	/// controls and fades the UI out, then after another 3 seconds reverses all three.
	/// </summary>
	private IEnumerator Test()
	{
		yield return new WaitForSeconds(3f);
		Debug.Log("Showing cinema bars");

		GameHUD.manager.ShowCinemaBars(0.5f);
		Controls.manager.DisableAllControls();
		GameHUD.manager.CallFadeOutAllUI();
		
		yield return new WaitForSeconds(3f);

		GameHUD.manager.HideCinemaBars(0.5f);
		Controls.manager.EnableAllControls();
		GameHUD.manager.CallFadeInAllUI();
	}

    public void ShowCinemaBars(float t = 1)
    {
		renderer.enabled = true;
		StartCoroutine(ShowingCinemaBars(t));
    }

    private IEnumerator ShowingCinemaBars(float time)
    {
        float t = 0f;
		currentLerp = 0;
		lerpTime = time;

		// used to lerp the position of the object
        while(t < 1f)
        {
			currentLerp += EnhancedTime.DeltaTimeScaled;   
            // Clamping to lerpTime makes the last step land exactly at t 1, which ends the loop on
            // the target position.
            if(currentLerp >= lerpTime)
            {
                currentLerp = lerpTime;
            }
            
            t = currentLerp / lerpTime;
            t = t * t * (3f - 2f * t);
            
			transform.localPosition = Vector3.Lerp(idleLocalPosition, onScreenLocalPosition, t);
            
            yield return null;
        }
    }

    public void HideCinemaBars(float t = 1)
    {
		StartCoroutine(HidingCinemaBars(t));
    }

    private IEnumerator HidingCinemaBars(float time)
    {
        float t = 0;
		currentLerp = 0;
		lerpTime = time;

		// used to lerp the position of the object
        while(t < 1)
        {
			currentLerp += EnhancedTime.DeltaTimeScaled;   
            if(currentLerp >= lerpTime)
            {
                currentLerp = lerpTime;
            }
            
            t = currentLerp / lerpTime;
            t = t * t * (3f - 2f * t);
            
			transform.localPosition = Vector3.Lerp(onScreenLocalPosition, idleLocalPosition, t);
            
            yield return null;
        }

		// The renderer is turned off only once the bar is back at its idle position.
		renderer.enabled = false;
    }
}
