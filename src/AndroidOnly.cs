/*
 * Moves the object to a set local position on Awake when updatePosition is on.
 */
using UnityEngine;

public class AndroidOnly : MonoBehaviour
{
	public bool updatePosition;
	public Vector3 updatedPostion;

	void Awake()
	{
		if(updatePosition)
		{
			gameObject.transform.localPosition = updatedPostion;
		}
	}
}
