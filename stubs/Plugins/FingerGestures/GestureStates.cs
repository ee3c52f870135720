/*
 * Stand-in for FingerGestures' gesture states: where a gesture is in its recognition, and the
 * phase of a continuous gesture (drag, pinch) derived from it.
 */
public enum GestureRecognitionState
{
	Ready,
	Started,
	InProgress,
	Ended
}

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}
