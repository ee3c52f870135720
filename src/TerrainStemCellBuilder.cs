/*
 * Swaps a placeholder for a themed terrain tile built from the Inspector's theme, classification
 * and variant. Awake records the corners of a tile-sized square around it; Start removes the
 * placeholder sprite and collider and attaches the built tile.
 */
using UnityEngine;

public class TerrainStemCellBuilder : MonoBehaviour
{
	
	//Points
	private Vector3 pointA;
	/// <summary>
	/// Corners run clockwise from bottom-left: A, then B top-left, C top-right and D bottom-right.
	/// </summary>
	private Vector3 pointB;
	private Vector3 pointC;
	private Vector3 pointD;
	
	// Properties to edit within the Unity Inspector
	public Theme theme = Theme.Grasslands;
	public TileClassification classification = TileClassification.terrain_wall;
	public Variant variant = Variant.Color0;
	
	
	public void Awake()
	{
		//-- calculate the points which create the collider box.

        float halfTileSize = Game.TILE_SIZE * 0.5f;

        float npcPosX = transform.position.x - halfTileSize;
        float PcPosX = transform.position.x + halfTileSize;
        
        float npcPosY = transform.position.y - halfTileSize;
        float PcPosY = transform.position.y + halfTileSize;
        
        // Example: a tile size of 2 at (5, 3) gives A (4, 2) and C (6, 4).
        pointA = new Vector3(npcPosX, npcPosY, 0.0f);
        pointB = new Vector3(npcPosX, PcPosY, 0.0f);
        pointC = new Vector3(PcPosX, PcPosY, 0.0f);
        pointD = new Vector3(PcPosX, npcPosY, 0.0f);
	}
    
    public void Start()
    {
        Destroy(GetComponent<tk2dSprite>());
		Destroy(GetComponent<BoxCollider2D>());
        
        //Create the new prefab and move its position over to the parent gameobjects.
        GameObject go = ATBuilder.CreateTerrainTile(theme, classification, variant);
        
        // Parenting and then zeroing the local position centres the new tile on the placeholder.
        go.transform.parent = this.transform;
        go.transform.SetLocalPosition(0, 0, 0);
    }

	// Called by Unity for any debug display for the Scene view
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(transform.position, new Vector3(Game.TILE_SIZE, Game.TILE_SIZE));
	}
}    
