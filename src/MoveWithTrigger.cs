/*
 * A trigger strip along the top of a moving platform that carries whatever stands on it. Bodies
 * entering the trigger are remembered until they leave; each time the platform moves,
 * MovingPlatform hands over the frame's displacement through UpdatePosition and every remembered
 * body is moved by the same amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveWithTrigger : MonoBehaviour
{
	List<Transform> riders = new List<Transform>();

	void OnTriggerEnter2D(Collider2D col)
	{
		if (!riders.Contains(col.transform))
		{
			riders.Add(col.transform);
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		riders.Remove(col.transform);
	}

	/// <summary>
	/// Riders destroyed since they got on are dropped first.
	/// </summary>
	public void UpdatePosition(Vector2 deltaPosition)
	{
		riders.RemoveAll(rider => rider == null);
		foreach (Transform rider in riders)
		{
			rider.position = new Vector3(rider.position.x + deltaPosition.x, rider.position.y + deltaPosition.y, rider.position.z);
		}
	}
}
