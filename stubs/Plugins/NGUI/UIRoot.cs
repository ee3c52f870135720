/*
 * Stand-in for NGUI's UIRoot: the height in UI units that the screen is scaled to, fixed at the
 * game's design height of 768. Only the members the game calls.
 */
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 768;
}
