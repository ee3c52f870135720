/*
 * Scatters rock and shrub prefabs along the ground segments of one world theme, stepping the same
 * way as the bush generator. Generate seeds the random generator, gathers segments through
 * ProceduralBuilder and replaces this theme's rocks root. It then steps from each matching
 * segment's left edge to its last tile centre, rolling for a prefab at each step. Unlike the bush
 * generator, every placement gets the random x offset, the first one included.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Used to populate terrain with Rock and Shrubs
/// </summary>
public class ProceduralRockGenerator : MonoBehaviour
{
	[SerializeField] private int randomSeed = 0;
	[SerializeField] private ProceduralPrefab[] prefabs = new ProceduralPrefab[0];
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
			
			Theme tileInfo =  seg[0].GetComponent<TileInfo>().WorldAssociation;
			if ( tileInfo != worldAssociation )
			{
		
				continue;
			}
			else
			{
			}
			Vector4 boundary = ProceduralBuilder.GetSegmentBounds(seg );

			// For tiles 1 wide centred at 0, 1 and 2, stepping starts at -0.5 and stops once
			// startX reaches 2.
			float startX = boundary.x - seg[0].collider2D.bounds.extents.x;
			float lengthWidth = boundary.y;

			bool isFirst = true;

			while( startX < lengthWidth )
			{
				Vector2 temp = new Vector2( startX, boundary.z);
				ProceduralPrefab generated = Randomize(root, lengthWidth, temp, isFirst);

				if( generated.Prefab == null )
				{
					// Padding.x must be above zero, or an empty roll cannot move startX forward.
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

	public GameObject FindRoot()
	{
		// The rocks root has its own name, so regenerating rocks does not delete the bushes of the
		// same theme, and regenerating bushes does not delete these rocks.
		GameObject element = GameObject.Find( "Procedural Generated Rocks - " + worldAssociation );
		if ( element != null )
		{
			GameObject.DestroyImmediate( element );
		}
		
		GameObject root = new GameObject();
		root.name = "Procedural Generated Rocks - " + worldAssociation;

		return root;
	}


	/// <summary>
	/// The first prefab in array order whose 1 to 99 roll is at or below its Probability is
	/// spawned. If none passes, the returned default entry has a null Prefab.
	/// </summary>
	public ProceduralPrefab Randomize(GameObject root, float maxX, Vector2 atPosition, bool isFirst)
	{
		foreach( ProceduralPrefab prefab in prefabs )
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

		return new ProceduralPrefab();
	}
	
	private GameObject SetupPlacement(GameObject bush, float maxX, Vector2 atPosition, GameObject root, bool isFirst)
	{
		float rotation = UnityEngine.Random.Range( rotationOffset.x, rotationOffset.y );
		float yPos1 = UnityEngine.Random.Range( yOffset.x, yOffset.y );
		float xPos1 = UnityEngine.Random.Range( xOffset.x, xOffset.y );
		
		tk2dSprite sprite = bush.GetComponent<tk2dSprite>();
		
		bush.transform.parent = root.transform;
		
			// Each placement lands xPos1 plus half its sprite width past atPosition.x, and half
			// its height plus yPos1 above the segment top.
			bush.transform.localPosition = new Vector3( atPosition.x + xPos1 + (sprite.GetBounds().size.x / 2.0f), atPosition.y + (sprite.GetBounds().size.y / 2.0f ) + yPos1, 11.2f );
			if( bush.transform.localPosition.x + (sprite.GetBounds().size.x / 2.0f) > maxX )
			{
				float removeHalf = (bush.transform.localPosition.x + (sprite.GetBounds().size.x / 2.0f)) - maxX;
				float scalex = bush.transform.localPosition.x - removeHalf;
				
				bush.transform.localPosition = new Vector3( scalex, bush.transform.localPosition.y, bush.transform.localPosition.z );
			}
		
		bush.transform.localRotation = Quaternion.Euler(0, 0, rotation);
		
		return bush;
	}


	public int RandomSeed
	{
		get{ return randomSeed; }
		set{ randomSeed = value; }
	}

	public ProceduralPrefab[] Prefabs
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
