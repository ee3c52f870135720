/*
 * Stores a hero pickup's region id, world position and CharacterName. Save refreshes only the
 * position from tempObject, which must be assigned.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class HeroPickupTileObject {

	[SerializeField]
	String canvasGroupID;

	[SerializeField]
	Vector2 worldCoordinates;

	[SerializeField]
	CharacterName character;

	public GameObject tempObject;

	public string CanvasGroupID {
		get { return canvasGroupID; }
		set { canvasGroupID = value; }
	}

	public Vector2 WorldCoordinates {
		get { return worldCoordinates; }
		set { worldCoordinates = value; }
	}

	/// <summary>
	/// The property shares its type's name, CharacterName, and reads and writes the field
	/// character.
	/// </summary>
	public CharacterName CharacterName{
		get { return character; }
		set { character = value; }
	}

	public void Save () {
		worldCoordinates = (Vector2) tempObject.transform.position;
	}
}
