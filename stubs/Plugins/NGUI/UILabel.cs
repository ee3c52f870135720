/*
 * Stand-in for NGUI's UILabel: keeps its text, overflow method and font (a Font or an NGUI font,
 * hence the Object type). Only the members the game calls.
 */
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public string text = "";
	public Overflow overflowMethod;
	public Object ambigiousFont;
}
