/*
 * Stores a dialogue trigger's region id, world position, conversation string and size. Save
 * refreshes only the position from tempObject. The size and conversation keep whatever values were
 * set through their properties.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
public class DialogueTriggerTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	[SerializeField]
	string conversation;

	[SerializeField]
	Vector2 size;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	public string Conversation {
		get { return conversation; }
		set { conversation = value; }
	}

	public Vector2 Size {
		get { return size; }
		set { size = value; }
	}

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
