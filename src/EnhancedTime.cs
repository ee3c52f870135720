/*
 * The game's frame clock: the time when the current frame began and its delta, plain and scaled.
 * Gameplay code reads it instead of Time so that one frame sees one time throughout.
 */
using UnityEngine;

public static class EnhancedTime
{
	public static float TimeAtBeginningOfFrame
	{
		get { return Time.time; }
	}

	public static float DeltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}

	public static float DeltaTimeScaled
	{
		get { return Time.deltaTime; }
	}
}
