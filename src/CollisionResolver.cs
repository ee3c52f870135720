/*
 * Keeps a Transform2D-moved character out of the Ground layer. Transform2D calls
 * CollisionDetection after each move. If the character's collider now overlaps a Ground collider,
 * it is pushed back out along the axis where the overlap is smallest, and the velocity into that
 * surface is cleared. Pushed up means it landed: the OnGround flag is set and Gravity switches from
 * falling to its ground check, which turns falling back on once the floor is gone.
 */
using UnityEngine;

public class CollisionResolver : MonoBehaviour
{
	Transform2D mTransform;
	Collider2D mCollider2D;
	States mStates;
	Gravity mGravity;

	void Awake()
	{
		mTransform = GetComponent<Transform2D>();
		mCollider2D = GetComponent<Collider2D>();
		mStates = GetComponent<States>();
		mGravity = GetComponent<Gravity>();
	}

	public void CollisionDetection()
	{
		Bounds own = mCollider2D.bounds;
		Collider2D ground = Physics2D.OverlapArea(own.min, own.max, 1 << LayerMask.NameToLayer("Ground"));
		if (ground == null)
		{
			return;
		}

		Bounds other = ground.bounds;
		// Distances to move out through each side; the smallest one wins.
		float up = other.max.y - own.min.y;
		float down = own.max.y - other.min.y;
		float right = other.max.x - own.min.x;
		float left = own.max.x - other.min.x;
		Vector2 velocity = mTransform.CurrentVelocity;

		if (Mathf.Min(up, down) <= Mathf.Min(left, right))
		{
			if (up <= down)
			{
				transform.position += new Vector3(0f, up, 0f);
				mStates.Add(StateFlags.OnGround);
				mGravity.DisableGravity();
				mGravity.EnableGroundCheck();
			}
			else
			{
				transform.position -= new Vector3(0f, down, 0f);
			}
			velocity.y = 0f;
		}
		else
		{
			transform.position += right <= left ? new Vector3(right, 0f, 0f) : new Vector3(-left, 0f, 0f);
			velocity.x = 0f;
		}
		mTransform.CurrentVelocity = velocity;
	}
}
