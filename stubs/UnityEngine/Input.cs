/*
 * Stand-in for Unity's Input: no keyboard and no touch screen, so no key is ever down and there are
 * no touches, but for a tap that a test asks for (Tap), which begins in the next frame and lasts
 * that frame. Touch, TouchPhase and KeyCode go with it. Only the members the game calls.
 */
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha9 = 57,
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		KeypadEnter = 271
	}

	public static class Input
	{
		static int tapFrame = -1;
		static Vector2 tapPosition;

		// A test's tap: a touch that begins in the next frame, at the given screen position.
		public static void Tap(Vector2 position)
		{
			tapFrame = Time.frameCount + 1;
			tapPosition = position;
		}

		public static int touchCount
		{
			get { return tapFrame == Time.frameCount ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; }
		}

		public static Touch GetTouch(int index)
		{
			if (index >= touchCount)
				throw new IndexOutOfRangeException("Index out of bounds.");
			return new Touch { fingerId = 0, position = tapPosition, phase = TouchPhase.Began };
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}
	}
}
