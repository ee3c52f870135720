/*
 * Holds a skeleton's child pieces frozen until Explode turns them into loose bodies and throws
 * them apart.
 */
using UnityEngine;
using System.Collections;

public class SkeletonExplode : MonoBehaviour {
	
	public Component[] allFootage;
	Component[] allColliders;

	void Awake()
	{
		GetRigidbodies();
	}

	public void GetRigidbodies()
	{
		// Includes inactive children, and each body starts kinematic so the pieces hold their
		// pose.
		allFootage = GetComponentsInChildren<Rigidbody2D>(true);

		foreach(Rigidbody2D rb in allFootage)
		{
			rb.isKinematic = true;
		}
	}
	
	public void Explode(float force = 10)
	{
		foreach(Rigidbody2D rb in allFootage)
		{
			rb.isKinematic = false;
			// Each impulse has x in [-1, 1] and y in [0, 1], times force. With force 10, (0.5,
			// 0.8) becomes (5, 8), so pieces fly sideways and upward.
			rb.AddForce(new Vector2(Random.Range(-1f, 1f), Random.value) * force, ForceMode2D.Impulse);
		}
	}

	IEnumerator DelayThenDisablePhysics()
	{
		yield return new WaitForSeconds(5);
		foreach(Rigidbody2D rb in allFootage)
		{
			rb.isKinematic = true;
		}
	}
}
