/*
 * Switches its own object off in Awake, with no condition.
 */
using UnityEngine;

public class iOSOnly : MonoBehaviour {
	void Awake()
	{
		gameObject.SetActive(false);
	}
}
