/*
 * Stand-in for the IPTextPicker add-on for NGUI: a scrolling picker of text elements, kept in the
 * order they are inserted. Nothing is drawn. Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class IPTextPicker : MonoBehaviour
{
	public List<string> labelsText = new List<string>();

	public void InsertElement(string text)
	{
		labelsText.Add(text);
	}
}
