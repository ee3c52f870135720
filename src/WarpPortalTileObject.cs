/*
 * Serializable editor record for a warp portal: canvas group, position, its own portal id, the id
 * of its exit portal and an integer type. Unlike the other records, Save also pulls both ids from
 * the scene object.
 */
using UnityEngine;

[System.Serializable]
public class WarpPortalTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private int portalID;
	[SerializeField]
	private int exitPortalID;
	[SerializeField]
	private int type;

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
	
	public int PortalID
	{
		get
		{
			return this.portalID;
		}
		
		set
		{
			this.portalID = value;
		}
	}
	
	public int ExitPortalID
	{
		get
		{
			return this.exitPortalID;
		}
		
		set
		{
			this.exitPortalID = value;
		}
	}
	
	public int Type
	{
		get
		{
			return this.type;
		}
		
		set
		{
			this.type = value;
		}
	}
	#endregion
	
	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;
		// The scene object must carry a PortalAT component. Its ids overwrite whatever was set
		// through the properties, while Type is left unchanged.
		PortalAT portalComponent = tempObject.GetComponent<PortalAT>();
	    this.PortalID = portalComponent.portalID;
        this.ExitPortalID = portalComponent.exitPortalID;
	}
}
