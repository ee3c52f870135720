/*
 * Switches its own object off in Awake on every platform but iOS.
 */
using UnityEngine;

public class iOSOnly : MonoBehaviour {
	void Awake()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			gameObject.SetActive(false);
		}
	}
}
