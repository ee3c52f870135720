/*
 * Stand-in for NGUI's UIDrawCall: nothing is drawn, so there are no draw calls to release. Only the
 * members the game calls.
 */
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public static void ReleaseAll()
	{
	}
}
