/*
 * Serializable editor record for a switch: canvas group, position, switchId and a bool initial
 * state. Save refreshes only the position from tempObject.
 */
using UnityEngine;

[System.Serializable]
public class SwitchTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private int switchId;
	/// <summary>
	/// Kept only in this field; Save never changes it, so it holds whatever InitialState last set.
	/// </summary>
	[SerializeField]
	private bool initialState;
	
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
	
	public bool InitialState
	{
		get
		{
			return this.initialState;
		}
		
		set
		{
			this.initialState = value;
		}
	}
	#endregion

	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;
	}
}
