/*
 * Scatters bush prefabs along the ground segments of one world theme. Generate seeds Unity's
 * random generator, gathers segments through ProceduralBuilder and replaces this theme's root
 * object. It then walks each matching segment from its left edge, rolling for a bush at every
 * step. Each bush is parented under the root, offset and rotated by random amounts within the
 * inspector ranges, and raised onto the segment top.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Used to populate terrain with bushes
/// </summary>
public class ProceduralBushGeneration : MonoBehaviour
{
	[SerializeField] private int randomSeed = 0;
	[SerializeField] private ProceduralBushPrefab[] prefabs = new ProceduralBushPrefab[0];
	[SerializeField] private Vector2 xOffset = Vector2.zero;
	[SerializeField] private Vector2 yOffset = Vector2.zero;
	[SerializeField] private Vector2 rotationOffset = Vector2.zero;
	[SerializeField] private Vector2 padding = new Vector2(Game.TILE_SIZE, Game.TILE_SIZE);
	[SerializeField] private Theme worldAssociation = Theme.None;

	// Use this for generation
	public void Generate()
	{
		// With a fixed seed, every later draw in the run follows the same sequence.
		UnityEngine.Random.seed = randomSeed;

		List<List<AdjacentTiles>> segments = ProceduralBuilder.GatherSegments();
		GameObject root = FindRoot();

		
		foreach( List<AdjacentTiles> seg in segments )
		{
			
			// The first tile's theme decides for the whole segment.
			Theme tileInfo =  seg[0].GetComponent<TileInfo>().WorldAssociation;
			if ( tileInfo != worldAssociation )
			{
		
				continue;
			}
			else
			{
			}
			Vector4 boundary = ProceduralBuilder.GetSegmentBounds(seg );

			// Stepping starts at the first tile's left edge and stops once startX reaches
			// boundary.y, the last tile's centre x. For tiles 1 wide centred at 0 to 4, that runs
			// from -0.5 to 4.
			float startX = boundary.x - seg[0].collider2D.bounds.extents.x;
			float lengthWidth = boundary.y;

			bool isFirst = true;
			while( startX < lengthWidth )
			{
				Vector2 temp = new Vector2( startX, boundary.z);
				ProceduralBushPrefab generated = RandomizeBush(root, lengthWidth, temp, isFirst);

				// An empty roll advances by Padding.x and a placed bush by a random step between
				// Padding.x and Padding.y. Padding.x must be above zero, or an empty roll cannot
				// move startX forward.
				if( generated.Prefab == null )
				{
					startX += Padding.x;	
				}
				else
				{
					startX += UnityEngine.Random.Range( Padding.x, Padding.y );
					
				}

				isFirst = false;
			}
		}
	}

	/// <summary>
	/// Deletes any root left from an earlier run for this theme, so regenerating replaces the
	/// bushes instead of adding more. DestroyImmediate also works outside play mode, where Destroy
	/// cannot be used.
	/// </summary>
	public GameObject FindRoot()
	{
		GameObject element = GameObject.Find( "Procedural Generated Bushes - " + worldAssociation );
		if ( element != null )
		{
			GameObject.DestroyImmediate( element );
		}
		
		// The new root has no parent and sits at the world origin, so the bushes' local positions
		// below equal world positions.
		GameObject root = new GameObject();
		root.name = "Procedural Generated Bushes - " + worldAssociation;

		return root;
	}


	/// <summary>
	/// Tries the prefabs in array order and spawns the first one whose roll passes, so earlier
	/// entries take precedence. Integer Random.Range(1, 100) yields 1 to 99, so a Probability of 50
	/// passes on 50 of 99 rolls and 100 always passes. If no roll passes, a default entry with a
	/// null Prefab is returned.
	/// </summary>
	public ProceduralBushPrefab RandomizeBush(GameObject root, float maxX, Vector2 atPosition, bool isFirst)
	{
		foreach( ProceduralBushPrefab prefab in prefabs )
		{
			int roll = UnityEngine.Random.Range(1, 100);
			if ( roll <= prefab.Probability )
			{
				GameObject element = Instantiate( prefab.Prefab ) as GameObject;
				element.SetActive(true);
				element.name = "Procedural Bush - " + element.name;

				SetupPlacement(element, maxX, atPosition, root, isFirst);

				return prefab;
			}
		}

		return new ProceduralBushPrefab();
	}
	
	private GameObject SetupPlacement(GameObject bush, float maxX, Vector2 atPosition, GameObject root, bool isFirst)
	{
		// All three offsets are drawn even when xPos1 goes unused, so the random sequence is the
		// same whatever isFirst is.
		float rotation = UnityEngine.Random.Range( rotationOffset.x, rotationOffset.y );
		float yPos1 = UnityEngine.Random.Range( yOffset.x, yOffset.y );
		float xPos1 = UnityEngine.Random.Range( xOffset.x, xOffset.y );
		
		tk2dSprite sprite = bush.GetComponent<tk2dSprite>();
		
		bush.transform.parent = root.transform;
		
		if( isFirst )
		{
			// The first bush gets no random x offset, only half its sprite width past
			// atPosition.x. It is raised by half its height plus yPos1.
			bush.transform.localPosition = new Vector3( atPosition.x + (sprite.GetBounds().size.x / 2.0f), atPosition.y + (sprite.GetBounds().size.y / 2.0f ) + yPos1, 11.2f );
		}
		else
		{
			bush.transform.localPosition = new Vector3( atPosition.x + xPos1 + (sprite.GetBounds().size.x / 2.0f), atPosition.y + (sprite.GetBounds().size.y / 2.0f ) + yPos1, 11.2f );
			if( bush.transform.localPosition.x + (sprite.GetBounds().size.x / 2.0f) > maxX )
			{
				float removeHalf = (bush.transform.localPosition.x + (sprite.GetBounds().size.x / 2.0f)) - maxX;
				float scalex = bush.transform.localPosition.x - removeHalf;
				
				bush.transform.localPosition = new Vector3( scalex, bush.transform.localPosition.y, bush.transform.localPosition.z );
			}
		}
		
		// Rotation is about z only, within rotationOffset.
		bush.transform.localRotation = Quaternion.Euler(0, 0, rotation);
		
		return bush;
	}


	public int RandomSeed
	{
		get{ return randomSeed; }
		set{ randomSeed = value; }
	}

	public ProceduralBushPrefab[] Prefabs
	{
		get{ return prefabs; }
		set{ prefabs = value; }
	}

	public Vector2 XOffset
	{
		get{ return xOffset; }
		set{ xOffset = value; }
	}

	public Vector2 YOffset
	{
		get{ return yOffset; }
		set{ yOffset = value; }
	}

	public Vector2 RotationOffset
	{
		get{ return rotationOffset; }
		set{ rotationOffset = value; }
	}

	public Vector2 Padding
	{
		get{ return padding; }
		set{ padding = value; }
	}

	public Theme WorldAssociation
	{
		get{ return worldAssociation; }
		set{ worldAssociation = value; }
	}
}
