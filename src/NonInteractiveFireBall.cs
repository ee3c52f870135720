/*
 * A fireball that only decorates: the editor and the design-mode thumbnails show it where a
 * fireball emitter sits. It has two looks, the hand-drawn stamp and the normal game art, each a
 * child object; ShowStamp and ShowNormal turn on one and turn off the other.
 */
using UnityEngine;

public class NonInteractiveFireBall : MonoBehaviour
{
	public GameObject stamp;
	public GameObject normal;

	public void ShowStamp()
	{
		stamp.SetActive(true);
		normal.SetActive(false);
	}

	public void ShowNormal()
	{
		stamp.SetActive(false);
		normal.SetActive(true);
	}
}
