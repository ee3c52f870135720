/*
 * Builds a collision outline from a list of points in this object's local space. Setup gives
 * every segment between two consecutive points its own child with a thin BoxCollider2D laid along
 * the segment (thickness wide, trigger when isTrigger is set), so (-1,0),(1,0),(1,2) makes a floor
 * 2 long and a wall 2 high. Setup runs once, after the points and the trigger flag are set; the
 * children take this object's layer.
 */
using UnityEngine;

public class EdgeCollider : MonoBehaviour
{
	public Vector2[] edgePoints = new Vector2[0];
	public bool isTrigger;
	public float thickness = 0.1f;

	public void Setup()
	{
		for (int i = 0; i + 1 < edgePoints.Length; i++)
		{
			Vector2 from = edgePoints[i];
			Vector2 to = edgePoints[i + 1];
			Vector2 segment = to - from;

			GameObject edge = new GameObject("Edge " + i);
			edge.layer = gameObject.layer;
			edge.transform.parent = transform;
			edge.transform.localPosition = (from + to) * 0.5f;
			edge.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(segment.y, segment.x) * Mathf.Rad2Deg);
			edge.transform.localScale = Vector3.one;

			BoxCollider2D box = edge.AddComponent<BoxCollider2D>();
			box.isTrigger = isTrigger;
			box.size = new Vector2(segment.magnitude, thickness);
			box.center = Vector2.zero;
		}
	}
}
