/*
 * Draws the travel line of a moving or expanding platform in the editor: a line from start (the
 * platform's centre) to end (the far point of its travel), both in world space. ATBuilder sets the
 * two points when it adds the editor marker; the line follows them every frame on a LineRenderer
 * on this object.
 */
using UnityEngine;

public class DrawHandleLines : MonoBehaviour
{
	public Vector3 start;
	public Vector3 end;

	LineRenderer line;

	void Start()
	{
		line = GetComponent<LineRenderer>();
		if (line == null)
		{
			line = gameObject.AddComponent<LineRenderer>();
		}
		line.useWorldSpace = true;
		line.SetVertexCount(2);
	}

	void Update()
	{
		line.SetPosition(0, start);
		line.SetPosition(1, end);
	}
}
