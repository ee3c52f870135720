/*
 * Groups the scene's ground tiles into horizontal runs for the bush and rock generators.
 * GatherSegments links each tile to its neighbours and walks the Left and Right chains from every
 * tile not yet claimed. It collects each run as a segment, then sorts every segment by x, and
 * GetSegmentBounds reads the ends and the top of a sorted segment. Both lists are static and
 * cleared at the start of each gather, so the next call empties the list that an earlier call
 * returned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for use in procedural building tiles.
/// </summary>
public static class ProceduralBuilder
{
	/// <summary>
	/// Tiles already placed in a segment or passed over; within one gather, each tile is claimed at
	/// most once.
	/// </summary>
	private static List<AdjacentTiles> closedList = new List<AdjacentTiles>();
	private static List<List<AdjacentTiles>> segments = new List<List<AdjacentTiles>>();

	/// <summary>
	/// Gets the width and highest position of the segment.
	/// </summary>
	/// <param name="segment">Segment.</param>
	public static Vector4 GetSegmentBounds( List<AdjacentTiles> segment )
	{
		// Packs four values: x is the first tile's centre x, y the last tile's centre x, z the top
		// edge of the first tile, and w the distance between the two centres. Tiles of height 1
		// centred at x 0 to 4 and y 2 give (0, 4, 2.5, 4). The segment must be non-empty and
		// already sorted left to right.
		Vector4 bounds = new Vector3();
		bounds.x = segment[0].transform.position.x;
		bounds.y = segment[segment.Count-1].transform.position.x;
		bounds.z = segment[0].transform.position.y + segment[0].collider2D.bounds.extents.y;
		bounds.w = Mathf.Abs(bounds.x - bounds.y);

		return bounds;
	}


	private static void OrderTilesFromLeftToRight()
	{
		for( int i = 0; i < segments.Count; i++ )
		{
			// The left walk adds tiles after the seed in right-to-left order. A run A, B, C seeded
			// at B is gathered as B, A, C and sorted here to A, B, C.
			segments[i].Sort( delegate(AdjacentTiles a, AdjacentTiles b){
				return a.transform.position.x.CompareTo(b.transform.position.x); } );
		}
	}

	public static List<List<AdjacentTiles>> GatherSegments()
	{
		closedList.Clear();
		segments.Clear();

		// Each tile's SeekAdjacent runs inside this loop, just before that tile is tested as a
		// seed.
		TileInfo[] tileInfos = GameObject.FindObjectsOfType<TileInfo>();
		for( int i = 0; i < tileInfos.Length; i++ )
		{
			AdjacentTiles adjacent = tileInfos[i].GetComponent<AdjacentTiles>();
			
			if ( adjacent == null )
			{
				continue;
			}

			adjacent.SeekAdjacent();

			// Claimed tiles and tiles without a collider never start a segment.
			if ( closedList.Contains( adjacent ) || adjacent.GetComponent<Collider2D>() == null )
			{
				continue;
			}

			List<AdjacentTiles> tileSegment = new List<AdjacentTiles>();

			

			AdjacentTiles stepThrough = null;
			TileInfo stepThroughInfo = null;

			//add itself
			if( adjacent.tag == "Ground" )
			{
				// A seed without the Ground tag is not added, but both walks still start from its
				// links.
				tileSegment.Add( adjacent );
				closedList.Add( adjacent );
			}

			//traverse left
			stepThrough = adjacent.Left;
			if( stepThrough != null )
			{
				stepThroughInfo = stepThrough.GetComponent<TileInfo>();
			}
			// A walk ends at the first missing link or the first tile without the Ground tag.
			// Already claimed tiles are stepped through instead of ending the run.
			while ( stepThrough != null && stepThroughInfo.tag == "Ground" )
			{
				if ( closedList.Contains( stepThrough ) )
				{
					stepThrough = stepThrough.Left;

					if( stepThrough != null )
					{
						stepThroughInfo = stepThrough.GetComponent<TileInfo>();
					}
				}
				else if ( stepThrough.GetComponent<Collider2D>() == null )
				{
					closedList.Add( stepThrough );
					stepThrough = stepThrough.Left;
				}
				else
				{
					tileSegment.Add( stepThrough );
					closedList.Add( stepThrough );
					stepThrough = stepThrough.Left;

					if( stepThrough != null )
					{
						stepThroughInfo = stepThrough.GetComponent<TileInfo>();
					}
				}
			}

			//traverse right
			stepThrough = adjacent.Right;
			if( stepThrough != null )
			{
				stepThroughInfo = stepThrough.GetComponent<TileInfo>();
			}
			while ( stepThrough != null && stepThroughInfo.tag == "Ground" )
			{
				if ( closedList.Contains( stepThrough ) )
				{
					stepThrough = stepThrough.Right;
					if( stepThrough != null )
					{
						stepThroughInfo = stepThrough.GetComponent<TileInfo>();
					}
				}
				else if ( stepThrough.GetComponent<Collider2D>() == null )
				{
					closedList.Add( stepThrough );
					stepThrough = stepThrough.Right;
				}
				else
				{
					tileSegment.Add( stepThrough );
					closedList.Add( stepThrough );
					stepThrough = stepThrough.Right;
					if( stepThrough != null )
					{
						stepThroughInfo = stepThrough.GetComponent<TileInfo>();
					}
				}
			}

			// A seed that added nothing produces no empty segment.
			if ( tileSegment.Count > 0 )
			{
				segments.Add( tileSegment );
			}
		}

		OrderTilesFromLeftToRight();

		return segments;
	}
}
