/*
 * Stand-in for NGUI's UIGrid and UITable: they keep their settings, and laying out the children is
 * layout, so Reposition changes nothing. Only the members the game calls.
 */
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth;
	public float cellHeight;
	public bool repositionNow;

	public void Reposition()
	{
	}
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
}
