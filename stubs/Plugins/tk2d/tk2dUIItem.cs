/*
 * Stand-in for 2D Toolkit's tk2dUIItem: a button. There are no touches, so it is pressed only
 * through SimulateClick, which raises OnDown, OnUp, OnClick and OnRelease in the order of a tap.
 * Only the members the game calls.
 */
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;

	public void SimulateClick()
	{
		if (OnDown != null)
			OnDown();
		if (OnUp != null)
			OnUp();
		if (OnClick != null)
			OnClick();
		if (OnRelease != null)
			OnRelease();
	}
}
