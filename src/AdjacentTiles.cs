/// <summary>
/// For tiles that need to know their adjacent sibling to help with geometry eg the edge of flat land and build in the air.
/// </summary>
using UnityEngine;

public class AdjacentTiles : MonoBehaviour
{

	private Collider2D mCollider2D;
	private float rayCastLength;

	public AdjacentTiles left;
	public AdjacentTiles right;
	public bool adjacentToHiddenTile = false;

	private Vector2 origin = Vector2.zero;
	
	/// <summary>
	/// Links this tile to its left and right neighbours by casting rays along the Ground layer from
	/// the tile's centre. Each ray is as long as the collider is wide, so it reaches half a width
	/// past each edge. Example: a tile 1 wide at x 3 casts to x 4 and hits a neighbour centred at x
	/// 4, which spans 3.5 to 4.5.
	/// </summary>
	public void SeekAdjacent()
	{
		mCollider2D = GetComponent<Collider2D>();
		if ( mCollider2D == null )
		{
			// Without a collider there is no width to cast with, so both links keep whatever they
			// held before.
			return;
		}

		rayCastLength = mCollider2D.bounds.size.x;
		origin = new Vector2(transform.position.x, transform.position.y);
		
		// Check position right hand side
		RaycastHit2D[] rightHitPoints = Physics2D.RaycastAll(origin, Vector2.right, rayCastLength, 1 << LayerMask.NameToLayer("Ground"));

		TileInfo thisTile = GetComponent<TileInfo>();
		for(int i = 0; i < rightHitPoints.Length; i++)
		{
			// The ray starts at this tile's own centre, so this tile can appear among the hits and
			// is skipped.
			if ( rightHitPoints[i].collider.gameObject == this.gameObject )
			{
				continue;
			}

			// Each hit overwrites Right, so the last other hit in the array decides the link. A
			// refused last hit leaves the link null.
			Right = rightHitPoints[i].collider.gameObject.GetComponent<AdjacentTiles>();

			if ( Right != null )
			{
				// A neighbour from another world theme, or one without the Ground tag, is refused,
				// so each link stays within one theme.
				if ( Right.GetComponent<TileInfo>().WorldAssociation != thisTile.WorldAssociation )
				{
					Right = null;
				}

				else if ( Right.tag != "Ground" )
				{
					Right = null;
				}
				else
				{
				}
			}
		}
		
		// Check position left hand side
		RaycastHit2D[] leftHitPoints = Physics2D.RaycastAll(origin, -Vector2.right, rayCastLength, 1 << LayerMask.NameToLayer("Ground"));

		for(int i = 0; i < leftHitPoints.Length; i++)
		{
			if ( leftHitPoints[i].collider.gameObject == this.gameObject )
			{
				continue;;
			}

			// The same rules as the right-hand pass, mirrored.
			Left = leftHitPoints[i].collider.gameObject.GetComponent<AdjacentTiles>();
			if ( Left != null )
			{
				if ( Left.GetComponent<TileInfo>().WorldAssociation != thisTile.WorldAssociation )
				{
					Left = null;
				}
				
				else if ( Left.tag != "Ground" )
				{
					Left = null;
				}
				else
				{
				}
			}
		}
	}

	public AdjacentTiles Left
	{
		get { return left; }
		protected set { left = value; }
	}

	public AdjacentTiles Right
	{
		get { return right; }
		protected set { right = value; }
	}
}
