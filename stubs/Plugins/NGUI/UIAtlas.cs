/*
 * Stand-in for NGUI's UIAtlas: keeps the atlas that replaces it (the game swaps in @2x atlases).
 * Only the members the game calls.
 */
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}
