/*
 * Serializable editor record of one placed NPC: canvas group, position, EnemyNPC type and an
 * integer facing. Save copies the backing scene object's world position into the record and drops
 * z. The type and facing change only through the properties.
 */
using UnityEngine;

[System.Serializable]
public class NPCTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private EnemyNPC npcType;
	[SerializeField]
	private int facing;
	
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
	
	public EnemyNPC NPCType
	{
		get
		{
			return this.npcType;
		}
		
		set
		{
			this.npcType = value;
		}
	}
	
	public int Facing
	{
		get
		{
			return this.facing;
		}
		
		set
		{
			this.facing = value;
		}
	}
	#endregion
	
	public void Save()
	{
		this.worldCoordinates = tempObject.transform.position;	
	}
}
