/*
 * Makes an object bob up and down in local Y with a coroutine that eases from a base height to one
 * unit away from it, then reverses direction at each end. Start activates it and records the
 * original height, which Deactivate restores. Enabling and disabling the component restart and
 * stop the coroutine, and also register it with ObjectLookup.manager.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// This attaches bobbing to the transform it's on.
/// </summary>
public class Bob : MonoBehaviour
{
    private float t;
    public float speed = 1;
    private float direction = 1;
    private float savedY;
    private float amount;
    private float originalY;
    private bool activated = false;

	void OnEnable()
	{
        if (ObjectLookup.manager != null)
        {
		    ObjectLookup.manager.RegisterObject(this);
        }

		if(activated)
		{
            SetIsActive(true);
		}
	}

	void OnDisable()
	{
        if (ObjectLookup.manager != null)
        {
		    ObjectLookup.manager.UnRegisterObject(this);
        }

        if (activated)
        {
            SetIsActive(false);
        }
	}

    public void Start()
    {
        Activate();
    }

	/// <summary>
	/// Activate to start the bobbing.
    /// </summary>
    public void Activate()
    {
		// The guard turns repeated calls into no-ops once the heights have been recorded.
		if(!activated)
		{
        	activated = true;
        	direction = 1;
        	originalY = transform.localPosition.y;

        	// save off current transform y so that we can use their y offset of their transform
        	savedY = transform.localPosition.y;
        	this.transform.SetLocalY(savedY);

			SetIsActive(true);
		}
    }
    
    /// <summary>
    /// Deactivates the bobbing.
    /// </summary>
    public void Deactivate()
    {
        if(this.transform != null)
        {
            this.transform.SetLocalY(originalY);
        }

        t = 0;
        direction = 1;
        SetIsActive(false);
    }
    
    /// <summary>
    /// This function handles the actual Y manipulation in a Hermite curve pattern.
    /// </summary>
    private IEnumerator Bobbing()
    {
        while (true)
        {
            // Each half swing lasts 1/speed seconds. At its end the base moves to the current
            // height and the direction flips, so from base 2 with direction 1 it eases up to about
            // 3, then back toward 2.
            if (t >= 1)
            {
                t = 0;
                direction = -direction;
                savedY = transform.localPosition.y;
            }

            amount = Mathfx.Hermite(0.0f, 1.0f, t);
            transform.SetLocalY(savedY + (amount * direction));

            t += Time.deltaTime * speed;

            yield return new WaitForEndOfFrame();
        }
    }

	public void SetIsActive(bool value)
	{
		if(value == false)
		{
			StopCoroutine("Bobbing");
		}
		else if(value == true)
		{
			// Stopping before starting keeps at most one Bobbing coroutine running.
			StopCoroutine("Bobbing");
			StartCoroutine("Bobbing");
		}
	}
}
