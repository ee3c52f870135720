/*
 * Moves a projectile along a straight line and checks every frame for the tiles it overlaps.
 * Ground and hazard tiles it touches are erased through the owning DoodleWizardAIActor. Wall,
 * ceiling or bottom-ground tiles destroy the projectile with a small explosion. InitEraser must be
 * called to set its velocity and enable these checks.
 */
using UnityEngine;

public class EraserProjectile : MonoBehaviour {

	public float speed;
	public Vector2 direction;
	public bool launched;

	private DoodleWizardAIActor DWActor;
	private ParticleSystemManager psm;
	/// <summary>
	/// Fixed buffers for the overlap queries: at most four terrain colliders and one player
	/// collider are seen per frame.
	/// </summary>
	private Collider2D[] terrainHits = new Collider2D[4];
	private Collider2D[] playerHit = new Collider2D[1];

	void Start()
	{
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
	
	}

	/// <summary>
	/// Until this is called, launched is false and Update does no collision work; DWActor is also
	/// needed by CheckCollision.
	/// </summary>
	public void InitEraser(DoodleWizardGlyphEraseProperties newProperties, Vector2 newDirection, DoodleWizardAIActor newDWActor)
	{
		speed = newProperties.moveSpeed;
		direction = newDirection;
		DWActor = newDWActor;
		rigidbody2D.velocity = direction * speed;
		launched = true;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (launched)
			CheckCollision ();
	}

	void CheckCollision()
	{
		// Top-left and bottom-right corners of the collider's bounds, which are the two corners
		// OverlapAreaNonAlloc needs.
		Vector2 areaStart = new Vector2 (collider2D.bounds.min.x, collider2D.bounds.max.y);
		Vector2 areaEnd = new Vector2 (collider2D.bounds.max.x, collider2D.bounds.min.y);
		
		Physics2D.OverlapAreaNonAlloc (areaStart, areaEnd, terrainHits, LayerMask.GetMask (new string[]{"Terrain", "Interactable"}));
		Physics2D.OverlapAreaNonAlloc (areaStart, areaEnd, playerHit, LayerMask.GetMask (new string[]{"Player"}));
		
		foreach (var hit in terrainHits) 
		{
			if (hit != null) 
			{
				
				GameObject foundTileObject = null;
				bool needTileInfoSearch = false;
				
				Transform parentTransform = hit.transform.parent;
				TileInfo parentTileInfo = null;
				
				if (parentTransform != null) 
				{
					parentTileInfo = parentTransform.GetComponent<TileInfo> ();
				}
				
				// Walks up the parents to the first one with a TileInfo. If it reaches the root
				// without finding one, the tile is taken to be the hit's direct parent, or the hit
				// itself when it has no parent.
				while (parentTileInfo == null) 
				{
					if (parentTransform != null)
					{
						parentTransform = parentTransform.parent;
					}
					
					if (parentTransform == null)
					{
						needTileInfoSearch = true;
						break;
					}
					parentTileInfo = parentTransform.GetComponent<TileInfo>();
				}
				
				if (needTileInfoSearch)
				{
					if (hit.transform.parent != null)
						foundTileObject = hit.transform.parent.gameObject;
					else
						foundTileObject = hit.gameObject;
				} 
				else if (!needTileInfoSearch)
				{
					
					foundTileObject =  parentTransform.gameObject;
				}
				
				if (foundTileObject == null)
					continue;
				
				// Erasing does not stop the projectile, so it can clear several floor tiles in one
				// pass.
				if (DWActor.GroundTiles.ContainsValue(foundTileObject) || DWActor.ActiveHazardTiles.ContainsValue(foundTileObject))
				{
					DWActor.EraseTile(foundTileObject);
					Audio.PlaySoundEffect("sfx_chazz_poof");
				}
				else if (DWActor.WallTiles.ContainsValue(foundTileObject) || DWActor.CeilingTiles.ContainsValue(foundTileObject) || DWActor.BottomGroundTiles.ContainsValue(foundTileObject))
				{
					Die ();
					return;
				}
			}
		}

		// The buffers are cleared after each check so entries from this frame are not handled
		// again next frame.
		for (int i = 0; i < terrainHits.Length; i++)
			terrainHits[i] = null;

		if (playerHit[0] == null)
			return;

		playerHit[0] = null;
		
	}

	public void Die()
	{
		launched = false;
		psm.Play ("MiniDeathExplosion", transform.position, Quaternion.identity);
		Destroy (gameObject);

	}

}
