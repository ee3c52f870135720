/*
 * Serializable editor record of one terrain tile: canvas group, position, classification, brush
 * type, theme and variant. Save first narrows the combined LadderVine brush to Ladder or Vine
 * based on the tile's classification. It then copies the scene object's position. A record is
 * never left as LadderVine after Save.
 */
using UnityEngine;

[System.Serializable]
public class TerrainTileObject
{	
	[SerializeField]
	private string canvasGroupID;
	[SerializeField]
	private Vector2 worldCoordinates;
	[SerializeField]
	private TileClassification tileClass;
	[SerializeField]
	private TerrainBrushType terrainBrushType;
	[SerializeField]
	private Theme theme;
	[SerializeField]
	private Variant variant;
	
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
	
	public TileClassification TileClass
	{
		get
		{
			return this.tileClass;
		}
		
		set
		{
			this.tileClass = value;
		}
	}

	public TerrainBrushType BrushType
	{
		get
		{
			return this.terrainBrushType;
		}
		
		set
		{
			this.terrainBrushType = value;
		}
	}
	
	public Theme Theme
	{
		get
		{
			return this.theme;
		}
		
		set
		{
			this.theme = value;
		}
	}
	
	public Variant Variant
	{
		get
		{
			return this.variant;
		}
		
		set
		{
			this.variant = value;
		}
	}
	#endregion
	
	public void Save()
	{
		// Any of the four ladder classifications gives Ladder, and every other classification
		// gives Vine. Example: LadderVine with ladder_top is saved as Ladder.
		if(this.terrainBrushType == TerrainBrushType.LadderVine)
		{
			if( (this.tileClass == TileClassification.ladder_single) || (this.tileClass == TileClassification.ladder_bottom) || (this.tileClass == TileClassification.ladder_middle) || (this.tileClass == TileClassification.ladder_top) )
			{
				this.terrainBrushType = TerrainBrushType.Ladder;
			}
			else
			{
				this.terrainBrushType = TerrainBrushType.Vine;
			}
		}
		this.worldCoordinates = tempObject.transform.position;	
	}
}
