/*
 * Stand-in for NGUI's UIRect, the base of widgets and panels: an alpha and an anchor call. Anchors
 * are layout, so SetAnchor changes nothing. Only the members the game calls.
 */
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public void SetAnchor(GameObject go)
	{
	}

	public void SetAnchor(Transform t)
	{
	}
}
