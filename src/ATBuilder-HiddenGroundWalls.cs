using UnityEngine;
using System;




public static partial class ATBuilder
{
	private partial class Terrain_GroundWall_RightCap_RightEdge_Hidden : TileModel
	{
		/// <summary>
		/// Builds the right-cap, right-edge tile. The themed path makes two piece groups; the
		/// design-mode path loads a Resources prefab instead of calling CreateTerrainTile, unlike
		/// every other tile here. The incoming root is changed in place and returned, so the caller
		/// keeps the same object.
		/// </summary>
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			// Concatenating an enum with a string uses the enum member's name, so the root is
			// called "<theme name>_Terrain_GroundWall_RightCap_RightEdge_Hidden".
			root.name = theme + "_Terrain_GroundWall_RightCap_RightEdge_Hidden";
			// The root goes on the Proximity layer, while the box collider created below goes on
			// the HiddenTile layer.
			root.layer = LayerMask.NameToLayer("Proximity");
			// tilePiece holds the main piece, which later becomes the decoy; tileDecorations holds
			// the cave piece and stays null on the design-mode path.
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			// Only the zero theme value takes the design-mode branch; every other theme builds
			// pieces through PieceCreator with the caller's variant.
			if (theme != Theme.DesignMode)
			{
				// The main group stacks background, large right cap and upper and lower right
				// edges; the cave group pairs a cave background with a cave right edge.
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_RightLargeCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge());
			}
			else
			{
				// Resources.Load returns null when no asset exists at that path, which leaves
				// tilePiece null so the parenting step below is skipped.
				UnityEngine.Object prefab = Resources.Load("Prefabs/DesignModeVersion/HiddenTiles/terrain_groundWall_leftCap_rightEdge_hidden");
				if (prefab != null)
				{
					// The as cast also gives null when the loaded asset is not a GameObject, which
					// again leaves the tile without a visible piece.
					tilePiece = (UnityEngine.Object.Instantiate(prefab) as GameObject);
				}
			}
			// Setting transform.parent keeps the child's world transform and changes its local
			// values, so the scale is written explicitly afterwards.
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			// Only the themed branch fills tileDecorations, so this block runs on that path alone.
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			// AddComponent always adds a new component, so calling Build twice on one root would
			// leave two HiddenTile components on it.
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			// Every tile here uses the same fade speed of 0.25; changing it in one class leaves
			// the others unchanged.
			hiddenTile.fadeSpeed = 0.25f;
			// Only the main piece is handed over as the decoy; the cave piece is never given to
			// HiddenTile.
			hiddenTile.decoy = tilePiece;
			// With corners at ±1.3, the two points (1.3, 1.3) and (1.3, -1.3) form one vertical
			// segment on the right side, which matches the right-edge pieces.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f));
			// The box collider is built on the root's transform from Vector2.one and Vector2.zero
			// and placed on the HiddenTile layer.
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	private class Terrain_GroundWall_LeftCapCorner_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCapCorner_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftLargeCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveBottomEdge(), new GL_CaveLeftEdge());
			}
			else
			{
				// forceDoNotBatch is static state shared across ATBuilder. It is raised just for
				// this call and lowered straight after, so tiles built later are not affected by
				// it.
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_leftCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// The three points make two segments: down the left side from (-1.3, 1.3) to (-1.3,
			// -1.3), then along the bottom to (1.3, -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	private class Terrain_GroundWall_LeftCap_LeftEdge_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCap_LeftEdge_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftLargeCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower());
				// The cave group holds only the background and the cave left edge, which matches
				// the single collider side below.
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveLeftEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_groundWall_leftCap_leftEdge, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// The two points give one segment on the left side, from (-1.3, 1.3) down to (-1.3,
			// -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Right-cap corner tile: right edges plus a bottom edge on both the main piece and the cave
	/// piece.
	/// </summary>
	private class Terrain_GroundWall_RightCapCorner_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_RightCapCorner_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_RightLargeCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_groundWall_rightCapCorner, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// The path runs down the right side from (1.3, 1.3) to (1.3, -1.3), then left along
			// the bottom to (-1.3, -1.3), the mirror of the left-cap corner.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Left-cap tile with only a bottom edge. Besides the large left cap, its cave piece holds just
	/// the background and the cave bottom edge.
	/// </summary>
	private class Terrain_GroundWall_LeftCap_BottomEdge_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_LeftCap_BottomEdge_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftLargeCap(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_groundWall_leftCapBottomEdge, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// A single bottom segment from (-1.3, -1.3) to (1.3, -1.3); the top and both sides get
			// no edge collider.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Matches the left-cap bottom-edge tile except for the right large cap and the design-mode
	/// classification; its collider path is the same.
	/// </summary>
	private class Terrain_GroundWall_RightCap_BottomEdge_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_GroundWall_RightCap_BottomEdge_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_RightLargeCap(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_groundWall_rightCapBottomEdge, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// This is the same bottom-only segment as the left-cap version, from (-1.3, -1.3) to
			// (1.3, -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Two-sided ground tile ending on the left. The main piece adds a topper, a small left cap,
	/// left edges, a left cross-hatch and a bottom edge, and the cave piece carries top, bottom and
	/// left edges.
	/// </summary>
	private class Terrain_Ground_TwoSided_LeftCap_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_LeftCap_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveBottomEdge(), new GL_CaveLeftEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_twoSided_leftCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// The four points trace three sides without closing: the bottom from right to left, up
			// the left side, then across the top to (1.3, 1.3). The right side gets no edge
			// collider.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f), new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Two-sided middle tile: topper and bottom edge on the main piece, with top and bottom cave
	/// edges.
	/// </summary>
	private class Terrain_Ground_TwoSided_Middle_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_Middle";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_twoSided_middle, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// The five points end where they start, so the path closes: up the left side, across
			// the top, down the right side and back along the bottom to (-1.3, -1.3). All four
			// sides get edges.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			return root;
		}
	}

	/// <summary>
	/// Two-sided tile ending on the right, the mirror of the two-sided left cap, with a right
	/// cross-hatch and right edges.
	/// </summary>
	private class Terrain_Ground_TwoSided_RightCap_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_TwoSided_RightCap_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveRightEdge(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_twoSided_rightCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			// From this class on, the box collider is created before the edge-collider generator;
			// the tiles above call the two in the opposite order.
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			// The path goes across the top from (-1.3, 1.3), down the right side and back along
			// the bottom to (-1.3, -1.3), which leaves the left side open.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			return root;
		}
	}

	/// <summary>
	/// Top-surface tile with a small left cap and no side or bottom edge pieces; its cave piece
	/// carries only a top edge.
	/// </summary>
	private class Terrain_Ground_Middle_LeftCap_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_Middle_LeftCap_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftSmallCap());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_middle_leftCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			// Same three-sided path as the two-sided right cap: top, then the right side, then the
			// bottom, ending at (-1.3, -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			return root;
		}
	}

	/// <summary>
	/// Top-surface tile with a small right cap; apart from the cap piece and the design-mode
	/// classification, it is built the same way as the middle left-cap tile.
	/// </summary>
	private class Terrain_Ground_Middle_RightCap_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_Middle_RightCap_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightSmallCap());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_middle_rightCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			// The path is identical to the one the middle left-cap tile uses: top, right side,
			// then bottom.
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			return root;
		}
	}

	/// <summary>
	/// Plain middle tile that puts both small caps on the main piece, while its cave piece keeps
	/// only the top edge.
	/// </summary>
	private class Terrain_Ground_Middle_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_Ground_Middle_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_middle, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			// The same open-left three-sided path again, from (-1.3, 1.3) around to (-1.3, -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			return root;
		}
	}

	/// <summary>
	/// Builds the main piece from background, topper, left edges, bottom edge and both small caps,
	/// with a cave piece holding top, left and bottom cave edges.
	/// </summary>
	private class Terrain_TwoSided_RightCap_Hidden : TileModel
	{
		public override GameObject Build(GameObject root, Theme theme, Variant variant)
		{
			root.name = theme + "_Terrain_TwoSided_RightCap_Hidden";
			root.layer = LayerMask.NameToLayer("Proximity");
			GameObject tilePiece = null;
			GameObject tileDecorations = null;
			if (theme != Theme.DesignMode)
			{
				tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge(), new GL_RightSmallCap(), new GL_LeftSmallCap());
				tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveLeftEdge(), new GL_CaveBottomEdge());
			}
			else
			{
				ATBuilder.forceDoNotBatch = true;
				tilePiece = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_twoSided_rightCap, Variant.Color0);
				ATBuilder.forceDoNotBatch = false;
			}
			if (tilePiece != null)
			{
				tilePiece.transform.parent = root.transform;
				tilePiece.transform.SetScale(1f, 1f, 1f);
			}
			if (tileDecorations != null)
			{
				tileDecorations.transform.parent = root.transform;
				tileDecorations.transform.SetScale(1f, 1f, 1f);
			}
			HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
			hiddenTile.fadeSpeed = 0.25f;
			hiddenTile.decoy = tilePiece;
			ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
			// The path runs top, right side, bottom, starting at (-1.3, 1.3) and ending at (-1.3,
			// -1.3).
			ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
			return root;
		}
	}

	private partial class Terrain_TwoSided_LeftCap_Hidden : TileModel
	{
	}
}
