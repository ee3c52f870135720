/*
 * Serializable level-editor record of one midground decal: canvas group, position, scale,
 * rotation, sprite name and sorting order. While the level is being edited, tempObject points at
 * the live scene object. Save copies that object's transform back into the serialized fields, so
 * Save has to run before the record is written out.
 */
using UnityEngine;

[System.Serializable]
public class MidgroundDecalTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private Vector3 scale;
	[SerializeField]
	private Vector3 rot;
	[SerializeField]
	private string spriteName;
	[SerializeField]
	private int sortingOrder;
	
	/// <summary>
	/// Save reads this object's transform, so it must be assigned before Save is called; a null
	/// value makes Save throw.
	/// </summary>
	public GameObject tempObject;
	
	#region Getters / Setters
	public string CanvasGroupID
	{
		get
		{
			return this.canvasGroupID;
		}
		
		set
		{
			this.canvasGroupID = value;
		}
	}
	
	public Vector2 WorldCoordinates
	{
		get
		{
			return this.worldCoordinates;
		}
		
		set
		{
			this.worldCoordinates = value;
		}
	}
	
	public Vector3 Scale
	{
		get
		{
			return this.scale;
		}
		
		set
		{
			this.scale = value;
		}
	}
	
	public Vector3 Rotation
	{
		get
		{
			return this.rot;
		}
		
		set
		{
			this.rot = value;
		}
	}
	
	public string SpriteName
	{
		get
		{
			return this.spriteName;
		}
		
		set
		{
			this.spriteName = value;
		}
	}
	
	public int SortingOrder
	{
		get
		{
			return this.sortingOrder;
		}
		
		set
		{
			this.sortingOrder = value;
		}
	}
	#endregion
	
	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;	
		this.scale = tempObject.transform.localScale;
		// Position is taken in world space, while scale and rotation are local. The rotation is
		// stored as Euler angles in degrees.
		this.rot = tempObject.transform.localRotation.eulerAngles;
	}
}
