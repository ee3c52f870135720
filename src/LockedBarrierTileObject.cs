/*
 * Stores a locked barrier's region id, world position and KeyType. Save refreshes only the
 * position from tempObject, which must be assigned. The key type keeps its set value.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class LockedBarrierTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;
	
	[SerializeField]
	KeyType keyType;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}
	
	public KeyType KeyType {
		get { return keyType; }
		set { keyType = value; }
	}
	

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
