/*
 * Stand-in for FingerGestures' gesture events: Gesture (state, screen position, selected object)
 * and the tap, drag and pinch gestures the game handles. A continuous gesture's phase follows its
 * recognition state. Only the members the game calls.
 */
using UnityEngine;

public class Gesture
{
	public GestureRecognitionState State { get; set; }
	public Vector2 Position { get; set; }
	public GameObject Selection { get; set; }
}

public class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase
	{
		get
		{
			switch (State)
			{
			case GestureRecognitionState.Started:
				return ContinuousGesturePhase.Started;
			case GestureRecognitionState.InProgress:
				return ContinuousGesturePhase.Updated;
			case GestureRecognitionState.Ended:
				return ContinuousGesturePhase.Ended;
			default:
				return ContinuousGesturePhase.None;
			}
		}
	}
}

public class TapGesture : Gesture
{
	public int Taps { get; set; }
}

public class DragGesture : ContinuousGesture
{
	// Screen-pixel movement since the previous event of the drag.
	public Vector2 DeltaMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
	// Change in the gap between the two fingers since the previous event, in pixels.
	public float Delta { get; set; }
}
