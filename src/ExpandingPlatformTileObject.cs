/*
 * Stores an expanding platform's region id, world position, direction, width, height, speed, and
 * hold durations for its start and end. Save refreshes only the position. Unlike the other piece
 * types, it skips the refresh when no scene object is attached.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ExpandingPlatformTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	[SerializeField]
	EmitDirection direction;

	[SerializeField]
	int width;

	[SerializeField]
	int height;

	[SerializeField]
	float speed;
	
	[SerializeField]
	float startHoldDuration;

	[SerializeField]
	float endHoldDuration;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	public EmitDirection Direction{
		get { return direction; }
		set { direction = value; }
	}
	
	public int Width{
		get { return width; }
		set { width = value; }
	}
	
	public int Height{
		get { return height; }
		set { height = value; }
	}
	
	public float Speed{
		get { return speed; }
		set { speed = value; }
	}
	
	
	public float StartHoldDuration{
		get { return startHoldDuration; }
		set { startHoldDuration = value; }
	}

	public float EndHoldDuration{
		get { return endHoldDuration; }
		set { endHoldDuration = value; }
	}
	
	public void Save () {
		// Unity's Object truth test is false for an unassigned or destroyed object. In that case
		// Save leaves worldCoordinates at its last stored value instead of reading a transform.
		if(tempObject){
			worldCoordinates = (Vector2) tempObject.transform.position;
		}
	}
}
