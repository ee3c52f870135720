/*
 * Stores a fireball emitter's region id, world position, EmitDirection and spaces count. Save
 * refreshes only the position from tempObject, which must be assigned. Direction and spaces keep
 * their set values.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class FireBallEmitterTileObject{

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;
	
	[SerializeField]
	EmitDirection direction;

	[SerializeField]
	int spaces;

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
	
	public int Spaces{
		get { return spaces; }
		set { spaces = value; }
	}
	

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
