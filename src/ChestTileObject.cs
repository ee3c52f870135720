/*
 * Stores a chest's region id, world position, contents list, counts list and lock type. Save
 * refreshes only the position from tempObject; the other fields change only through their setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ChestTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	[SerializeField]
	List<ChestItems> items;

	[SerializeField]
	List<int> counts;

	[SerializeField]
	int lockType;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	public List<ChestItems> Items{
		get { return items; }
		set { items = value; }
	}

	public List<int> Counts{
		get { return counts; }
		set { counts = value; }
	}

	public int LockType{
		get { return lockType; }
		set { lockType = value; }
	}

	public void Save () {
		// The cast to Vector2 keeps x and y and drops the transform's z value.
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
