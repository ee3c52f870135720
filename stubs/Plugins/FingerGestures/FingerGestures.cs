/*
 * Stand-in for FingerGestures' FingerGestures: the gesture event that handlers subscribe to, the
 * list of fingers on the screen and the global touch filter. Nothing is recognised from input
 * (Input has no touches): code raises a gesture with FireEvent and fills Touches itself. While the
 * FingerGestures object is switched off, raised gestures are dropped. Only the members the game
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void GestureEventHandler(Gesture gesture);
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	public class Finger
	{
		public bool IsDown;
		public Vector2 Position;
		public Vector2 PreviousPosition;
	}

	public class FingerList : List<Finger>
	{
		public Vector2 GetAveragePosition()
		{
			Vector2 sum = Vector2.zero;
			if (Count == 0)
				return sum;
			foreach (Finger finger in this)
				sum += finger.Position;
			return sum / Count;
		}
	}

	public static event GestureEventHandler OnGestureEvent;

	// Asked before a touch is tracked; kept for the touches that code adds.
	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	static FingerGestures instance;
	static readonly FingerList touches = new FingerList();

	// The scene's FingerGestures object, made on first use when the scene has none.
	public static FingerGestures Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("FingerGestures").AddComponent<FingerGestures>();
			return instance;
		}
	}

	public static FingerList Touches
	{
		get { return touches; }
	}

	// Raises the gesture to every subscribed handler, unless the FingerGestures object is off.
	public static void FireEvent(Gesture gesture)
	{
		if (instance != null && !(instance.enabled && instance.gameObject.activeInHierarchy))
			return;
		if (OnGestureEvent != null)
			OnGestureEvent(gesture);
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}
}
