/*
 * A counter placed under a UIAlignment object that should not slide with it. When the alignment
 * starts easing towards a new local x it passes that destination here, and every frame this
 * object shifts its own local x by how far the parent still has to go, so the counter already
 * stands where it will end up. For example, a parent at x 1.0 heading for 1.4 puts the counter
 * 0.4 further along; the shift shrinks to 0 as the parent arrives.
 */
using UnityEngine;

public class ContextualCounter : MonoBehaviour
{
	float destinationX;
	float restLocalX;

	void Awake()
	{
		restLocalX = transform.localPosition.x;
		destinationX = transform.parent.localPosition.x;
	}

	public void UpdateDestinationX(float x)
	{
		destinationX = x;
	}

	void LateUpdate()
	{
		float remaining = destinationX - transform.parent.localPosition.x;
		transform.SetLocalX(restLocalX + remaining / transform.parent.localScale.x);
	}
}
