/*
 * Moves the object to a set local position on Awake when updatePosition is on, on Android alone.
 */
using UnityEngine;

public class AndroidOnly : MonoBehaviour
{
	public bool updatePosition;
	public Vector3 updatedPostion;

	void Awake()
	{
		if(updatePosition && Application.platform == RuntimePlatform.Android)
		{
			gameObject.transform.localPosition = updatedPostion;
		}
	}
}
