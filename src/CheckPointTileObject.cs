/*
 * Stores a checkpoint's region id and world position. Save copies tempObject's position into
 * worldCoordinates, so tempObject must be assigned before CanvasGroup.Save reaches it.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
public class CheckPointTileObject {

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
