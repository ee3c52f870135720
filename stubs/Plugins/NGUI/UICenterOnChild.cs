/*
 * Stand-in for NGUI's UICenterOnChild: keeps the child it has centred on (none until code sets
 * it, since nothing scrolls) and the onCenter callback. Only the members the game calls.
 */
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject;
}
