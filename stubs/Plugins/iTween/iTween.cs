/*
 * Stand-in for the iTween plug-in's iTween: MoveTo adds a tween component that moves its object
 * along a path of points at a steady speed, reaching the last point when the path's length over
 * the speed has passed (and starting over when it loops). Pause and Resume stop and continue the
 * tweens of an object whose type starts with the given name. Only the members the game calls.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none,
		loop
	}

	public enum EaseType
	{
		linear
	}

	public string tweenName;
	public string type = "moveto";
	public bool isPaused;

	Vector3[] path;
	float[] distances;		// distance along the path at each point
	float time;
	float elapsed;
	LoopType loopType;

	// Builds the argument table from name, value pairs.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// Keys read: path (Vector3[]), speed (units a second), looptype, movetopath (start from the
	// object's position first; true unless given), name. The ease is always linear.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] points = args["path"] as Vector3[];
		if (points == null || points.Length == 0)
		{
			Debug.LogError("iTween.MoveTo: no path for " + target.name);
			return;
		}
		bool moveToPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
		if (moveToPath)
		{
			Vector3[] withStart = new Vector3[points.Length + 1];
			withStart[0] = target.transform.position;
			points.CopyTo(withStart, 1);
			points = withStart;
		}

		iTween tween = target.AddComponent<iTween>();
		tween.tweenName = args.ContainsKey("name") ? (string)args["name"] : "";
		tween.path = points;
		tween.distances = new float[points.Length];
		for (int i = 1; i < points.Length; i++)
			tween.distances[i] = tween.distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		float speed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : 0f;
		tween.time = speed > 0f ? tween.distances[points.Length - 1] / speed : 0f;
		tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		target.transform.position = points[0];
	}

	public static void Pause(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.type.StartsWith(type.ToLower()))
				tween.isPaused = true;
		}
	}

	public static void Resume(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.type.StartsWith(type.ToLower()))
				tween.isPaused = false;
		}
	}

	void Update()
	{
		if (isPaused || path == null)
			return;
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			if (loopType == LoopType.loop && time > 0f)
			{
				elapsed %= time;
			}
			else
			{
				transform.position = path[path.Length - 1];
				path = null;
				Destroy(this);
				return;
			}
		}
		transform.position = PointAt(distances[distances.Length - 1] * elapsed / time);
	}

	// The point at the given distance along the path.
	Vector3 PointAt(float distance)
	{
		for (int i = 1; i < path.Length; i++)
		{
			if (distance <= distances[i])
			{
				float length = distances[i] - distances[i - 1];
				float t = length > 0f ? (distance - distances[i - 1]) / length : 1f;
				return Vector3.Lerp(path[i - 1], path[i], t);
			}
		}
		return path[path.Length - 1];
	}
}
