/*
 * Stand-in for NGUI's UIPanel: keeps its alpha and clip offset. Only the members the game calls.
 */
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 clipOffset;

	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}
