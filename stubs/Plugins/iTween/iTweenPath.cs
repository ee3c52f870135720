/*
 * Stand-in for the iTween plug-in's iTweenPath: a named list of points placed in a scene.
 * GetPath finds an active path by name (case ignored). Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
		{
			if (string.Equals(path.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase))
				return path.nodes.ToArray();
		}
		Debug.Log("No path with the name " + requestedName + " exists");
		return null;
	}
}
