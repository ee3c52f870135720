/*
 * Each nested TileModel subclass turns an empty root GameObject into one tile. Its Build renames
 * the root after the theme and tile kind, asks PieceCreator for one visual piece made from a fixed
 * list of TilePiece parts, parents that piece under the root at unit scale, and then adds the
 * colliders that suit the tile. Solid ground and wall tiles get a terrain box collider and an edge
 * collider generator fed either GroundEdgePointArray or WallEdgePointArray. Tunnels get a tunnel
 * collider and a tile-sized box. One-sided platforms nest the piece in a raised holder, and
 * ladders add ladder-layer triggers; in the classic theme ladders instantiate a prefab from
 * Resources. Every Build returns the visual piece rather than the root, and returns null before
 * any collider is added when the piece can't be made.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

public static partial class ATBuilder
{
    private partial class Terrain_Wall_RightCorner : TileModel
    {
		/// <summary>
		/// Combines the background, the upper and lower right edges and the bottom edge, so the
		/// tile has a right side and an underside but no topper or cap pieces.
		/// </summary>
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			// The name is the theme's enum text followed by the tile kind; for example,
			// Theme.classic gives "classic_Terrain_Wall_RightCorner". Every Build overwrites
			// whatever name the caller gave the root.
			root.name = theme + "_Terrain_Wall_RightCorner";
			GameObject centerPiece = null;
			// The third argument comes from TrueWhenPlaying() here and in almost every tile; only
			// the ladder top passes a constant false. The array lists the parts that PieceCreator
			// combines into the single GameObject it returns.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
			// A null piece ends the build early. The root keeps its new name but gets no child and
			// no colliders, and the caller receives null.
			if(centerPiece == null) return null;
			// Assigning transform.parent keeps the piece's world transform, which can change its
			// local scale when the root is scaled. For that reason the scale is set after the
			// reparent, not before.
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			// The box collider goes on the root with the "Terrain" layer index.
			// LayerMask.NameToLayer returns -1 when no layer has that name, so the layer has to
			// exist in the project's layer settings.
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			// The edge generator receives the same "Terrain" name and a point array. This corner
			// tile picks GroundEdgePointArray, while the GroundWall tiles below pick
			// WallEdgePointArray.
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			// The caller gets the visual child; the root it passed in already holds the colliders.
			return centerPiece;
		}
    }

    /// <summary>
    /// The bottom tower segment surrounds its background with both side edges and a bottom edge,
    /// and it has no topper.
    /// </summary>
    private class Terrain_Tower_Base : TileModel
    {
		public Terrain_Tower_Base()
		{
		}

		/// <summary>
		/// Builds the piece and colliders exactly like the other terrain tiles; only the part list
		/// and the edge point array differ.
		/// </summary>
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tower_Base";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			// Base and middle tower segments use WallEdgePointArray. The cap, which carries the
			// topper and small caps, uses GroundEdgePointArray instead.
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// The top tower segment has both side edges, GL_Topper and small caps on the left and right,
    /// and no bottom edge.
    /// </summary>
    private class Terrain_Tower_Cap : TileModel
    {
		public Terrain_Tower_Cap()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tower_Cap";
			GameObject centerPiece = null;
			// This is the longest tower list: five side and background parts plus three top parts.
			// Dropping GL_Topper would leave the cap looking like a middle segment.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			return centerPiece;
		}

    }

    /// <summary>
    /// The repeating tower segment has only the background and both side edges, with no top or
    /// bottom piece, so stacked segments meet without a border between them.
    /// </summary>
    private class Terrain_Tower_Middle : TileModel
    {
		public Terrain_Tower_Middle()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tower_Middle";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// Puts large caps on both sides of a plain background, with no edge or bottom pieces.
    /// </summary>
    private class Terrain_GroundWall_LeftCap_RightCap : TileModel
    {
		public Terrain_GroundWall_LeftCap_RightCap()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCap_RightCap";
			GameObject centerPiece = null;
			// Large caps replace the side edges used by the tower tiles; the list has no
			// GL_Topper.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_LeftLargeCap(), new GL_RightLargeCap() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// Every GroundWall tile mixes a large cap with some edge or bottom pieces. All of them use the
    /// terrain box collider and WallEdgePointArray, so only the TilePiece list tells them apart.
    /// </summary>
    private class Terrain_GroundWall_RightCap_RightEdge : TileModel
    {
		public Terrain_GroundWall_RightCap_RightEdge()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_RightCap_RightEdge";
			GameObject centerPiece = null;
			// This is the right-hand mirror of LeftCap_LeftEdge: a right large cap plus both right
			// edge halves.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_RightLargeCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// Differs from LeftCap_LeftEdge only by the extra GL_BottomEdge. RightCapCorner is its mirror
    /// on the right side.
    /// </summary>
    private class Terrain_GroundWall_LeftCapCorner : TileModel
    {
		public Terrain_GroundWall_LeftCapCorner()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCapCorner";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftLargeCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge()  });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    private class Terrain_GroundWall_LeftCap_LeftEdge : TileModel
    {
		public Terrain_GroundWall_LeftCap_LeftEdge()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCap_LeftEdge";
			GameObject centerPiece = null;
			// The trailing comma inside the array initializer is legal C# and adds no element, so
			// the list has four parts.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftLargeCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    private class Terrain_GroundWall_RightCapCorner : TileModel
    {
		public Terrain_GroundWall_RightCapCorner()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_RightCapCorner";
			GameObject centerPiece = null;
			// Right large cap, both right edge halves and the bottom edge: the same shape as
			// LeftCapCorner, flipped.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_RightLargeCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge()  });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// Has a left large cap and a bottom edge only, with no side edge pieces. RightCap_BottomEdge
    /// is the mirror.
    /// </summary>
    private class Terrain_GroundWall_LeftCap_BottomEdge : TileModel
    {
		public Terrain_GroundWall_LeftCap_BottomEdge()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCap_BottomEdge";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_LeftLargeCap(), new GL_BottomEdge()  });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    private class Terrain_GroundWall_RightCap_BottomEdge : TileModel
    {
		public Terrain_GroundWall_RightCap_BottomEdge()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_RightCap_BottomEdge";
			GameObject centerPiece = null;
			// Same two-part decoration as LeftCap_BottomEdge on the opposite side.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_RightLargeCap(), new GL_BottomEdge()  });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// The tunnel tiles all use GL_CaveBackground and a tunnel topper. The four variants differ
    /// only in which tunnel edges they include: Single has both, LeftEdge and RightEdge have one
    /// each, and Center has none.
    /// </summary>
    private class Terrain_Tunnel_Single : TileModel
    {
		public Terrain_Tunnel_Single()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tunnel_Single";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_CaveBackground(),new GL_Tunnel_LeftEdge(), new GL_Tunnel_RightEdge(), new GL_Tunnel_Topper() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			// Tunnel tiles skip the terrain box and the edge generator. CreateTunnelCollider
			// receives the root transform, and a second box, TILE_SIZE by TILE_SIZE with zero
			// offset, is added with the flag set to true.
			ColliderBuilder.CreateTunnelCollider(root.transform);
			ColliderBuilder.CreateBoxCollider(root.transform, true, new Vector2(TILE_SIZE,TILE_SIZE), Vector2.zero);


			return centerPiece;
		}

    }

    private class Terrain_Tunnel_LeftEdge : TileModel
    {
		public Terrain_Tunnel_LeftEdge()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tunnel_LeftEdge";
			GameObject centerPiece = null;
			// The list leaves out GL_Tunnel_RightEdge, so only the left side of the tunnel is
			// drawn.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_CaveBackground(),new GL_Tunnel_LeftEdge(), new GL_Tunnel_Topper() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			ColliderBuilder.CreateTunnelCollider(root.transform);
			ColliderBuilder.CreateBoxCollider(root.transform, true, new Vector2(TILE_SIZE,TILE_SIZE), Vector2.zero);

			return centerPiece;
		}
    }

    private class Terrain_Tunnel_Center : TileModel
    {
		public Terrain_Tunnel_Center()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tunnel_Center";
			GameObject centerPiece = null;
			// Only the cave background and topper are used, so this segment can sit between the
			// two edge tiles with no side border.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_CaveBackground(), new GL_Tunnel_Topper() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			ColliderBuilder.CreateTunnelCollider(root.transform);
			ColliderBuilder.CreateBoxCollider(root.transform, true, new Vector2(TILE_SIZE,TILE_SIZE), Vector2.zero);

			return centerPiece;
		}
    }

    private class Terrain_Tunnel_RightEdge : TileModel
    {
		public Terrain_Tunnel_RightEdge()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Tunnel_RightEdge";
			GameObject centerPiece = null;
			// The mirror of the left edge tile: GL_Tunnel_RightEdge replaces GL_Tunnel_LeftEdge.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_CaveBackground(),new GL_Tunnel_RightEdge(), new GL_Tunnel_Topper() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			ColliderBuilder.CreateTunnelCollider(root.transform);
			ColliderBuilder.CreateBoxCollider(root.transform, true, new Vector2(TILE_SIZE,TILE_SIZE), Vector2.zero);

			return centerPiece;
		}
    }

    /// <summary>
    /// Every TwoSided tile has a topper and a bottom edge. Each capped end adds a small cap, both
    /// edge halves and a cross-hatch on that side.
    /// </summary>
    private class Terrain_Ground_TwoSided_LeftCap : TileModel
    {
		public Terrain_Ground_TwoSided_LeftCap()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_LeftCap";
			GameObject centerPiece = null;
			// Left-side parts come in the order small cap, upper edge, lower edge, cross-hatch.
			// RightCap and Single repeat the same order for the right side.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch(), new GL_BottomEdge() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			return centerPiece;
		}

    }

    private class Terrain_Ground_TwoSided_Middle : TileModel
    {
		public Terrain_Ground_TwoSided_Middle()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_Middle";
			GameObject centerPiece = null;
			// The middle segment keeps only the background, topper and bottom edge, so it joins
			// the capped ends without side parts.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			return centerPiece;
		}
    }

    private class Terrain_Ground_TwoSided_RightCap : TileModel
    {
		public Terrain_Ground_TwoSided_RightCap()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_RightCap";
			GameObject centerPiece = null;
			// Mirrors LeftCap part for part, using the Right versions of the cap, edges and
			// cross-hatch.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			return centerPiece;
		}

    }

    private class Terrain_Ground_TwoSided_Single : TileModel
    {
		public Terrain_Ground_TwoSided_Single()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_Single";
			GameObject centerPiece = null;
			// This list combines the LeftCap and RightCap lists: every side part from both, with
			// one background, one topper and one bottom edge.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.GroundEdgePointArray);

			return centerPiece;
		}
    }

    /// <summary>
    /// Unlike the other TwoSided tiles, this one uses large caps and no topper, and it takes
    /// WallEdgePointArray instead of GroundEdgePointArray.
    /// </summary>
    private class Terrain_Ground_TwoSided_LeftCap_RightCap : TileModel
    {
		public Terrain_Ground_TwoSided_LeftCap_RightCap()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_LeftCap_RightCap";
			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Background(),new GL_BottomEdge(), new GL_LeftLargeCap(), new GL_RightLargeCap() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer("Terrain"), "delete");
			ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain",ColliderBuilder.WallEdgePointArray);

			return centerPiece;
		}

    }

    /// <summary>
    /// A one-sided platform: the visual piece hangs under an extra "Holder" object, so it can be
    /// offset without moving the root.
    /// </summary>
    private class Terrain_Ground_OneSided_LeftCap : TileModel
    {
		public Terrain_Ground_OneSided_LeftCap()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_OneSided_LeftCap";
			GameObject wrapper = new GameObject("Holder");
			wrapper.transform.parent = root.transform;

			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_OneSided_Background(),new GL_OneSided_LeftEdge(), new GL_OneSided_LeftCap() });
			if(centerPiece == null) return null;
			// The piece is parented to the holder, not the root, so any change to the holder's
			// position moves the piece with it.
			centerPiece.transform.parent 	= wrapper.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			// The trigger box goes on the root with the "OneSidedPlatforms" layer, and the
			// platform colliders are built on the holder. This keeps the two sets of colliders
			// under different parents.
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("OneSidedPlatforms"));
			ColliderBuilder.CreateOneSidedColliders(wrapper.transform);
			// The holder is raised 0.55 units in local Y only after its colliders are built, so
			// the piece and the holder's colliders move together. Anything attached directly to
			// the root stays where it is.
			wrapper.transform.SetLocalY(0.55f);
			return centerPiece;
		}

    }

    private class Terrain_Ground_OneSided_Middle : TileModel
    {
		public Terrain_Ground_OneSided_Middle()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_OneSided_Middle";
			GameObject wrapper = new GameObject("Holder");
			wrapper.transform.parent = root.transform;

			GameObject centerPiece = null;
			// The middle tile uses only the one-sided background. LeftCap adds the left edge and
			// cap, RightCap adds the right ones, and Single adds both.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_OneSided_Background() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= wrapper.transform;
			centerPiece.transform.SetScale(1,1,1);
			
			
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("OneSidedPlatforms"));
			ColliderBuilder.CreateOneSidedColliders(wrapper.transform);
			// Every one-sided tile uses the same 0.55 local Y. Changing it in one tile would move
			// only that tile relative to its neighbours.
			wrapper.transform.SetLocalY(0.55f);
			return centerPiece;
		}
    }

    private class Terrain_Ground_OneSided_RightCap : TileModel
    {
		public Terrain_Ground_OneSided_RightCap()
		{
		}

    	public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_OneSided_RightCap";
			GameObject wrapper = new GameObject("Holder");
			wrapper.transform.parent = root.transform;

			GameObject centerPiece = null;
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_OneSided_Background(),new GL_OneSided_RightCap(), new GL_OneSided_RightEdge() });
			if(centerPiece == null ) return null;
			centerPiece.transform.parent 	= wrapper.transform;
			centerPiece.transform.SetScale(1,1,1);
		
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("OneSidedPlatforms"));
			ColliderBuilder.CreateOneSidedColliders(wrapper.transform);
			wrapper.transform.SetLocalY(0.55f);
			return centerPiece;
		}
    }

    private class Terrain_Ground_OneSided_Single : TileModel
    {
		public Terrain_Ground_OneSided_Single()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_OneSided_Single";
			GameObject wrapper = new GameObject("Holder");
			wrapper.transform.parent = root.transform;

			GameObject centerPiece = null;
			// The part list puts the right-side parts before the left-side parts, the reverse of
			// the TwoSided Single order.
			centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_OneSided_Background(),new GL_OneSided_RightCap(), new GL_OneSided_RightEdge(),new GL_OneSided_LeftEdge(), new GL_OneSided_LeftCap() });
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= wrapper.transform;
			centerPiece.transform.SetScale(1,1,1);
		

			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("OneSidedPlatforms"));
			ColliderBuilder.CreateOneSidedColliders(wrapper.transform);
			wrapper.transform.SetLocalY(0.55f);
			return centerPiece;
		}
    }

    /// <summary>
    /// Non-classic themes build the ladder top from a topper and the ladder background. The classic
    /// theme loads the "ladderTop" prefab from Resources instead.
    /// </summary>
    private class Terrain_Ladder_Top : TileModel
    {
		public Terrain_Ladder_Top()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Ladder_Top";
			GameObject centerPiece = null;
			// Theme.classic is the only theme that goes to a prefab; every other value goes
			// through PieceCreator.
			if(theme != Theme.DesignMode)
			{
				// This call passes a constant false where the ladder middle and all terrain tiles
				// pass TrueWhenPlaying().
				centerPiece 	= PieceCreator.Create(variant,theme, false, new TilePiece[] { new GL_Ladder_Topper(), new GL_Ladder_Background()});
			}else{
				// string.Concat joins the folder and the name into
				// "Prefabs/Environments/DesignMode/Segments/ladderTop". Resources.Load returns
				// null when nothing is stored at that path inside a Resources folder.
				var prefabAsset = Resources.Load(string.Concat("Prefabs/Environments/DesignMode/Segments/",  "ladderTop"));
				if(prefabAsset != null)
				{
					// Instantiate makes a scene copy of the loaded asset. The as cast gives null
					// when the asset isn't a GameObject, and the check below then returns null.
					centerPiece = UnityEngine.Object.Instantiate(prefabAsset) as GameObject;
				}
			}
			// This single check covers both branches: a failed PieceCreator call and a missing or
			// wrong-typed prefab.
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			// The top gets two triggers on the root, one on the "Solid" layer and one on the
			// "Ladder" layer. The middle segment adds only the Ladder one.
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Solid"));
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Ladder"));

			return centerPiece;
		}
    }

    /// <summary>
    /// The middle ladder segment uses only the ladder background for non-classic themes, or the
    /// "ladderMiddle" prefab for classic.
    /// </summary>
    private class Terrain_Ladder_Middle : TileModel
    {
		public Terrain_Ladder_Middle()
		{
		}

		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Ladder_Middle";
			GameObject centerPiece = null;
			if(theme != Theme.DesignMode)
			{
				centerPiece 	= PieceCreator.Create(variant,theme, TrueWhenPlaying(), new TilePiece[] { new GL_Ladder_Background()});
			}else{
				// Uses the same folder as the top, with "ladderMiddle" as the asset name, so both
				// prefabs have to sit side by side there.
				var prefabAsset = Resources.Load(string.Concat("Prefabs/Environments/DesignMode/Segments/",  "ladderMiddle"));
				if(prefabAsset != null)
				{
					centerPiece = UnityEngine.Object.Instantiate(prefabAsset) as GameObject;
				}
			}
			if(centerPiece == null) return null;
			centerPiece.transform.parent 	= root.transform;
			centerPiece.transform.SetScale(1,1,1);

			// Only a Ladder-layer trigger is added; unlike the top, there is no Solid-layer one.
			ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Ladder"));

			return centerPiece;
		}
    }

    private partial class Terrain_Ladder_Single : TileModel
    {
		/// <summary>
		/// An empty parameterless constructor, like every other tile model here.
		/// </summary>
		public Terrain_Ladder_Single()
		{
		}
    }
}
