/*
 * Turns a theme plus a kind of level piece into a ready-made GameObject. Most factories choose a
 * resource path from the theme: Playground reads from Prefabs/DesignModeVersion, and other themes
 * read from Prefabs/Interactables or from the theme's own folder under Prefabs/Environments. The
 * chosen asset is loaded through Resources.Load and instantiated, and most pieces then get a
 * helper trigger collider from ColliderBuilder, whose object is tagged "delete". When a resource
 * is missing, most methods return null, some after logging, so callers must check the result.
 * CreateBlockChunk is the only method that touches shared state: it sets the static forceBatch
 * flag while it creates tiles and clears it before returning.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class ATBuilder
{
	/// <summary>
	/// Each collectable maps to a prefab of nearly the same name, but WavingSnailMad loads
	/// WavingSnailMean and CandyRocket loads CandyRocketsPickup. Playground reads from the
	/// design-mode folder and every other theme reads from the interactables folder.
	/// </summary>
	public static GameObject CreatePowerUp(Theme theme, Collectables collectable)
	{
		// Only Playground is singled out here; every other theme value takes the default branch.
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					switch (collectable)
					{
						case Collectables.LumpyPotion:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/Lumpy_Potion")) as GameObject;
							}
						case Collectables.CandyBomb:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/CandyBombPickup")) as GameObject;
							}
						case Collectables.ApplePie:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/ApplePie")) as GameObject;
							}
						case Collectables.RegularCoin:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/Coin")) as GameObject;
							}
						case Collectables.SuperCoin:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/SuperCoin")) as GameObject;
							}
						case Collectables.CandyArmor:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/CandyArmorPickup")) as GameObject;
							}
						case Collectables.CandyRocket:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/CandyRocketsPickup")) as GameObject;
							}
						case Collectables.WavingSnailHappy:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/WavingSnailHappy")) as GameObject;
							}
						case Collectables.WavingSnailMad:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/WavingSnailMean")) as GameObject;
							}
						case Collectables.DinkyKey:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/DinkyKey")) as GameObject;
							}
						case Collectables.FancyKey:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/FancyKey")) as GameObject;
							}
					}
					// Reached only when the collectable matches no case; the break falls through
					// to the null return at the end.
					break;
				}
			default:
				{
					//
					// NIGHTY NIGHT THEME
					switch (collectable)
					{
						case Collectables.LumpyPotion:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/Lumpy_Potion")) as GameObject;
							}
						case Collectables.CandyBomb:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/CandyBombPickup")) as GameObject;
							}
						case Collectables.ApplePie:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/ApplePie")) as GameObject;
							}
						case Collectables.RegularCoin:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/Coin")) as GameObject;
							}
						case Collectables.SuperCoin:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/SuperCoin")) as GameObject;
							}
						case Collectables.CandyArmor:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/CandyArmorPickup")) as GameObject;
							}
						case Collectables.CandyRocket:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/CandyRocketsPickup")) as GameObject;
							}
						case Collectables.WavingSnailHappy:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/WavingSnailHappy")) as GameObject;
							}
						case Collectables.WavingSnailMad:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/WavingSnailMean")) as GameObject;
							}
						case Collectables.DinkyKey:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/DinkyKey")) as GameObject;
							}
						case Collectables.FancyKey:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/FancyKey")) as GameObject;
							}
					}
					break;
				}
		}
		// Null here means no prefab was chosen for the collectable.
		return null;
	}

	/// <summary>
	/// Keys reuse the DinkyKey and FancyKey prefabs from the power-up table: Silver maps to the
	/// dinky key and Gold to the fancy key, and Silver is the default when no key type is given.
	/// </summary>
	public static GameObject CreateKey(Theme theme, KeyType keyType = KeyType.Silver)
	{
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					switch (keyType)
					{
						case KeyType.Silver:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/DinkyKey")) as GameObject;
							}
						case KeyType.Gold:
							{
								return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/FancyKey")) as GameObject;
							}
					}
					break;
				}
			default:
				{
					//
					// NIGHTY NIGHT THEME
					switch (keyType)
					{
						case KeyType.Silver:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/DinkyKey")) as GameObject;
							}
						case KeyType.Gold:
							{
								return Object.Instantiate(Resources.Load("Prefabs/Interactables/FancyKey")) as GameObject;
							}
					}
					break;
				}
		}
		// Returned only for a KeyType that is neither Silver nor Gold.
		return null;
	}

	/// <summary>
	/// Lists the sprite definitions in the theme's decal sprite collection, so a caller can see
	/// which sprite names CreateDecal will accept for that theme. It instantiates a temporary copy
	/// of the decal prefab, reads the collection through its tk2dSprite, then destroys the copy, so
	/// no decal is left in the scene.
	/// </summary>
	public static tk2dSpriteDefinition[] DefinitionsForDecal(Theme theme)
	{
		// For example, the Playground theme resolves to
		// Prefabs/Environments/Playground/Decals/decal, because the enum name is pasted into the
		// path.
		Object resource = Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Decals/decal");

		if (resource != null)
		{
			GameObject tempGob = Object.Instantiate(resource) as GameObject;
			tk2dSprite decalSprite = tempGob.GetComponent<tk2dSprite>();
			tk2dSpriteCollectionData collectionData = decalSprite.Collection;
			// The array is held by the sprite collection and not by the temporary object, so
			// destroying the object below does not affect the array that is returned.
			tk2dSpriteDefinition[] sprites = collectionData.inst.spriteDefinitions;
			// DestroyImmediate removes the copy before the method returns, whereas Destroy would
			// only queue it for the end of the frame.
			Object.DestroyImmediate(tempGob);
			return sprites;
		}
		else
		{
			Debug.LogWarning("No decal definitions for " + theme.ToString());
		}
		// Reached only after the warning, when the theme has no decal prefab.
		return null;
	}
	
	/// <summary>
	/// Loads the same decal prefab that DefinitionsForDecal reads, switches it to the named sprite,
	/// sets its sorting order and tags it "Decal". It then adds a box collider that covers the
	/// sprite. Unlike the other factories, it does not check whether the load succeeded.
	/// </summary>
	public static GameObject CreateDecal(Theme theme, string name, int sortingOrder)
	{
		GameObject decal = Object.Instantiate(Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Decals/decal")) as GameObject;
		
		tk2dSprite sprite = decal.GetComponent<tk2dSprite>();
		sprite.SetSprite(name);
		sprite.SortingOrder = sortingOrder;
		decal.tag = "Decal";
		
			// The box size is read from the mesh after SetSprite has run, so it follows the chosen
			// sprite rather than the prefab's default. For example, a mesh spanning 2 by 1 local
			// units gives a 2 by 1 box centred on the decal.
			var width = sprite.GetComponent<MeshFilter>().sharedMesh.bounds.size.x;
			var height = sprite.GetComponent<MeshFilter>().sharedMesh.bounds.size.y;
		
			// The helper collider goes on the Water layer and is tagged "delete", the same tag
			// every helper collider in this class receives.
			var colliderGob = ColliderBuilder.CreateBoxCollider(decal.transform, true, new Vector2(width, height), Vector2.zero, LayerMask.NameToLayer("Water"));
			colliderGob.tag = "delete";
		
		sprite.SetSprite(name);
		
		return decal;
	}

	/// <summary>
	/// Has only a default case, so every theme loads the spike from its own Hazard folder. The
	/// unrotated prefab serves Left, and the other directions turn it about Z: Right by 180, Up by
	/// -90 and Down by 90 degrees.
	/// </summary>
	public static GameObject CreateWallSpike(Theme theme, EmitDirection direction)
	{
		GameObject spike = null;
		Object resource = null;
		switch (theme)
		{
			default:
				resource = Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_wallSpike");
				break;
		}
		// A missing prefab makes the method return null without logging anything.
		if (resource != null)
		{
			spike = Object.Instantiate(resource) as GameObject;
			switch (direction)
			{
				case EmitDirection.Up:
					spike.transform.SetRotZ(-90f);
					break;
				case EmitDirection.Down:
					spike.transform.SetRotZ(90f);
					break;
				case EmitDirection.Left:
					spike.transform.SetRotZ(0f);
					break;
				case EmitDirection.Right:
					spike.transform.SetRotZ(180f);
					break;
			}
			// Every wall spike gets a fixed 1 by 1 box on the Interactable layer, whatever its
			// rotation.
			var colliderGob = ColliderBuilder.CreateBoxCollider(spike.transform, true, new Vector2(1f, 1f), Vector2.zero, LayerMask.NameToLayer("Interactable"));
			colliderGob.tag = "delete";
		}

		return spike;
	}

	/// <summary>
	/// Loads no prefab. It creates an empty object, records the classification and theme on a new
	/// TileInfo, and then passes the object to Spike_Single.Build, which receives the theme and a
	/// variant.
	/// </summary>
	public static GameObject CreateStandardSpike(Theme theme, TileClassification classification)
	{
		GameObject spike = new GameObject();
		var info = spike.AddComponent<TileInfo>();
		info.Classification = classification;
		info.WorldAssociation = theme;
		info.Variant = Variant.Color0;
		
		var creationFunction = new Spike_Single();
		creationFunction.Build(spike, theme, Variant.Color1);

		return spike;
	}
	
	/// <summary>
	/// Both branches run the same steps on the same theme-based path,
	/// Prefabs/Environments/&lt;theme&gt;/Hazard/barrier_breakable. Each successful branch returns
	/// the barrier with a standard trigger box on the Interactable layer.
	/// </summary>
	public static GameObject CreateDestructableBarrier(Theme theme)
	{
		Object resource = null;
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					resource = Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Hazard/barrier_breakable");
					if (resource != null)
					{
						GameObject destructable = Object.Instantiate(resource) as GameObject;
						var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(destructable.transform, LayerMask.NameToLayer("Interactable"));
						colliderGob.tag = "delete";
						return destructable;
					}
					break;
				}
			default:
				{
					//
					// NIGHTY NIGHT THEME
					resource = Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Hazard/barrier_breakable");
					if (resource != null)
					{
						GameObject destructable = Object.Instantiate(resource) as GameObject;
						var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(destructable.transform, LayerMask.NameToLayer("Interactable"));
						colliderGob.tag = "delete";
						return destructable;
					}
					break;
				}
		}
		// Reached only when the load failed; the second message names the exact path that was
		// tried.
		Debug.LogError("Breakable barrier could not be instantiated.");
		Debug.LogError("Please check the path. Prefabs/Environments/" + theme.ToString() + "/Hazard/barrier_breakable");
		return null;
	}
	
	/// <summary>
	/// The key type chooses the prefab name: Gold gives barrier_locked_fancy and Silver gives
	/// barrier_locked_dinky. The theme only chooses the folder, design-mode for Playground and
	/// interactables otherwise.
	/// </summary>
	public static GameObject CreateLockableBarrier(Theme theme, KeyType keyType)
	{
		Object resource = null;
		// Only Gold and Silver assign a prefab name below.
		string color = string.Empty;
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					if(keyType == KeyType.Gold)
							color = "barrier_locked_fancy";
					else if(keyType == KeyType.Silver)
							color = "barrier_locked_dinky";
				
					resource = Resources.Load("Prefabs/DesignModeVersion/" + color);
					break;
				}
			default:
				{
					//
					// NIGHTY NIGHT THEME
					if (keyType == KeyType.Gold)
							color = "barrier_locked_fancy";
					else if (keyType == KeyType.Silver)
							color = "barrier_locked_dinky";
				
					resource = Resources.Load("Prefabs/Interactables/" + color);
					break;
				}
		}
		
		
		// Both theme branches share this ending, which adds the same Interactable trigger box used
		// for breakable barriers.
		if (resource != null)
		{
			GameObject destructable = Object.Instantiate(resource) as GameObject;
			var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(destructable.transform, LayerMask.NameToLayer("Interactable"));
			colliderGob.tag = "delete";
			return destructable;
		}

		Debug.LogError("Lockable barrier could not be instantiated.");
		return null;
	}
	
	/// <summary>
	/// Playground always loads one portal prefab and ignores type. Other themes map type 0 to
	/// WarpPortal, 1 to WarpPortalNighto and 2 to WarpPortalCreateMode; any other type leaves
	/// resource null, so the method logs an error and returns null.
	/// </summary>
	public static GameObject CreateWarpPortal(Theme theme, int portalId, int exitPortalID, int type)
	{
		Object resource = null;
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					resource = Resources.Load("Prefabs/DesignModeVersion/WarpPortal");
					break;
				}
			default:
				{
					if (type == 0)
						resource = Resources.Load("Prefabs/Interactables/WarpPortal");
					else if (type == 2)
						resource = Resources.Load("Prefabs/Interactables/WarpPortalCreateMode");
					else if (type == 1)
						resource = Resources.Load("Prefabs/Interactables/WarpPortalNighto");
					break;
				}
		}
		if (resource != null)
		{
			GameObject portal = Object.Instantiate(resource) as GameObject;
			// GetComponent searches only the root object, so the PortalAT component must be on the
			// prefab's root. The portal's own id and its exit id are copied onto that component.
			PortalAT portalAT = portal.GetComponent<PortalAT>();
			portalAT.portalID = portalId;
			portalAT.exitPortalID = exitPortalID;
			var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(portal.transform, LayerMask.NameToLayer("Interactable"));
			colliderGob.tag = "delete";
			return portal;
		}
		
		Debug.LogError("Warp Portal could not be instantiated.");
		return null;
	}

	/// <summary>
	/// Builds a hierarchy of a root, then a Body that carries MovingPlatform, then the given tiles
	/// and a MoveWithTrigger child under Body. The caller's tiles are moved into this hierarchy
	/// rather than copied.
	/// </summary>
	public static GameObject CreateMovingPlatform(int spaces, Vector2 direction, int width, int height, float speed = 2.0f, float startHoldDuration = 1.0f, float endHoldDuration = 1.0f, params GameObject[] tiles)
	{
		GameObject builtPlatform = new GameObject("Moving Platform Root");
		GameObject body = new GameObject("Body");
		MovingPlatform movingPlatform = body.AddComponent<MovingPlatform>();
		movingPlatform.Spaces = spaces;
		movingPlatform.Speed = speed;
		movingPlatform.StartHoldDuration = startHoldDuration;
		movingPlatform.EndHoldDuration = endHoldDuration;
		movingPlatform.MoveDirection = direction;
		body.transform.parent = builtPlatform.transform;

		int tilesLength = tiles.Length;
		for(int i = 0; i < tilesLength; i++)
		{
			// Setting transform.parent keeps the world position by default, which would rewrite
			// the local position. Saving it first and restoring it afterwards means a tile at
			// local (2, 0) ends up at (2, 0) relative to Body.
			Vector3 pos = tiles [i].transform.localPosition;
			tiles [i].transform.parent = body.transform;
			tiles[i].transform.localPosition = pos;	
			// The suffix lets moving tiles be told apart by name from static ones.
			tiles [i].name += "_Moving";
		}

		// This is the horizontal centre of the row, assuming the tiles start at local x 0. For
		// example, a width of 3 gives 3 * TILE_SIZE / 2 - TILE_SIZE / 2 = TILE_SIZE, which is the
		// centre of the middle tile.
		float moveWidth = (width *(TILE_SIZE)) / 2.0f - TILE_SIZE/2.0f;
		float yheight = 1.65f;
		GameObject edgeHolder = new GameObject("MoveWithTrigger");
		edgeHolder.transform.parent = body.transform;
		edgeHolder.transform.SetLocalPosition(moveWidth, yheight, 0);
		// The edge collider's points are scaled with this object, so its length grows with the
		// platform's width in tiles.
		edgeHolder.transform.SetScaleX(width * TILE_SIZE);
		var edge = edgeHolder.AddComponent<EdgeCollider2D>();
		edge.isTrigger = true;
		var moveWith = edgeHolder.AddComponent<MoveWithTrigger>();
		// MovingPlatform keeps a direct reference to the trigger so it does not have to search for
		// it later.
		movingPlatform.moveWithTrigger = moveWith;

		var moveWithGob = moveWith.gameObject;
		moveWithGob.layer = LayerMask.NameToLayer("Proximity");

		// Unlike the other helper colliders, this one is attached to the root rather than to Body,
		// so it does not travel with the moving tiles.
		var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(builtPlatform.transform, LayerMask.NameToLayer("Water"));
		colliderGob.tag = "delete";
		return builtPlatform;
	}
	
	/// <summary>
	/// Lays out a width by height rectangle of terrain tiles. The top-left tile sits at
	/// initialPosition, columns step right by TILE_SIZE and rows step down by TILE_SIZE. Tiles come
	/// back unparented, in the order top row, then middle rows left to right, then bottom row. For
	/// example, 3 by 3 gives leftCap, ground, rightCap; leftEdge, wall, rightEdge; leftCorner,
	/// bottomEdge, rightCorner. A width or height below 1 gives an empty array.
	/// </summary>
	public static GameObject[] CreateBlockChunk(Vector3 initialPosition, int width, int height, Theme theme, Variant variant)
	{
		List<GameObject> chunk = new List<GameObject>();
	
		// forceBatch stays true for every CreateTerrainTile call in this method and is cleared
		// just before the return.
		forceBatch = true;
		
		//Generate top row
		if (width == 1)
		{ 
			// A one-column chunk is a tower when it is taller than one tile, and a single
			// two-sided tile when it is exactly one tile high.
			if (height > 1)
			{
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_tower_cap, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y, initialPosition.z);
				chunk.Add(gob);
			}
			else if( height == 1)
			{
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_single, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y, initialPosition.z);
				chunk.Add(gob);
			}
		}
		else if(width > 1)
		{
			// For a width of 2, the middle loop runs zero times, so the row is just the left and
			// right caps.
			if (height > 1)
			{
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_ground_leftCap, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y, initialPosition.z);
				chunk.Add(gob);
				
				for (int i = 1; i < width - 1; i++)
				{
					GameObject gob2 = CreateTerrainTile(theme, TileClassification.terrain_ground, variant);
					gob2.transform.SetLocalPosition(initialPosition.x + (i*TILE_SIZE), initialPosition.y, initialPosition.z);
					chunk.Add(gob2);
				}
				
				GameObject gob3 = CreateTerrainTile(theme, TileClassification.terrain_ground_rightCap, variant);
				gob3.transform.SetLocalPosition(initialPosition.x + ((width - 1) * TILE_SIZE), initialPosition.y, initialPosition.z);
				chunk.Add(gob3);
			}
			else if (height == 1)
			{
				// A one-row chunk uses two-sided pieces instead of the ground pieces used by the
				// top row of a taller chunk.
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_leftCap, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y, initialPosition.z);
				chunk.Add(gob);
				
				for (int i = 1; i < width - 1; i++)
				{
					GameObject gob2 = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_middle, variant);
					gob2.transform.SetLocalPosition(initialPosition.x + (i*TILE_SIZE), initialPosition.y, initialPosition.z);
					chunk.Add(gob2);
				}
				
				GameObject gob3 = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_rightCap, variant);
				gob3.transform.SetLocalPosition(initialPosition.x + ((width - 1) * TILE_SIZE), initialPosition.y, initialPosition.z);
				chunk.Add(gob3);
			}
		}
		
		//Add wall pieces to widths > 1 and heights > 1
		if (width == 1){
			
			if (height > 1)
			{
				// Fills rows 1 to height - 2; for a height of 2, no middle pieces are made and the
				// cap sits directly on the base.
				for (int i = 1; i < height - 1; i++)
				{
					GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_tower_middle, variant);
					gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y - (i * TILE_SIZE), initialPosition.z);
					chunk.Add(gob);
				}
			}
		}
		else if (width > 1 && height > 1)
		{

			// Each inner row runs leftEdge, then width - 2 wall pieces, then rightEdge, one
			// TILE_SIZE lower for each i.
			for(int i = 1; i < height - 1; i++)
			{
				//Generate row
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_wall_leftEdge, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y - (i * TILE_SIZE), initialPosition.z);
				chunk.Add(gob);
				
				for (int ii = 1; ii < width - 1; ii++)
				{
					GameObject gob2 = CreateTerrainTile(theme, TileClassification.terrain_wall, variant);
					gob2.transform.SetLocalPosition(initialPosition.x + (ii*TILE_SIZE), initialPosition.y - (i * TILE_SIZE), initialPosition.z);
					chunk.Add(gob2);
				}

				GameObject gob3 = CreateTerrainTile(theme, TileClassification.terrain_wall_rightEdge, variant);
				gob3.transform.SetLocalPosition(initialPosition.x + ((width - 1) * TILE_SIZE), initialPosition.y - (i * TILE_SIZE), initialPosition.z);
				chunk.Add(gob3);

			}	
		}
		
		//Generate bottom row
		if (width == 1)
		{
			
			if (height > 1)
			{
				// The base sits height - 1 tiles below the top. For example, with a height of 3
				// the cap is at y, the middle at y - TILE_SIZE and the base at y - 2 * TILE_SIZE.
				GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_tower_base, variant);
				gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y - ((height - 1) * TILE_SIZE), initialPosition.z);
				chunk.Add(gob);
			}
		}
		else if (width > 1 && height > 1)
		{
			
			// The bottom row uses corner pieces at both ends and bottomEdge pieces between them,
			// all at the same y as the tower base would use.
			GameObject gob = CreateTerrainTile(theme, TileClassification.terrain_wall_leftCorner, variant);
			gob.transform.SetLocalPosition(initialPosition.x, initialPosition.y - ((height - 1) * TILE_SIZE), initialPosition.z);
			chunk.Add(gob);
				
			for (int i = 1; i < width - 1; i++)
			{
				GameObject gob2 = CreateTerrainTile(theme, TileClassification.terrain_wall_bottomEdge, variant);
				gob2.transform.SetLocalPosition(initialPosition.x + (i*TILE_SIZE), initialPosition.y - ((height - 1) * TILE_SIZE), initialPosition.z);
				chunk.Add(gob2);
			}

			GameObject gob3 = CreateTerrainTile(theme, TileClassification.terrain_wall_rightCorner, variant);
			gob3.transform.SetLocalPosition(initialPosition.x + ((width - 1) * TILE_SIZE), initialPosition.y - ((height - 1) * TILE_SIZE), initialPosition.z);
			chunk.Add(gob3);
		}

		forceBatch = false;
		return chunk.ToArray();
	}

	/// <summary>
	/// Rejects a spaces value of zero or less. Otherwise it creates a root that carries
	/// HazardPillarEmitter with the given timings and rotates the root by direction: Up 0, Down
	/// 180, Right -90 and Left 90 degrees. It then stacks spaces segments under that root.
	/// </summary>
	public static GameObject CreateHazardPillar(int spaces, EmitDirection direction, Theme theme, Variant variant, float speed = 0.9f, float startHoldDuration = 0.75f, float endHoldDuration = 0.1f)
	{
		if (spaces <= 0)
		{
			Debug.LogWarning("Fire Pillars cannot be made with spaces <= 0.");
			return null;
		}
		GameObject pillar = new GameObject("Hazard Pillar Root");
		HazardPillarEmitter emitter = pillar.AddComponent<HazardPillarEmitter>();
		emitter.speed = speed;
		emitter.startHoldDuration = startHoldDuration;
		emitter.endHoldDuration = endHoldDuration;

		switch (direction)
		{
			case EmitDirection.Up:
				pillar.transform.SetRotZ(0);
				break;
			case EmitDirection.Down:
				pillar.transform.SetRotZ(180);
				break;
			case EmitDirection.Right:
				pillar.transform.SetRotZ(-90);
				break;
			case EmitDirection.Left:
				pillar.transform.SetRotZ(90);
				break;
		}

		GameObject lastPart = pillar;
		// Each pass loads one segment, so the finished pillar contains up to spaces segments.
		for (int i = 0; i < spaces; i++)
		{
			Object resource = null;
			
			switch (theme)
			{
				case(Theme.DesignMode):
					{
						resource = Resources.Load("Prefabs/DesignModeVersion/hazard_liquid_ball_stack");
						break;
					}
				default:
					{
						resource = Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_liquid_ball_stack");
						break;
					}
			}
			

			if (resource != null)
			{
				GameObject spike = Object.Instantiate(resource) as GameObject;
				// The sorting order counts down the chain, so spaces 3 gives orders 3, 2 and 1,
				// and the first segment draws on top.
				spike.GetComponent<tk2dSprite>().SortingOrder = spaces - i;
				// Each segment becomes a child of the previous one at local zero, so all segments
				// share the root's position and rotation, nested spaces levels deep. If a load
				// fails, that pass is skipped and the next segment attaches to the last one that
				// loaded.
				spike.transform.parent = lastPart.transform;
				spike.transform.SetLocalPosition(0, 0, 0);
				lastPart = spike;
				var colliderGob = ColliderBuilder.CreateStandardBoxColliderAsTrigger(spike.transform, LayerMask.NameToLayer("Interactable"));
				colliderGob.tag = "delete";
			}
		}

		return pillar;
	}
	
	/// <summary>
	/// Playground loads the design-mode Switch prefab and every other theme loads the interactables
	/// one. GetComponentInChildren searches the root and its active descendants, so the Switch
	/// script may sit below the root.
	/// </summary>
	public static GameObject CreateSwitch(Theme theme, int switchId, bool initialState)
	{
		Object resource = null;
		
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					resource = Resources.Load("Prefabs/DesignModeVersion/Switch");
					break;
				}
			default:
				{
					resource = Resources.Load("Prefabs/Interactables/Switch");
					break;
				}
		}

		if (resource != null)
		{
			GameObject switch_gob = Object.Instantiate(resource) as GameObject;
			Switch switch_script = switch_gob.GetComponentInChildren<Switch>();
			// The switch's id and starting state are written before the object is returned, so the
			// caller gets it already configured.
			switch_script.switchID = switchId;
			switch_script.startOn = initialState;
				
			return switch_gob;
		}
		Debug.LogError("Switch could not be instantiated.");
		return null;
	}

	/// <summary>
	/// Follows the same theme-to-folder choice as CreateSwitch and writes switchId onto the
	/// SwitchBlock found on the root or any active child. A missing prefab leads to an error log
	/// and a null return.
	/// </summary>
	public static GameObject CreateSwitchBlock(Theme theme, int switchId)
	{
		Object resource = null;
		
		switch (theme)
		{
			case(Theme.DesignMode):
				{
					//
					// STANDARD THEME
					resource = Resources.Load("Prefabs/DesignModeVersion/SwitchBlock");
					break;
				}
			default:
				{
					resource = Resources.Load("Prefabs/Interactables/SwitchBlock");
					break;
				}
		}
		
		if (resource != null)
		{
			GameObject switch_gob = Object.Instantiate(resource) as GameObject;
			SwitchBlock switch_script = switch_gob.GetComponentInChildren<SwitchBlock>();
			switch_script.SwitchId = switchId;
			return switch_gob;
		}
		Debug.LogError("Switch could not be instantiated.");
		return null;
	}
	
	public static GameObject CreateExpandingPlatform(Theme theme, Variant variant, EmitDirection direction, int width, int height, float speed = 2.0f, float startHoldDuration = 1.0f, float endHoldDuration = 1.0f)
	{
		int spaces = 0;
		if (direction == EmitDirection.Down || direction == EmitDirection.Up)
		{
			spaces = height;
		}
		else if (direction == EmitDirection.Left || direction == EmitDirection.Right)
		{
			spaces = width;
		}

		GameObject builtPlatform = new GameObject("Expanding Platform Root");
		builtPlatform.transform.SetPosition(0, 0, 0);
		return builtPlatform;
	}
}
