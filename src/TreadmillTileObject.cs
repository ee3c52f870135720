/*
 * Serializable editor record for a treadmill: canvas group, world position, an integer direction,
 * a number of spaces and a speed. Save copies only the backing scene object's position and drops
 * z. Direction, spaces and speed stay as the properties set them, and tempObject must be assigned
 * before Save.
 */
using UnityEngine;

[System.Serializable]
public class TreadmillTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private int direction;
	[SerializeField]
	private int spaces;
	[SerializeField]
	private float speed;
	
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
	
	public int Direction
	{
		get
		{
			return this.direction;
		}
		
		set
		{
			this.direction = value;
		}
	}
	
	public int Spaces
	{
		get
		{
			return this.spaces;
		}
		
		set
		{
			this.spaces = value;
		}
	}
	
	public float Speed
	{
		get
		{
			return this.speed;
		}
		
		set
		{
			this.speed = value;
		}
	}
	#endregion

	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;
	}
}
