/*
 * Stand-in for 2D Toolkit's tk2dCameraAnchor: pins its object to a point of a camera's view. It
 * keeps the camera and the point; nothing is drawn, so placing the object does nothing. Only the
 * members the game calls.
 */
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	public Camera AnchorCamera;
	public tk2dBaseSprite.Anchor AnchorPoint;

	public void ForceUpdateTransform()
	{
	}
}
