/*
 * Stand-in for NGUI's SpringPanel: Begin puts the panel's object at the target local position at
 * once rather than springing there. Only the members the game calls.
 */
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = go.AddComponent<SpringPanel>();
		}
		go.transform.localPosition = pos;
		return spring;
	}
}
