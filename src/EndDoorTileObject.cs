/*
 * Stores an end door's region id and world position. Save copies tempObject's position into
 * worldCoordinates and needs tempObject assigned.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class EndDoorTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
