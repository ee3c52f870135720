/*
 * Stand-in for NGUI's UIEventListener: Get adds the listener to an object (or returns the one
 * there), and the OnClick message (UICamera.Click sends it) calls onClick with that object. Only
 * the members the game calls.
 */
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
