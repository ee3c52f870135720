/*
 * Stand-in for NGUI's UIInput: keeps the typed value (shown on its label), whether it is selected,
 * and the onSubmit callbacks, which run when UICamera.Submit sends it OnSubmit. No keyboard opens.
 * Only the members the game calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool hideInput;
	public bool isSelected;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null)
			{
				label.text = value;
			}
		}
	}

	// Older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	// Older name of isSelected.
	public bool selected
	{
		get { return isSelected; }
		set { isSelected = value; }
	}

	protected void OnSubmit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
