/*
 * Pauses an object while it is well outside the main camera's view and resumes it when it comes
 * back. It does this by toggling the listed scripts and objects and by freezing and restoring its
 * Rigidbody2D velocity. Checks are staggered so that many instances do not all test visibility on
 * the same frame.
 */
using UnityEngine;

public class RenderCheck : MonoBehaviour {
	
	public UnityEngine.MonoBehaviour[] ScriptObjectsToDisable;
	public GameObject[] GameObjectsToDisable;
	/// <summary>
	/// Viewport coordinates run from 0 to 1 across the screen, so the default range keeps objects
	/// active up to 20% of the screen's width or height beyond each edge.
	/// </summary>
	public Vector2 renderRange = new Vector2(-0.2f, 1.2f);
	
	private Vector2 previousVelocity;
	private bool disabled;
	private float lastCheck;
	private int checkIndex;
	static int totalIndex;

	void Start()
	{
		checkIndex = totalIndex++;
		// Indices run from 0 to 16 and then start over, spreading instances across 17 check
		// intervals.
		if(totalIndex > 16) totalIndex = 0;
	}
	
	void Update () {
		// An object with checkIndex 5 checks about every 0.08 seconds, while index 0 checks every
		// frame.
		if(Time.time - lastCheck > (0.016f * checkIndex))
		{
			lastCheck = Time.time;
			Vector3 screenPoint = Camera.main.WorldToViewportPoint(transform.position);
			if(screenPoint.x >= renderRange.x && screenPoint.x <= renderRange.y 
				&& screenPoint.y >= renderRange.x && screenPoint.y <= renderRange.y) 
			{
				// The disabled flag makes each change happen once per crossing of the range
				// instead of on every check.
				if(disabled)
				{
					disabled = false;
					if(ScriptObjectsToDisable != null)
					{
						foreach(UnityEngine.MonoBehaviour obj in ScriptObjectsToDisable)
						{
							if(obj != null)
							{
								obj.enabled = true;
							}
						}
					}
					if(GameObjectsToDisable != null)
					{
						foreach(GameObject obj in GameObjectsToDisable)
						{
							if(obj != null)
							{
								obj.SetActive(true);
							}
						}
					}
					if(GetComponent<Rigidbody2D>())
					{
						GetComponent<Rigidbody2D>().velocity = previousVelocity;
					}
				}
			}
			else if(!disabled)
			{
				disabled = true;
				if(ScriptObjectsToDisable != null)
				{
					foreach(UnityEngine.MonoBehaviour obj in ScriptObjectsToDisable)
					{
						if(obj != null)
						{
							obj.enabled = false;
						}
					}
				}
				if(GameObjectsToDisable != null)
				{
					foreach(GameObject obj in GameObjectsToDisable)
					{
						if(obj != null)
						{
							obj.SetActive(false);
						}
					}
				}
				if(GetComponent<Rigidbody2D>())
				{
					// Velocity is stored before being zeroed so that, on return, the body moves on
					// at the speed it had when it left.
					previousVelocity = GetComponent<Rigidbody2D>().velocity;
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
			}
		}
	}
}
