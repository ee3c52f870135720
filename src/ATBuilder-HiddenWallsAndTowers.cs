/*
 * Assembles a prefab for each hidden terrain tile shape by filling a caller-supplied root
 * GameObject, and every Build method follows the same sequence. It names the root from the theme,
 * puts it on the Proximity layer, and builds a visible tile piece plus a separate cave-decoration
 * object from a list of GL_ pieces. DesignMode instead builds one plain tile with colour variant
 * Color0 and no decorations. Both objects are parented under the root, a HiddenTile component is
 * added with the tile piece as its decoy, and an edge collider chain plus a box collider are
 * attached. The classes differ only in which GL_ pieces they pass, the tile classification they
 * use, and which sides their edge chain traces.
 */
using UnityEngine;


public static partial class ATBuilder
{

    #region Hidden tile prefabs

    private partial class Terrain_TwoSided_Middle_RightCap_Hidden : TileModel
    {
        /// <summary>
        /// Fills root in place and returns that same object. It never creates a new root, so the
        /// caller keeps ownership and every child and component added here ends up on the passed
        /// object.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            // For example, theme DesignMode gives
            // "DesignMode_Terrain_TwoSided_Middle_RightCap_Hidden", because the enum name is used
            // as a prefix.
            root.name = theme.ToString() + "_Terrain_TwoSided_Middle_RightCap_Hidden";
            // LayerMask.NameToLayer returns -1 when the project defines no "Proximity" layer, and
            // Unity rejects -1 as a GameObject layer, so that layer must exist in the project
            // settings.
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            // Any theme other than DesignMode gets the full piece-based art, and only DesignMode
            // takes the plain-tile branch.
            if (theme != Theme.DesignMode)
            {
                // The visible tile here is a background, a topper, a small cap on the right and a
                // bottom edge. The passed variant and theme select the art, and this is the object
                // that later becomes the HiddenTile decoy.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_BottomEdge());
                // Cave decorations are built as a separate object so they can be parented without
                // being the decoy. This shape has a cave background with top and bottom cave
                // edges.
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveBottomEdge());
            }
            else
            {
                // forceDoNotBatch is a shared flag that is true only while CreateTerrainTile runs
                // and is set back to false right after. Builds that follow, including later
                // non-DesignMode tiles, therefore see it false again.
                forceDoNotBatch = true;
                // The caller's variant is ignored in DesignMode, and Color0 is always used. No
                // decoration object is built on this path, so tileDecorations stays null.
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_twoSided_middle_rightCap, Variant.Color0);
                forceDoNotBatch = false;
            }

            // The null check covers a null return from either creation path. When the piece is
            // null, nothing is parented and the decoy below is null.
            if (tilePiece != null)
            {
                // Assigning transform.parent keeps the child's world pose, and the scale is then
                // set to 1 on every axis so the piece does not carry over a scale left by the
                // reparent.
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            // HiddenTile is added only after the children are attached, so the decoy it gets below
            // already sits under root.
            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            // Only the visible tile piece is set as decoy, and the cave decorations are never
            // assigned to it.
            hiddenTile.decoy = tilePiece;

            // The edge chain here has two points, (-1.3, 1.3) to (1.3, 1.3), which gives one
            // horizontal segment 2.6 units long along the top of the tile.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f));
            // A 1 by 1 box centred on the root, with zero offset, on the HiddenTile layer. Every
            // class in this file adds this same box, including shapes that get no edge chain. The
            // HiddenTile layer name must also exist, for the same reason as Proximity.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }


    }

    /// <summary>
    /// A middle section open on both sides: the visible piece has small caps on both left and
    /// right, and the decorations have no bottom cave edge.
    /// </summary>
    private class Terrain_TwoSided_Middle_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_TwoSided_Middle_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // This differs from the right-cap tile by adding GL_LeftSmallCap. The bottom edge
                // stays on the visible piece even though the cave decorations below omit
                // GL_CaveBottomEdge.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_LeftSmallCap(), new GL_BottomEdge());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_twoSided_middle, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // This is the same single top segment as the right-cap variant, from x = -1.3 to 1.3
            // at y = 1.3.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// The visible piece has left edge parts and caps on both sides, and the decorations add a cave
    /// left edge. This matches the left-and-top edge chain that follows.
    /// </summary>
    private class Terrain_GroundWall_RightCap_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_RightCap_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // GL_LeftEdgeUpper and GL_LeftEdgeLower are both listed so the left side is drawn
                // in two parts. Both small caps are included as well, not only the right one.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightSmallCap(), new GL_LeftSmallCap());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_groundWall_rightCap, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The three points run up the left side from (-1.3, -1.3) to (-1.3, 1.3), then across
            // the top to (1.3, 1.3), giving two joined segments.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Mirror of the right-cap ground wall: the right edge parts replace the left ones, and the
    /// decorations use a cave right edge.
    /// </summary>
    private class Terrain_GroundWall_LeftCap_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_LeftCap_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // Both small caps are passed here too, with the left cap listed first. The upper
                // and lower right edge parts provide the visible right side.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_LeftSmallCap(), new GL_RightSmallCap());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveRightEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_groundWall_leftCap, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The chain runs across the top from (-1.3, 1.3) to (1.3, 1.3) and then down the right
            // side to (1.3, -1.3). It is the mirror of the right-cap chain.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }
    
    /// <summary>
    /// Interior wall fill with only a background and a cave background, and no edges of either
    /// kind.
    /// </summary>
    private class Terrain_Wall_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // Each of the two PieceCreator calls gets a single piece, so both objects hold
                // just a background layer.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // No edge chain is attached for this shape, so the box collider is its only collider.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));
            return root;
        }
    }

    /// <summary>
    /// Wall tile with an exposed right side: the right edge parts are drawn, and a matching cave
    /// right edge is added.
    /// </summary>
    private class Terrain_Wall_RightEdge_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_RightEdge_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall_rightEdge, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The chain is one vertical segment on the right, from (1.3, 1.3) down to (1.3, -1.3).
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }
    /// <summary>
    /// Mirror of the right-edge wall, using the left edge parts and a cave left edge.
    /// </summary>
    private class Terrain_Wall_LeftEdge_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_LeftEdge_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall_leftEdge, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The chain is one vertical segment on the left, from (-1.3, 1.3) down to (-1.3,
            // -1.3).
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Wall tile exposed only at the bottom, with a bottom edge on the visible piece and a cave
    /// bottom edge in the decorations.
    /// </summary>
    private class Terrain_Wall_BottomEdge_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_BottomEdge_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // Only the background and bottom edge are drawn here. The side edges and topper
                // are left out, so neighbouring tiles are expected to cover those sides.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_BottomEdge());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveBottomEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall_bottomEdge, Variant.Color0);
                forceDoNotBatch = false;
            }
            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;

            hiddenTile.decoy = tilePiece;

            // The chain is one horizontal segment along the bottom, from (-1.3, -1.3) to (1.3,
            // -1.3).
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Bottom-left corner: both left edge parts plus a bottom edge, with cave left and bottom edges
    /// in the decorations.
    /// </summary>
    private class Terrain_Wall_LeftCorner_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_LeftCorner_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveBottomEdge(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall_leftCorner, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The chain goes down the left side from (-1.3, 1.3) to (-1.3, -1.3), then along the
            // bottom to (1.3, -1.3). The corner point is shared, so the two segments join.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Bottom-right corner and mirror of the left corner, with the right edge parts, a bottom edge,
    /// and cave right and bottom edges.
    /// </summary>
    private class Terrain_Wall_RightCorner_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Wall_RightCorner_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge(), new GL_CaveBottomEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_wall_rightCorner, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // The chain goes down the right side from (1.3, 1.3) to (1.3, -1.3), then along the
            // bottom to (-1.3, -1.3). The order of points is the mirror of the left corner.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f), new Vector2(-1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Foot of a one-tile-wide column, with both side edges and a bottom edge, and open at the top.
    /// </summary>
    private class Terrain_Tower_Base_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Tower_Base_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge());
                // The cave decorations cover the right, bottom and left sides, which matches the
                // three exposed sides of the visible piece.
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge(), new GL_CaveBottomEdge(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_tower_base, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // Four points trace the left side, the bottom and the right side. The chain starts at
            // (-1.3, 1.3) and ends at (1.3, 1.3), so the top stays open.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f), new Vector2(1.3f, 1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Top of a one-tile-wide column, with both side edges, a topper and both small caps, and open
    /// at the bottom.
    /// </summary>
    private class Terrain_Tower_Cap_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Tower_Cap_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // This is the longest piece list in this file: a background, two parts per side, a
                // topper, and a small cap on each side.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveRightEdge(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_tower_cap, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // Four points go up the left side, across the top and down the right side. The chain
            // ends at (1.3, -1.3) without returning to the start, so the bottom stays open.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// Middle of a one-tile-wide column, with left and right edges only, so no topper or bottom
    /// edge is drawn.
    /// </summary>
    private class Terrain_Tower_Middle_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_Tower_Middle_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveRightEdge(), new GL_CaveLeftEdge());
            }
            else
            {
                forceDoNotBatch = true;
                tilePiece = CreateTerrainTile(theme, TileClassification.terrain_tower_middle, Variant.Color0);
                forceDoNotBatch = false;
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;
            hiddenTile.decoy = tilePiece;

            // Two separate chains are passed, one vertical segment on each side, so only the left
            // and right sides are covered and the top and bottom stay open, matching the drawn
            // piece.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, 1.3f), new Vector2(-1.3f, -1.3f));
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f));
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    /// <summary>
    /// A single tile capped on both sides with large caps. Its DesignMode version is loaded as a
    /// prefab from Resources, not built through CreateTerrainTile.
    /// </summary>
    private class Terrain_GroundWall_LeftCap_RightCap_Hidden : TileModel
    {
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {
            root.name = theme.ToString() + "_Terrain_GroundWall_LeftCap_RightCap_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");
            GameObject tilePiece = null;
            GameObject tileDecorations = null;
            if (theme != Theme.DesignMode)
            {
                // This shape uses GL_LeftLargeCap and GL_RightLargeCap, where the other cap tiles
                // use small caps, and its decorations are only a cave background.
                tilePiece = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_LeftLargeCap(), new GL_RightLargeCap());
                tileDecorations = PieceCreator.Create(variant, theme, false, new GL_CaveBackground());
            }
            else
            {
                // Resources.Load returns null when no asset exists at this path under a Resources
                // folder. forceDoNotBatch is not touched on this branch.
                Object obj = Resources.Load("Prefabs/DesignModeVersion/HiddenTiles/terrain_groundWall_leftCap_rightCap_hidden");
                if (obj != null)
                {
                    // The as cast gives null if the loaded asset is not a GameObject. In that
                    // case, as when the load finds nothing, tilePiece stays null, nothing is
                    // parented, and the decoy below is null.
                    tilePiece = Object.Instantiate(obj) as GameObject;

                }
            }

            if (tilePiece != null)
            {
                tilePiece.transform.parent = root.transform;
                tilePiece.transform.SetScale(1.0f, 1.0f, 1.0f);
            }
            if (tileDecorations != null)
            {
                tileDecorations.transform.parent = root.transform;
                tileDecorations.transform.SetScale(1.0f, 1.0f, 1.0f);
            }

            // HiddenTile is added even when the DesignMode prefab failed to load, so the tile
            // still fades and collides with nothing drawn.
            HiddenTile hiddenTile = root.AddComponent<HiddenTile>();
            hiddenTile.fadeSpeed = 0.25f;

            hiddenTile.decoy = tilePiece;
            // Like the plain wall, this shape has no edge chain, so the unit box is its only
            // collider.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    private partial class Terrain_GroundWall_RightCap_RightEdge_Hidden : TileModel
    {
    }





    #endregion


}
