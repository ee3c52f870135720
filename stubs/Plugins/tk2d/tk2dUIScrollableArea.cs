/*
 * Stand-in for 2D Toolkit's tk2dUIScrollableArea: a scrolling panel. It keeps the length of its
 * content; nothing scrolls. Only the members the game calls.
 */
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
}
