/*
 * Sends a player already grabbed by rootPortal onward when it enters this trigger.
 */
using UnityEngine;

public class PortalTrigger : MonoBehaviour {

	Transform exitPortal;
	public PortalAT rootPortal;

	/// <summary>
	/// Static and shared by every portal: while true, entries are ignored and pulling waits; any
	/// trigger exit clears it.
	/// </summary>
	public static bool ignoreFirstTouch = false;

	void Start()
	{
		if(rootPortal)
		{
			exitPortal = rootPortal.exitPortal;
		}
	}


	void OnTriggerExit2D(Collider2D col)
	{
		if(ignoreFirstTouch)
		{
			ignoreFirstTouch = false;
			return;
		}
	}
	
	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag != "Player")
		{
			return;
		}
		if(ignoreFirstTouch)
		{
			return;
		}
		if(rootPortal.grabbedObjList.Contains(col))
		{
			rootPortal.StartSendingToPortal(col.gameObject);
		}
	}
}
