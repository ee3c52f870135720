/*
 * Serializable editor record for a switch-controlled block: canvas group, world position and
 * switchId, the same field SwitchTileObject carries. Save copies the scene object's world position
 * and drops z.
 */
using UnityEngine;

[System.Serializable]
public class SwitchBlockTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private int switchId;
	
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
	
	public int SwitchId
	{
		get
		{
			return this.switchId;
		}
		
		set
		{
			this.switchId = value;
		}
	}
	#endregion

	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;	
	}
}
