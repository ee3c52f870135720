/*
 * The trigger of a one-sided platform. A collider coming into it with its feet below the
 * platform's top (it is jumping up through it) stops colliding with colliderToIgnore, the
 * platform's solid edge, so it passes through; on leaving the trigger the two collide again, and
 * the collider can land on the edge from above. feetCheckOffset is the margin above the feet that
 * still counts as standing on top. Subclasses (LadderOneSidedPlatform) extend both handlers.
 */
using UnityEngine;

public class DeactivateLayerCollision : MonoBehaviour
{
	public Collider2D colliderToIgnore;
	public float feetCheckOffset;

	public virtual void OnTriggerEnter2D(Collider2D col)
	{
		if (col.bounds.min.y + feetCheckOffset < colliderToIgnore.bounds.max.y)
		{
			Physics2D.IgnoreCollision(col, colliderToIgnore, true);
		}
	}

	public virtual void OnTriggerExit2D(Collider2D col)
	{
		Physics2D.IgnoreCollision(col, colliderToIgnore, false);
	}
}
