/*
 * Serializable editor record for a moving platform. It holds the canvas group and position, plus
 * the movement direction, the number of spaces travelled, the size, the speed and the hold time at
 * each end. Only the position is refreshed from the scene object; every other setting exists only
 * in these fields and changes only through the properties.
 */
using UnityEngine;

[System.Serializable]
public class MovingPlatformTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private Vector2 direction;
	[SerializeField]
	private int spaces;
	[SerializeField]
	private int width;
	[SerializeField]
	private int height;
	[SerializeField]
	private float speed;
	[SerializeField]
	private float startHoldDuration;
	[SerializeField]
	private float endHoldDuration;
	
	/// <summary>
	/// Save reads this object's position, so it must be assigned first or Save throws.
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
	
	public Vector2 Direction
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
	
	public int Width
	{
		get
		{
			return this.width;
		}
		
		set
		{
			this.width = value;
		}
	}
	
	public int Height
	{
		get
		{
			return this.height;
		}
		
		set
		{
			this.height = value;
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
	
	public float StartHoldDuration
	{
		get
		{
			return this.startHoldDuration;
		}
		
		set
		{
			this.startHoldDuration = value;
		}
	}
	
	public float EndHoldDuration
	{
		get
		{
			return this.endHoldDuration;
		}
		
		set
		{
			this.endHoldDuration = value;
		}
	}
	#endregion
	
	/// <summary>
	/// Only the world position is copied. Direction, spaces, size, speed and both hold durations
	/// keep whatever the properties last set.
	/// </summary>
	public void Save()
	{
		// The Vector3 transform position converts implicitly to Vector2, so z is dropped.
		this.worldCoordinates = tempObject.transform.position;	
	}
}
