/*
 * Serializable editor record for a wall spike: canvas group, world position and EmitDirection.
 * Save refreshes only the position from tempObject.
 */
using UnityEngine;

[System.Serializable]
public class WallSpikeTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	/// <summary>
	/// Set only through Direction; Save leaves it unchanged.
	/// </summary>
	[SerializeField]
	private EmitDirection direction;
	[SerializeField]
	private int spaces;
	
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
	
	public EmitDirection Direction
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
	#endregion

	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;
	}
}
