/*
 * Serializable editor record for a generic placed tile: name, ATObject, world position and canvas
 * group. It has no Save method, so its position changes only through WorldCoordinates. Nothing in
 * this class reads tempObject.
 */
using UnityEngine;

[System.Serializable]
public class TileObject
{	
	[SerializeField]
	private string name;
	[SerializeField]
	private ATObject atObject;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private string canvasGroupID;
	
	public GameObject tempObject;
	
	#region Getters / Setters
	public string Name
	{
		get
		{
			return this.name;
		}
		
		set
		{
			this.name = value;
		}
	}
	
	public ATObject ATObject
	{
		get
		{
			return this.atObject;
		}
		
		set
		{
			this.atObject = value;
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
	#endregion
}
