/*
 * Stand-in for NGUI's UIWidget: keeps colour (alpha is the colour's), depth, size and pivot.
 * Nothing is drawn and ResizeCollider is layout, so it changes nothing. Only the members the game
 * calls.
 */
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public int depth;
	public int width;
	public int height;
	public Pivot pivot = Pivot.Center;
	public bool autoResizeBoxCollider;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public void ResizeCollider()
	{
	}
}
