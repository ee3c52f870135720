/*
 * Builds the game objects for ladder, vine and hidden ground tiles under a root object that the
 * caller supplies. Each nested TileModel subclass overrides Build, renames the root after the
 * theme and tile kind, and then gets its art in one of two ways: it assembles themed art pieces
 * through PieceCreator, or, for Theme.DesignMode, it instantiates a plain prefab from Resources.
 * Ladder and vine builds parent the art under the root, reset its scale and put a trigger box
 * collider on the root in the Ladder or Climbable layer; they return the art child, or null when
 * no art could be made. Hidden ground builds put the root in the Proximity layer, parent a front
 * art object and a cave art object, attach a HiddenTile fader that points at the front art, and
 * add an edge collider along the tile outline plus a box collider in the HiddenTile layer; they
 * return the root itself. In design mode the hidden builds raise the shared forceDoNotBatch flag
 * only for the length of their CreateTerrainTile call.
 */
using UnityEngine;

/// <summary>
/// This class hard codes all static tile information. The most common use for this class is to add additional references
/// to materials, textures or atlases.
/// </summary>
public static partial class ATBuilder
{
    // Tile with only top and bottom edges
    private partial class Terrain_Ladder_Single : TileModel
    {
        /// <summary>
        /// Builds a one-tile ladder from background, topper and bottom pieces. The root must be
        /// non-null, because it is renamed before anything else happens. Unlike the vine tiles
        /// (which pass true) and the hidden tiles (which pass false), this call gets its third
        /// PieceCreator argument from TrueWhenPlaying().
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The name is the enum name of the theme followed by a fixed suffix, so the design
            // theme gives "DesignMode_Ladder_Single".
            var name = theme.ToString() + "_Ladder_Single";

            root.name = name;

            // The tile starts as null, so any branch that fails to produce art ends in the null
            // return below.
            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // The art is assembled from the variant and theme, with one piece object per
                // visual part of the ladder.
                tile = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new GL_Ladder_Background(), new GL_Ladder_Topper(), new GL_Ladder_Bottom());
            }
            else
            {
                GameObject generatedPrefab;
                // Resources.Load returns null when no asset exists at this path under a Resources
                // folder; in that case the branch leaves the tile null.
                Object o = Resources.Load("Prefabs/Environments/DesignMode/Segments/ladderMiddle");
                if (o != null)
                {
                    // The as cast yields null if the loaded asset is not a GameObject, and that
                    // also leads to the null return.
                    generatedPrefab = Object.Instantiate(o) as GameObject;
                    tile = generatedPrefab;
                }

            }

            // On this path the root keeps its new name but never gets the ladder trigger collider,
            // so callers must handle a null result.
            if (tile == null)
            {
                return null;
            }

            // Assigning transform.parent keeps the child's world transform, so its local scale can
            // change to make up for the root's scale; the next call puts the art back at 1 in each
            // axis relative to the root.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Ladder"));

            // The return value is the art child, not the root; the trigger collider added just
            // above sits on the root, using the index that NameToLayer gives for "Ladder" (which
            // is -1 if no such layer is defined).
            return tile;
        }
    }

    // Tile with only bottom and background
    private class Terrain_Ladder_Bottom : TileModel
    {
        /// <summary>
        /// Builds the bottom section of a ladder. It follows the same flow as the single ladder but
        /// uses only the bottom and background pieces, and loads the ladderBottom prefab in design
        /// mode.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives the name "DesignMode_Ladder_Bottom".
            var name = theme.ToString() + "_Ladder_Bottom";

            root.name = name;

            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // The pieces are passed bottom first and background second, the reverse of the
                // order the single ladder uses for these two.
                tile = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new GL_Ladder_Bottom(), new GL_Ladder_Background());
            }
            else
            {
                GameObject generatedPrefab;
                // This is the only prefab path used for ladder bottoms; if it is missing, the tile
                // stays null.
                Object o = Resources.Load("Prefabs/Environments/DesignMode/Segments/ladderBottom");
                if (o != null)
                {
                    generatedPrefab = Object.Instantiate(o) as GameObject;
                    tile = generatedPrefab;
                }
            }

            // A null tile means an early return with no collider on the root.
            if (tile == null)
            {
                return null;
            }

            // The art is parented under the root first and rescaled afterwards, because parenting
            // can change its local scale.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Ladder"));

            // The art child is returned; the Ladder trigger collider stays on the root.
            return tile;
        }
    }

    // Tile with only bottom edge and background
    private class Vines_Bottom : TileModel
    {
        /// <summary>
        /// Builds the bottom edge of a vine patch. Every vine build passes true as the third
        /// PieceCreator argument, puts its trigger collider in the Climbable layer rather than
        /// Ladder, and in design mode uses the same terrain_vines prefab whatever edges the tile
        /// has.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives the name "DesignMode_Vines_Bottom".
            var name = theme.ToString() + "_Vines_Bottom";

            root.name = name;
            GameObject tile = null;
            if (theme != Theme.DesignMode)
            {
                 // The bottom edge piece is combined with the background, so the patch is closed
                 // only along its lower side.
                 tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Bottom(), new GL_Vines_Background());
            }
            else
            {
                GameObject generatedPrefab = null;
                // This prefab path is shared by every vine class in this file.
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    // This extra check keeps the tile null if the instantiated object is not a
                    // GameObject.
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // Without art, the method returns before the Climbable collider is added, leaving only
            // the renamed root.
            if (tile == null)
            {
                return null;
            }

            // The vine art is parented under the root, then set back to unit scale.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned, while the trigger collider lives on the root.
            return tile;
        }
    }

    // edge right corner with left cap
    private class Vines_Bottom_Left : TileModel
    {
        /// <summary>
        /// Builds a bottom tile that is closed on the left as well. It adds the left edge and a
        /// bottom-left corner piece to the bottom edge and background, so the corner covers the
        /// join of the two edges.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives the name "DesignMode_Vines_Bottom_Left".
            var name = theme.ToString() + "_Vines_Bottom_Left";

            root.name = name;
            GameObject tile = null;
            if (theme!=Theme.DesignMode)
            {
                // Four pieces are used here: bottom, background, left edge and bottom-left corner.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Bottom(), new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_BottomLeftCorner());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // As in the other vine builds, a missing prefab or failed piece creation ends here
            // with null.
            if (tile == null)
            {
                return null;
            }

            // The art is parented first so that the scale reset applies relative to the root.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned; the Climbable trigger sits on the root.
            return tile;
        }
    }


    // edge right corner with cap
    private class Vines_Bottom_Right : TileModel
    {
        /// <summary>
        /// Mirror of Vines_Bottom_Left: it adds the right edge and the bottom-right corner to the
        /// bottom edge and background.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives the name "DesignMode_Vines_Bottom_Right".
            var name = theme.ToString() + "_Vines_Bottom_Right";

            root.name = name;

            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // The corner piece goes with both edges it joins, the bottom and the right.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Bottom(), new GL_Vines_Background(), new GL_Vines_Right(), new GL_Vines_BottomRightCorner());

            }
            else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns before any collider is added.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned.
            return tile;
        }
    }

    // middle with background only
    private class Vines_Center : TileModel
    {
        /// <summary>
        /// Builds an interior vine tile from the background piece alone, with no edges or corners,
        /// so it sits inside a patch that is bordered by other tiles.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            var name = theme.ToString() + "_Vines_Centert";

            root.name = name;
            GameObject tile = null;
            if (theme!=Theme.DesignMode)
            {
                // Only one piece is given, so the result is background art only.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background());
            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }
            // If no art was produced, null is returned and the root gets no collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then reset to unit scale.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned.
            return tile;
        }
    }




    // inner part of the tower
    private class Vines_Tower_Base : TileModel
    {
        /// <summary>
        /// Builds the base of a vine tower: the background with the left, right and bottom edges
        /// and both bottom corners. It is closed on three sides and open at the top, so a tower
        /// middle or cap can sit above it.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives the name "DesignMode_Vines_Tower_Base".
            var name = theme.ToString() + "_Vines_Tower_Base";

            root.name = name;
            GameObject tile = null;
            if (theme != Theme.DesignMode)
            {
                // The six pieces are the background, left and right edges, bottom edge, and the
                // bottom-right and bottom-left corners.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_BottomRightCorner(), new GL_Vines_BottomLeftCorner());
            }
            else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    // left edge
    private class Vines_Left_Edge : TileModel
    {
        /// <summary>
        /// Builds a tile with only a left border: the background plus the left edge piece.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // No underscore follows the theme here, so the design theme gives
            // "DesignModeVines_Left_Edge".
            var name = theme.ToString() + "Vines_Left_Edge";

            root.name = name;




            GameObject tile = null;
            if (theme != Theme.DesignMode)
            {
                // Two pieces are used, the background and the left edge.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Left());
            }
            else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned.
            return tile;
        }
    }




    // tops with bottom middles
    private class Vines_Tower_Middle : TileModel
    {
        /// <summary>
        /// Builds a middle section of a vine tower: the background with both side edges. It is open
        /// at the top and bottom, so several can be stacked between a base and a cap.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            var name = theme.ToString() + "Vines_Towe_Middle";

            root.name = name;

            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // Three pieces are used: background, left edge and right edge.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right());
            }
            else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Top of a vine tower: closed on the left, right and top, and open at the bottom to meet a
    /// tower middle or base.
    /// </summary>
    private class Vines_Tower_Cap : TileModel
    {
        /// <summary>
        /// Assembles the cap from the background, both side edges, the top edge and both top
        /// corners, then adds the Climbable trigger.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignModeVines_Tower_Cap".
            var name = theme.ToString() + "Vines_Tower_Cap";

            root.name = name;

            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // The six pieces mirror the tower base, with top pieces in place of bottom pieces.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Top(), new GL_Vines_TopLeftCorner(), new GL_Vines_TopRightCorner());
            }
            else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    // right edge
    private class Vines_Right_Edge : TileModel
    {
        /// <summary>
        /// Builds a tile with only a right border: the background plus the right edge piece,
        /// mirroring Vines_Left_Edge.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignModeVines_Right_Edge".
            var name = theme.ToString() + "Vines_Right_Edge";

            root.name = name;


            GameObject tile = null;
            if (theme != Theme.DesignMode)
            {
                // Two pieces are used, the background and the right edge.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Right());
            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));

            // The art child is returned.
            return tile;
        }
    }

    // single piece with all edges
    private class Vines_Single : TileModel
    {
        /// <summary>
        /// Builds a vine patch that is one tile in size. It uses nine pieces (the background, four
        /// edges and four corners) so the tile is closed on every side.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignModeVines_Single".
            var name = theme.ToString() + "Vines_Single";

            root.name = name;


            GameObject tile = null;

            if (theme!=Theme.DesignMode)
            {
                // Each corner is added together with the two edges it joins.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Top(), new GL_Vines_Bottom(), new GL_Vines_TopLeftCorner(), new GL_Vines_TopRightCorner(), new GL_Vines_BottomLeftCorner(), new GL_Vines_BottomRightCorner());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Middle of a horizontal vine run: the background with top and bottom edges, open to the left
    /// and right so that caps or further runs can join it.
    /// </summary>
    private class Vines_Horizontal : TileModel
    {
        /// <summary>
        /// Assembles the three pieces and adds the Climbable trigger on the root.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The root name built here matches the one Vines_Single builds; for the design theme
            // both give "DesignModeVines_Single".
            var name = theme.ToString() + "Vines_Single";

            root.name = name;


            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                // There are no side pieces, so neighbouring tiles must close the run.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Bottom());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    // top piece
    private class Vines_Top : TileModel
    {
        /// <summary>
        /// Builds a tile with only a top border: the background plus the top edge piece.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignModeVines_Top".
            var name = theme.ToString() + "Vines_Top";

            root.name = name;

            GameObject tile = null;
            if (theme != Theme.DesignMode)
            {
                // Two pieces are used, the background and the top edge.
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top());
            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Top-left corner of a vine patch: closed along the top and the left, open to the right and
    /// below.
    /// </summary>
    private class Vines_Top_Left : TileModel
    {
        /// <summary>
        /// Assembles the background, top edge, left edge and top-left corner, then adds the
        /// Climbable trigger.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignModeVines_TopLeft".
            var name = theme.ToString() + "Vines_TopLeft";

            root.name = name;


            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Left(), new GL_Vines_TopLeftCorner());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Left end of a horizontal vine run: closed on the top, bottom and left, and open to the right
    /// so it meets Vines_Horizontal.
    /// </summary>
    private class Vines_HorizontalLeftCap : TileModel
    {
        /// <summary>
        /// Assembles six pieces (the background, top, left and bottom edges, and the top-left and
        /// bottom-left corners), then adds the trigger.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            var name = theme.ToString() + "Vines_HorizontalLeftCap";

            root.name = name;


            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Left(), new GL_Vines_Bottom(), new GL_Vines_TopLeftCorner(), new GL_Vines_BottomLeftCorner());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Top-right corner of a vine patch, mirroring Vines_Top_Left: closed along the top and the
    /// right.
    /// </summary>
    private class Vines_Top_Right : TileModel
    {
        /// <summary>
        /// Assembles the background, top edge, right edge and top-right corner, then adds the
        /// Climbable trigger.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            var name = theme.ToString() + "Vines_Top_Right";

            root.name = name;

            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Right(), new GL_Vines_TopRightCorner());
            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    /// <summary>
    /// Right end of a horizontal vine run, mirroring Vines_HorizontalLeftCap: closed on the top,
    /// bottom and right.
    /// </summary>
    private class Vines_HorizontalRightCap : TileModel
    {
        /// <summary>
        /// Assembles the background, top, right and bottom edges and the two right-hand corners,
        /// then adds the trigger.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            var name = theme.ToString() + "Vines_Horizontal_Right_Cap";

            root.name = name;


            GameObject tile = null;

            if (theme != Theme.DesignMode)
            {
                tile = PieceCreator.Create(variant, theme, true, new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_TopRightCorner(), new GL_Vines_BottomRightCorner());

            }else
            {
                GameObject generatedPrefab = null;
                Object terrain_vines = Resources.Load("Prefabs/Environments/DesignMode/Segments/terrain_vines");
                if (terrain_vines != null)
                {
                    generatedPrefab = Object.Instantiate(terrain_vines) as GameObject;
                    if (generatedPrefab != null)
                    {
                        tile = generatedPrefab;
                    }
                }


            }

            // A null tile returns without a collider.
            if (tile == null)
            {
                return null;
            }

            // The art is parented, then its scale is reset.
            tile.transform.parent = root.transform;
            tile.transform.SetScale(1f, 1f, 1f);

            // default tile has no stone walls
            ColliderBuilder.CreateStandardBoxColliderAsTrigger(root.transform, LayerMask.NameToLayer("Climbable"));


            // The art child is returned.
            return tile;
        }
    }

    // Hidden tiles - they reveal on proximity
    private class Terrain_Ground_Hidden : TileModel
    {

        /// <summary>
        /// Builds a hidden ground tile. Unlike the ladder and vine builds, it never returns early:
        /// the root always gets the HiddenTile component and both colliders, even when no art was
        /// made, and the root is what it returns.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignMode_Terrain_Ground_Hidden".
            var name = theme.ToString() + "_Terrain_Ground_Hidden";

            root.name = name;

            // so that the hidden tile layer can actually collide with something
            root.layer = LayerMask.NameToLayer("Proximity");

            // The tile holds the front art that HiddenTile is given below; the cave holds a second
            // set of cave pieces and is built only outside design mode.
            GameObject tile = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode)
            {
                // Hidden tiles pass false as the third PieceCreator argument, where the vine tiles
                // pass true.
                tile = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper());
                // The cave uses its own background and top-edge pieces, built from the same
                // variant and theme as the front art.
                cave = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge());

            }
            else
            {
                // avoid duplicate texture injection
                forceDoNotBatch = true;

                // Even though this is a ground tile, we are only interested in the center of the sprite for this tile instance
                tile = CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground, Variant.Color0);

                // The flag is cleared straight after the call, so only this CreateTerrainTile call
                // sees it set.
                forceDoNotBatch = false;
            }


            // Null checks are used here instead of an early return, so a tile with missing art
            // still gets its fader and colliders.
            if (tile != null)
            {
                tile.transform.parent = root.transform;
                tile.transform.SetScale(1f, 1f, 1f);
            }

            if (cave != null)
            {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            // The fader is added to the root. Its decoy is the front art only, so the cave is
            // never handed to it, and in design mode the decoy is whatever CreateTerrainTile
            // returned, which may be null.
            HiddenTile lockedTile = root.AddComponent<HiddenTile>();
            lockedTile.fadeSpeed = 0.25f;
            lockedTile.decoy = tile;

            // The two points make one straight edge across the top, from x = -1.3 to x = 1.3 at y
            // = 1.3, which is 2.6 units long.
            var points = new[] { new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f) };
            // The edge collider generator is attached to the root GameObject itself, together with
            // the outline points.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, points);
            // The box collider gets an explicit size (Vector2.one), zero offset and the HiddenTile
            // layer, whereas the ladder and vine builds use the standard trigger helper.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            // The root is returned because it carries the fader and colliders, while the art sits
            // below it as children.
            return root;
        }
    }

    // Hidden tiles - they reveal on proximity
    private class Terrain_Ground_LeftCap_Hidden : TileModel
    {

        /// <summary>
        /// Builds a hidden ground tile with a left cap. The front art adds the left small cap,
        /// upper and lower left edges and left cross-hatch, and the cave adds its left edge;
        /// otherwise the flow matches Terrain_Ground_Hidden.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignMode_Terrain_LeftCap_Hidden".
            var name = theme.ToString() + "_Terrain_LeftCap_Hidden";

            root.name = name;

            // so that the hidden tile layer can actually collide with something
            root.layer = LayerMask.NameToLayer("Proximity");

            GameObject tile = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode)
            {
                // Six front pieces are used: background, topper, left small cap, upper and lower
                // left edges, and left cross-hatch.
                tile = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch());
                // The cave gets a left edge to match the capped front art.
                cave = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveLeftEdge());

            }
            else
            {
                // avoid duplicate texture injection
                forceDoNotBatch = true;

                // Even though this is a ground tile, we are only interested in the center of the sprite for this tile instance
                tile = CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_leftCap, Variant.Color0);

                // The flag is cleared straight after the design-mode tile is created.
                forceDoNotBatch = false;
            }


            // The art is parented only when it exists; the fader and colliders are added either
            // way.
            if (tile != null)
            {
                tile.transform.parent = root.transform;
                tile.transform.SetScale(1f, 1f, 1f);
            }

            if (cave != null)
            {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            // As in the plain hidden tile, fadeSpeed is 0.25 and only the front art becomes the
            // decoy.
            HiddenTile lockedTile = root.AddComponent<HiddenTile>();
            lockedTile.fadeSpeed = 0.25f;
            lockedTile.decoy = tile;

            // The three points trace the left side up and then the top across: from (-1.3, -1.3)
            // to (-1.3, 1.3), then to (1.3, 1.3), covering 2.6 units on each side.
            var points = new[] { new Vector2(-1.3f, -1.3f), new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f) };
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, points);


            // This box collider has the same size, offset and HiddenTile layer as in the other
            // hidden tiles.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));




            // The root is returned, as in every hidden build.
            return root;
        }
    }

    // Hidden tiles - they reveal on proximity
    private class Terrain_Ground_RightCap_Hidden : TileModel
    {

        /// <summary>
        /// Builds a hidden ground tile with a right cap, mirroring the left-cap build with
        /// right-hand pieces and a right cave edge.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignMode_Terrain_RightCap_Hidden".
            var name = theme.ToString() + "_Terrain_RightCap_Hidden";

            root.name = name;

            // so that the hidden tile layer can actually collide with something
            root.layer = LayerMask.NameToLayer("Proximity");

            GameObject tile = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode)
            {
                // Six front pieces are used: background, topper, right small cap, upper and lower
                // right edges, and right cross-hatch.
                tile = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch());
                // The cave gets a right edge to match.
                cave = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveRightEdge());

            }
            else
            {
                // avoid duplicate texture injection
                forceDoNotBatch = true;

                // Even though this is a ground tile, we are only interested in the center of the sprite for this tile instance
                tile = CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_rightCap, Variant.Color0);

                // The flag is cleared straight after the design-mode tile is created.
                forceDoNotBatch = false;
            }


            // The art is parented only when it exists.
            if (tile != null)
            {
                tile.transform.parent = root.transform;
                tile.transform.SetScale(1f, 1f, 1f);
            }

            if (cave != null)
            {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            // The fader fades at 0.25, and its decoy is the front art.
            HiddenTile lockedTile = root.AddComponent<HiddenTile>();
            lockedTile.fadeSpeed = 0.25f;
            lockedTile.decoy = tile;

            // The outline runs across the top and then down the right side: (-1.3, 1.3) to (1.3,
            // 1.3) to (1.3, -1.3).
            var points = new[] { new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f), new Vector2(1.3f, -1.3f) };
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, points);



            // The box collider is put in the HiddenTile layer, as in the other hidden builds.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));

            // The root is returned.
            return root;
        }
    }

    /// <summary>
    /// Hidden ground tile with both top and bottom edges and a left small cap; its cave gets both
    /// top and bottom edges as well.
    /// </summary>
    private class Terrain_TwoSided_Middle_LeftCap_Hidden : TileModel
    {
        /// <summary>
        /// Follows the same flow as the other hidden builds: it renames the root, sets the
        /// Proximity layer, builds front and cave art, then adds the fader and colliders.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant)
        {

            // The design theme gives "DesignMode_Terrain_TwoSided_Middle_leftCap_Hidden".
            var name = theme.ToString() + "_Terrain_TwoSided_Middle_leftCap_Hidden";

            root.name = name;

            // so that the hidden tile layer can actually collide with something
            root.layer = LayerMask.NameToLayer("Proximity");


            GameObject tile = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode)
            {
                // The front pieces are background, topper, left small cap and bottom edge.
                tile = PieceCreator.Create(variant, theme, false, new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_BottomEdge());
                // The cave pieces are background, top edge and bottom edge.
                cave = PieceCreator.Create(variant, theme, false, new GL_CaveBackground(), new GL_CaveTopEdge(), new GL_CaveBottomEdge());

            }
            else
            {
                // avoid duplicate texture injection
                forceDoNotBatch = true;

                // Even though this is a ground tile, we are only interested in the center of the sprite for this tile instance
                tile = CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_twoSided_middle_leftCap, Variant.Color0);

                // The flag is cleared straight after the design-mode tile is created.
                forceDoNotBatch = false;
            }


            // The art is parented only when it exists.
            if (tile != null)
            {
                tile.transform.parent = root.transform;
                tile.transform.SetScale(1f, 1f, 1f);
            }

            if (cave != null)
            {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            // As in the other hidden tiles, only the front art becomes the decoy.
            HiddenTile lockedTile = root.AddComponent<HiddenTile>();
            lockedTile.fadeSpeed = 0.25f;
            lockedTile.decoy = tile;

            // Despite the left-cap art, the outline is the same single top edge that
            // Terrain_Ground_Hidden uses, from (-1.3, 1.3) to (1.3, 1.3).
            var points = new[] { new Vector2(-1.3f, 1.3f), new Vector2(1.3f, 1.3f) };
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, points);


            // The box collider gets unit size, zero offset and the HiddenTile layer.
            ColliderBuilder.CreateBoxCollider(root.transform, true, Vector2.one, Vector2.zero, LayerMask.NameToLayer("HiddenTile"));



            // The root, carrying the fader and colliders, is returned.
            return root;
        }
    }

    private partial class Terrain_TwoSided_Middle_RightCap_Hidden : TileModel
    {

    }
}
