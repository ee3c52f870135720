/*
 * Stand-in for NGUI's UIScrollView. Nothing is dragged, so it is never dragging, has no momentum
 * and never raises onStoppedMoving; ResetPosition is layout and changes nothing. Only the members
 * the game calls.
 */
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onStoppedMoving;
	public bool isDragging;
	public Vector3 currentMomentum;

	public void ResetPosition()
	{
	}
}
