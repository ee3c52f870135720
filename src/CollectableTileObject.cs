/*
 * Stores a collectable's region id, world position and Collectables type. Save copies tempObject's
 * position into worldCoordinates, which needs tempObject assigned; the type is kept as set.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class CollectableTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	[SerializeField]
	Collectables collectableType;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	public Collectables CollectableType{
		get { return collectableType; }
		set { collectableType = value; }
	}

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
