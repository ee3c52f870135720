/*
 * Builds the objects for two kinds of level pieces. CreateUpwardExpandingPlatform sizes a trigger
 * the caller supplies, then fills a body object with terrain tiles: either a capped top row over
 * wall rows, or, for width 1, a tower cap over tower middles. Every tile below the top row gets
 * its own trigger object, which toggles scripts on that tile. Each repeated tile is cloned from a
 * template, and the template is destroyed once its clones exist. The hazard-pit tile models each
 * rename the root they are given, attach art from PieceCreator, add a kill trigger and border
 * prefabs that match the edge pieces, and return the art object.
 */
using UnityEngine;
public static partial class ATBuilder {
    /// <summary>
    /// The caller creates the trigger, its collider, the mover, the body and the platform; this
    /// method only sets them up, sizes and places them, and fills body with tiles. The trigger
    /// setup runs before the branch, so it happens even when no tiles are built. width picks the
    /// layout: above 1 gives a ground and wall block, exactly 1 gives a tower, and anything lower
    /// returns with body empty.
    /// </summary>
    private static void CreateUpwardExpandingPlatform(Theme theme, Variant variant, int width, int height, GameObject componentTrigger, BoxCollider2D ctBx2D, MoveWithTrigger moveWithTrigger, GameObject body, MovingPlatform movingPlatform) {
        // Sizes the arrays for the interior columns between the two caps, never fewer than 1.
        // Width 5 gives 3 columns, at x = 1, 2 and 3 tiles. Width 2, 1 or 0 all give 1, because
        // the lower bound wins; the loops run width − 2 times, so width 2 gets no interior column.
        int squeezeWidth = Mathf.Clamp(width - 2, 1, width);
        // Counts the rows below the top row, again at least 1. Height 4 gives rows at y = −1, −2
        // and −3 tiles, and height 1 still gives 1. Only the single-column branch checks height
        // before building rows.
        int squeezeHeight = Mathf.Clamp(height - 1, 1, height);
        GameObject leftCap = null;
        GameObject middle = null;
        GameObject rightCap = null;
        GameObject leftEdge = null;
        GameObject middleTile = null;
        GameObject rightEdge = null;
        GameObject[] topRowSqueeze = new GameObject[squeezeWidth];
        GameObject[] leftEdgeSqueeze = new GameObject[squeezeHeight];
        // Indexed [row, column]. The tower branch fills only column 0.
        GameObject[,] middleSqueeze = new GameObject[squeezeHeight, squeezeWidth];
        GameObject[] rightEdgeSqueeze = new GameObject[squeezeHeight];
        // The platform moves along +Y, while the rows below the top row are laid out at negative
        // local Y from the body origin.
        movingPlatform.MoveDirection = Vector2.up;
        moveWithTrigger.transform.SetScaleX(TILE_SIZE * width);
        // A strip 0.1 high that spans the whole row, as wide as width × TILE_SIZE, to match the
        // mover's X scale set just above.
        ctBx2D.size = new Vector2(width * TILE_SIZE, 0.1f);
        // Tile positions run from 0 to (width − 1)·TILE_SIZE, so width·TILE_SIZE/2 −
        // TILE_SIZE_HALF is their midpoint when TILE_SIZE_HALF is half a tile. For width 5 that
        // puts the trigger over the tile at x = 2 tiles.
        componentTrigger.transform.SetLocalX(width * TILE_SIZE * 0.5f - TILE_SIZE_HALF);
        componentTrigger.transform.SetLocalY(1.36f);
        if (width > 1) {
            ctBx2D.size = new Vector2(width * TILE_SIZE, 0.1f);
            // The caps are used as created, not cloned, and sit directly in body. Only interior
            // and wall tiles come from templates.
            leftCap = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_ground_leftCap, variant);
            leftCap.transform.parent = body.transform;
            leftCap.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
            // Template for the interior ground tiles. It is never parented to body and is
            // destroyed right after the loop, so only its clones remain under body.
            middle = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_ground, variant);
            for (int i = 0; i < width - 2; ++i) {
                topRowSqueeze[i] = Object.Instantiate(middle) as GameObject;
                // Column k sits one tile to the right of the left cap: x = TILE_SIZE·(k + 1).
                float x = TILE_SIZE + i * TILE_SIZE;
                topRowSqueeze[i].transform.parent = body.transform;
                topRowSqueeze[i].transform.SetLocalPosition(x, 0.0f, 0.0f);
            }
            // DestroyImmediate removes the template within this call rather than at the end of the
            // frame, so it is gone even when the build runs outside play mode.
            Object.DestroyImmediate(middle);
            rightCap = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_ground_rightCap, variant);
            rightCap.transform.parent = body.transform;
            // The right cap goes at the last column, (width − 1) tiles from the origin.
            rightCap.transform.SetLocalPosition((width - 1) * TILE_SIZE, 0.0f, 0.0f);
            // The left wall column runs under the left cap, one tile per row.
            leftEdge = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_wall_leftEdge, variant);
            for (int i = 0; i < squeezeHeight; ++i) {
                // Row r sits r + 1 tiles below the top row: y = −TILE_SIZE·(r + 1).
                float y = -TILE_SIZE - i * TILE_SIZE;
                leftEdgeSqueeze[i] = Object.Instantiate(leftEdge) as GameObject;
                leftEdgeSqueeze[i].transform.parent = body.transform;
                leftEdgeSqueeze[i].transform.SetLocalPosition(0.0f, y, 0.0f);
                // Each trigger object is a sibling of its tile under body, not a child of it, and
                // sits 1.34 above that tile's y. The top row has none of these; it relies on the
                // wide strip sized above.
                GameObject trigger = new GameObject("Visual & Collider Trigger");
                // The layer must be defined in the project settings. NameToLayer returns −1 for an
                // unknown name, and −1 is not a valid layer.
                trigger.layer = LayerMask.NameToLayer("ExpandingPlatform");
                trigger.transform.parent = body.transform;
                trigger.transform.SetRotZ(0.0f);
                trigger.transform.SetLocalPosition(0.0f, y + 1.34f, 0.0f);
                // The edge collider keeps its default points and is only switched into trigger
                // mode.
                EdgeCollider2D edgeCollider2D = trigger.AddComponent<EdgeCollider2D>();
                ToggleScriptsOnTrigger scriptsOnTrigger = trigger.AddComponent<ToggleScriptsOnTrigger>();
                edgeCollider2D.isTrigger = true;
                // obj is set before Init runs, so Init already sees the tile this trigger belongs
                // to.
                scriptsOnTrigger.obj = leftEdgeSqueeze[i];
                scriptsOnTrigger.Init();
            }
            Object.DestroyImmediate(leftEdge);
            middleTile = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_wall, variant);
            // Interior wall block: every row repeats all interior columns, each tile with its own
            // trigger. For width 5 and height 4 this gives 3 × 3 = 9 tiles, and with the two edge
            // columns 15 triggers in all.
            for (int i = 0; i < squeezeHeight; ++i) {
                float y = -TILE_SIZE - i * TILE_SIZE;
                // The column x uses the same formula as the ground row, so each wall tile lines up
                // under a ground tile.
                for (int j = 0; j < width - 2; ++j) {
                    float x = TILE_SIZE + j * TILE_SIZE;
                    middleSqueeze[i, j] = Object.Instantiate(middleTile) as GameObject;
                    middleSqueeze[i, j].transform.parent = body.transform;
                    middleSqueeze[i, j].transform.SetLocalPosition(x, y, 0.0f);
                    GameObject trigger = new GameObject("Visual & Collider Trigger");
                    trigger.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    trigger.transform.parent = body.transform;
                    trigger.transform.SetRotZ(0.0f);
                    trigger.transform.SetLocalPosition(x, y + 1.34f, 0.0f);
                    EdgeCollider2D edgeCollider2D = trigger.AddComponent<EdgeCollider2D>();
                    ToggleScriptsOnTrigger scriptsOnTrigger = trigger.AddComponent<ToggleScriptsOnTrigger>();
                    edgeCollider2D.isTrigger = true;
                    scriptsOnTrigger.obj = middleSqueeze[i, j];
                    scriptsOnTrigger.Init();
                }
            }
            Object.DestroyImmediate(middleTile);
            // The right wall column runs under the right cap, at the same x, (width − 1) tiles.
            rightEdge = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_wall_rightEdge, variant);
            for (int i = 0; i < squeezeHeight; ++i) {
                float y = -TILE_SIZE - i * TILE_SIZE;
                rightEdgeSqueeze[i] = Object.Instantiate(rightEdge) as GameObject;
                rightEdgeSqueeze[i].transform.parent = body.transform;
                rightEdgeSqueeze[i].transform.SetLocalPosition((width - 1) * TILE_SIZE, y, 0.0f);
                GameObject trigger = new GameObject("Visual & Collider Trigger");
                trigger.layer = LayerMask.NameToLayer("ExpandingPlatform");
                trigger.transform.parent = body.transform;
                trigger.transform.SetRotZ(0.0f);
                // The trigger sits 1.34 above the tile, matching the left column and the interior.
                trigger.transform.SetLocalPosition((width - 1) * TILE_SIZE, y + 1.34f, 0.0f);
                EdgeCollider2D edgeCollider2D = trigger.AddComponent<EdgeCollider2D>();
                ToggleScriptsOnTrigger scriptsOnTrigger = trigger.AddComponent<ToggleScriptsOnTrigger>();
                edgeCollider2D.isTrigger = true;
                scriptsOnTrigger.obj = rightEdgeSqueeze[i];
                scriptsOnTrigger.Init();
            }
            Object.DestroyImmediate(rightEdge);
        }
        else {
            // Reached for width 1 or lower. Anything other than exactly 1 returns here with no
            // tiles.
            if (width != 1)
                return;
            // One tile wide, which equals width × TILE_SIZE for width 1.
            ctBx2D.size = new Vector2(TILE_SIZE, 0.1f);
            // Tower tiles always use Variant.Color0; the variant argument is not used in this
            // branch.
            middle = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_tower_cap, Variant.Color0);
            middle.transform.parent = body.transform;
            middle.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
            // A tower one tile high is just the cap, with no per-tile triggers at all. Taller
            // towers add height − 1 middle tiles below it.
            if (height <= 1)
                return;
            middleTile = ATBuilder.CreateTerrainTile(theme, TileClassification.terrain_tower_middle, Variant.Color0);
            for (int i = 0; i < squeezeHeight; ++i) {
                float y = -TILE_SIZE - i * TILE_SIZE;
                // Only column 0 of the 2D array is used, one middle tile per row.
                middleSqueeze[i, 0] = Object.Instantiate(middleTile) as GameObject;
                middleSqueeze[i, 0].transform.parent = body.transform;
                middleSqueeze[i, 0].transform.SetLocalPosition(0.0f, y, 0.0f);
                GameObject trigger = new GameObject("Visual & Collider Trigger");
                trigger.layer = LayerMask.NameToLayer("ExpandingPlatform");
                trigger.transform.parent = body.transform;
                trigger.transform.SetRotZ(0.0f);
                trigger.transform.SetLocalPosition(0.0f, y + 1.34f, 0.0f);
                EdgeCollider2D edgeCollider2D = trigger.AddComponent<EdgeCollider2D>();
                ToggleScriptsOnTrigger scriptsOnTrigger = trigger.AddComponent<ToggleScriptsOnTrigger>();
                edgeCollider2D.isTrigger = true;
                scriptsOnTrigger.obj = middleSqueeze[i, 0];
                scriptsOnTrigger.Init();
            }
            // The middle-tile template is destroyed after cloning, like the templates in the wider
            // branch.
            Object.DestroyImmediate(middleTile);
        }
    }
    /// <summary>
    /// Computes an integer length from the two corners and logs it, then returns a new root placed
    /// at the world origin. No tiles, triggers or movement are set up here. The length is the
    /// corner distance rounded down plus one, with anything under one counted as one: corners (0,0)
    /// and (3,0) give 4, and corners 0.5 apart give 1.
    /// </summary>
    [System.Obsolete("This version of the CreateExpandingPlatform method is deprecated, please convert to the alternate overloaded version of this method.")]
    public static GameObject CreateExpandingPlatform(int spaces, Vector2 direction, Vector2 topLeft, Vector2 bottomRight, Theme theme, Variant variant, float speed = 2f, float startHoldDuration = 1f, float endHoldDuration = 1f) {
        int num = (int) Vector2.Distance(topLeft, bottomRight);
        if (num <= 0) {
            num = 1;
        }
        else {
            ++num;
        }
        Debug.Log("Emitter Length: " + num);
        GameObject body = new GameObject("Expanding Platform Root");
        body.transform.SetPosition(0.0f, 0.0f, 0.0f);
        return body;
    }
    /// <summary>
    /// A standalone two-sided pit tile: half-size art with left, right and bottom edges, and a
    /// border prefab for each of those three sides.
    /// </summary>
    private class HazardPit_TwoSided_Single : TileModel {
        public HazardPit_TwoSided_Single() {
        }
        /// <summary>
        /// theme is forced to IceKingdom whatever is passed, so the root is always named
        /// IceKingdom_HazardPit_TwoSided_Single and PieceCreator always gets that theme. Returns
        /// the art object, not root; the collider, kill trigger and borders are attached to root.
        /// If PieceCreator yields null, root has already been renamed but gets nothing attached.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TwoSided_Single";
            GameObject pieceObject;
            // In every model here, each edge piece (left, right, bottom) is paired with a border
            // prefab for the same side, added further down.
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background_Half(),
        new GL_HazardPit_RightEdge_Half(),
        new GL_HazardPit_LeftEdge_Half(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_Topper_Half(),
        new GL_HazardPit_DripOne_Half(),
        new GL_HazardPit_DropTwo_Half(),
        new GL_HazardPit_Goos_Half(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            // Scale is set after parenting, because assigning transform.parent keeps the world
            // transform by rewriting the local values.
            pieceObject.transform.SetScale(1f, 1f, 1f);
            // A closed rectangle of five points, the last repeating the first. It spans x from
            // −1.33333 to 1.33333 and y from −0.6 down to −1.33333. All four models that use the
            // half pieces pass these same points.
            ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", new Vector2[5] {
        new Vector2(-1.33333f, -0.6f),
        new Vector2(1.33333f, -0.6f),
        new Vector2(1.33333f, -1.33333f),
        new Vector2(-1.33333f, -1.33333f),
        new Vector2(-1.33333f, -0.6f)
      });
            // The kill trigger and borders are loaded by path from Resources on every build.
            // Resources.Load returns null for a missing path, and Instantiate then throws, leaving
            // root with the art and edge collider already attached.
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject leftEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge_Half")) as GameObject;
            leftEdgePhysics.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge_Half")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Like the single pit without the left side: right-edge art with the right half border, plus
    /// the bottom edge and the bottom border.
    /// </summary>
    private class HazardPit_TwoSided_TopRight : TileModel {
        public HazardPit_TwoSided_TopRight() {
        }
        /// <summary>
        /// Same flow as the single pit; only the name suffix and the piece and border lists differ.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TwoSided_TopRight";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background_Half(),
        new GL_HazardPit_RightEdge_Half(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_Topper_Half(),
        new GL_HazardPit_DripOne_Half(),
        new GL_HazardPit_DropTwo_Half(),
        new GL_HazardPit_Goos_Half(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", new Vector2[5] {
        new Vector2(-1.33333f, -0.6f),
        new Vector2(1.33333f, -0.6f),
        new Vector2(1.33333f, -1.33333f),
        new Vector2(-1.33333f, -1.33333f),
        new Vector2(-1.33333f, -0.6f)
      });
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge_Half")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// The middle of a two-sided top row: no side edges, so only the bottom edge art and the bottom
    /// border join the kill trigger.
    /// </summary>
    private class HazardPit_TwoSided_TopCenter : TileModel {
        public HazardPit_TwoSided_TopCenter() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TwoSided_TopCenter";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background_Half(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_Topper_Half(),
        new GL_HazardPit_DripOne_Half(),
        new GL_HazardPit_DropTwo_Half(),
        new GL_HazardPit_Goos_Half(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", new Vector2[5] {
        new Vector2(-1.33333f, -0.6f),
        new Vector2(1.33333f, -0.6f),
        new Vector2(1.33333f, -1.33333f),
        new Vector2(-1.33333f, -1.33333f),
        new Vector2(-1.33333f, -0.6f)
      });
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Mirror of TopRight: left-edge art with the left half border, plus the bottom edge and the
    /// bottom border.
    /// </summary>
    private class HazardPit_TwoSided_TopLeft : TileModel {
        public HazardPit_TwoSided_TopLeft() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TwoSided_TopLeft";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background_Half(),
        new GL_HazardPit_LeftEdge_Half(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_Topper_Half(),
        new GL_HazardPit_DripOne_Half(),
        new GL_HazardPit_DropTwo_Half(),
        new GL_HazardPit_Goos_Half(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", new Vector2[5] {
        new Vector2(-1.33333f, -0.6f),
        new Vector2(1.33333f, -0.6f),
        new Vector2(1.33333f, -1.33333f),
        new Vector2(-1.33333f, -1.33333f),
        new Vector2(-1.33333f, -0.6f)
      });
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject leftEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge_Half")) as GameObject;
            leftEdgePhysics.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Has both half side edges and the topper, but no bottom edge art and no bottom border. It
    /// still gets the same edge rectangle as the other half-piece models.
    /// </summary>
    private class HazardPit_TowerCap : TileModel {
        public HazardPit_TowerCap() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TowerCap";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background_Half(),
        new GL_HazardPit_RightEdge_Half(),
        new GL_HazardPit_LeftEdge_Half(),
        new GL_HazardPit_Topper_Half(),
        new GL_HazardPit_DripOne_Half(),
        new GL_HazardPit_DropTwo_Half(),
        new GL_HazardPit_Goos_Half(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", new Vector2[5] {
        new Vector2(-1.33333f, -0.6f),
        new Vector2(1.33333f, -0.6f),
        new Vector2(1.33333f, -1.33333f),
        new Vector2(-1.33333f, -1.33333f),
        new Vector2(-1.33333f, -0.6f)
      });
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge_Half")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject leftEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge_Half")) as GameObject;
            leftEdgePhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Uses full-size pieces, with three drips and no topper. No edge rectangle is attached; the
    /// colliders added here come only from the prefabs: the kill trigger and the two full side
    /// borders.
    /// </summary>
    private class HazardPit_TowerCenter : TileModel {
        public HazardPit_TowerCenter() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TowerCenter";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background(),
        new GL_HazardPit_RightEdge(),
        new GL_HazardPit_LeftEdge(),
        new GL_HazardPit_DripOne(),
        new GL_HazardPit_DripTwo(),
        new GL_HazardPit_DripThree(),
        new GL_HazardPit_Goos(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject leftEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge")) as GameObject;
            leftEdgePhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Like TowerCenter, but adds the bottom edge art and the bottom border.
    /// </summary>
    private class HazardPit_TowerBottom : TileModel {
        public HazardPit_TowerBottom() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_TowerBottom";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background(),
        new GL_HazardPit_RightEdge(),
        new GL_HazardPit_LeftEdge(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_DripOne(),
        new GL_HazardPit_DripTwo(),
        new GL_HazardPit_DripThree(),
        new GL_HazardPit_Goos(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject leftEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge")) as GameObject;
            leftEdgePhysics.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Full-size pit corner: right edge and bottom edge art, each paired with its full border
    /// prefab.
    /// </summary>
    private class HazardPit_BottomRight : TileModel {
        public HazardPit_BottomRight() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_BottomRight";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background(),
        new GL_HazardPit_RightEdge(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_DripOne(),
        new GL_HazardPit_DripTwo(),
        new GL_HazardPit_DripThree(),
        new GL_HazardPit_Goos(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject rightEdgePhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge")) as GameObject;
            rightEdgePhysics.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    /// <summary>
    /// Full-size pit with only a bottom edge, paired with the bottom border.
    /// </summary>
    private class HazardPit_BottomCenter : TileModel {
        public HazardPit_BottomCenter() {
        }
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            if (theme != Theme.IceKingdom)
                theme = Theme.IceKingdom;
            root.name = theme.ToString() + "_HazardPit_BottomCenter";
            GameObject pieceObject;
            pieceObject = PieceCreator.Create(variant, theme, false, new TilePiece[] {
        new GL_HazardPit_Background(),
        new GL_HazardPit_BottomEdge(),
        new GL_HazardPit_DripOne(),
        new GL_HazardPit_DripTwo(),
        new GL_HazardPit_DripThree(),
        new GL_HazardPit_Goos(),
      });
            if (pieceObject == null)
                return null;
            pieceObject.transform.parent = root.transform;
            pieceObject.transform.SetScale(1f, 1f, 1f);
            GameObject killTrigger = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
            killTrigger.transform.parent = root.transform;
            GameObject bottomPhysics = Object.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
            bottomPhysics.transform.parent = root.transform;
            return pieceObject;
        }
    }
    private partial class HazardPit_BottomLeft : TileModel {
        /// <summary>
        /// Parameterless constructor, like those of the other tile models.
        /// </summary>
        public HazardPit_BottomLeft() {
        }
    }
}
