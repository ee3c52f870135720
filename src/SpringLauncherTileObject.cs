/*
 * Serializable editor record for a spring launcher: canvas group, world position, EmitDirection
 * and a space count. Save copies only the backing scene object's position, so direction and spaces
 * keep whatever the properties last set. tempObject must be assigned before Save.
 */
using UnityEngine;

[System.Serializable]
public class SpringLauncherTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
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
	#endregion

	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;	
	}
}
