/*
 * Stand-in for NGUI's UIButtonColor and UIButton: the button keeps its state, and an enabled
 * button runs its onClick callbacks when it gets the OnClick message (UICamera.Click sends it).
 * Nothing is tinted. Only the members the game calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public State state;

	public void SetState(State newState, bool instant)
	{
		state = newState;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
