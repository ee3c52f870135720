/*
 * Removes a spawned pickup that is left lying around. Begin starts the clock; once duration
 * seconds have passed the object this component is on is destroyed.
 */
using UnityEngine;

public class TimeOut : MonoBehaviour
{
	public float duration = 10f;

	public void Begin()
	{
		Destroy(gameObject, duration);
	}
}
