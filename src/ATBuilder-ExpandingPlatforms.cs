/*
 * Builds the tile grid of one expanding platform under a shared body object, in whichever growth
 * direction the caller's chosen method sets. Each method sets the MovingPlatform direction and
 * then sizes and places the caller's component trigger and its box collider. It then lays tiles
 * row by row, with the origin tile at local (0,0) and each lower row one TILE_SIZE further down.
 * Every tile type is created once with CreateTerrainTile as a template, cloned with
 * Object.Instantiate into each slot, and then destroyed. Growing tiles each get a companion object
 * holding an EdgeCollider2D and a ToggleScriptsOnTrigger bound to that tile, while the fixed end
 * column or row gets none.
 */
using UnityEngine;

public static partial class ATBuilder {
    /// <summary>
    /// Lays out a width by height block and sets the platform to move right. The fixed column is
    /// the rightmost one, at (width - 1) * TILE_SIZE, and the growing columns run left from it to x
    /// = 0. The squeeze counts are floored at 1, so every array has at least one slot. Example with
    /// width 4 and T = TILE_SIZE: the cap goes at 3T and the ground clones at 2T, T and 0.
    /// </summary>
    private static void CreateRightWardExpandingPlatform(Theme theme, Variant variant, int width, int height, GameObject componentTrigger, BoxCollider2D ctBx2D, MoveWithTrigger moveWithTrigger, GameObject body,
                                                         MovingPlatform movingPlatform)
    {
        // squeezeWidth counts the columns left of the fixed column, and squeezeHeight counts the
        // rows between the top and bottom rows; clamping to 1 keeps array sizes positive even when
        // width is 1 or height is 1 or 2.
        var squeezeWidth  = Mathf.Clamp(width - 1, 1, width);
        var squeezeHeight = Mathf.Clamp(height - 2, 1, height);
        GameObject rightCap            = null;
        GameObject middle              = null;
        GameObject rightCorner         = null;
        GameObject bottomEdge          = null;
        GameObject rightEdge           = null;
        GameObject middleTile          = null;
        var        topRowSqueeze       = new GameObject[squeezeWidth];
        var        rightEdgeSqueeze    = new GameObject[squeezeHeight];
        var        bottomEdgeSqueeze   = new GameObject[squeezeWidth];
        var        middleSqueeze       = new GameObject[squeezeHeight, squeezeWidth];
        movingPlatform.MoveDirection = Vector2.right;
        // Stretches the MoveWithTrigger object across all columns and centres it on them; tile
        // centres run from 0 to (width - 1) * TILE_SIZE, whose midpoint is width * TILE_SIZE / 2 -
        // TILE_SIZE_HALF, e.g. 1.5 * TILE_SIZE for width 4.
        moveWithTrigger.transform.SetScaleX(TILE_SIZE * width);
        moveWithTrigger.transform.SetLocalX(width * TILE_SIZE * 0.5f - TILE_SIZE_HALF);
        // This size survives only if height is below 1, since both branches below overwrite it.
        ctBx2D.size = new Vector2(height * TILE_SIZE, 0.1f);
        // Puts the component trigger 1.36 beyond the rightmost column and centres it on the rows,
        // then gives it a quarter turn; for height 3 its local Y is -1.5T + 0.5T = -T, the middle
        // row.
        componentTrigger.transform.SetLocalX((width - 1) * TILE_SIZE + 1.36f);
        componentTrigger.transform.SetLocalY(height * -TILE_SIZE * 0.5f + TILE_SIZE_HALF);
        componentTrigger.transform.SetRotZ(90);

        // Multi-row layout: a top row of ground with a right cap, inner rows of wall with a right
        // edge, and a bottom row of bottom edge with a right corner.
        if (height > 1)
        {
            ctBx2D.size = new Vector2(height * TILE_SIZE, 0.1f);
            // The cap sits in the fixed rightmost column and gets no trigger, so it is never
            // toggled.
            rightCap    = CreateTerrainTile(theme, TileClassification.terrain_ground_rightCap, variant);
            rightCap.transform.parent = body.transform;
            // Position is set after parenting, so these coordinates are local to body.
            rightCap.transform.SetLocalPosition(width * TILE_SIZE - TILE_SIZE, 0, 0);

            // One ground template is cloned for every growing column; it is destroyed only after
            // the loop because every Instantiate call needs it.
            middle = CreateTerrainTile(theme, TileClassification.terrain_ground, variant);
            for (var i = 0; i < squeezeWidth; i++)
            {
                topRowSqueeze[i] = Object.Instantiate(middle) as GameObject;
                // i = 0 is the column next to the cap, and each step moves one tile further left;
                // when width > 1 the last clone lands at x = 0.
                var xPos = width * TILE_SIZE - i * TILE_SIZE - TILE_SIZE * 2;
                topRowSqueeze[i].transform.parent = body.transform;
                topRowSqueeze[i].transform.SetLocalPosition(xPos, 0, 0);

                // Companion trigger for this one clone, offset 1.34 to its right and rotated like
                // the component trigger; parenting it to body keeps it with the tiles.
                var gameObj = new GameObject("Visual & Collider Trigger");
                // NameToLayer returns -1 for a name missing from the project's layer settings, so
                // this layer must be defined there.
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(90);
                gameObj.transform.SetLocalPosition(xPos + 1.34f, 0, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = topRowSqueeze[i];
                // Each trigger controls exactly one clone through obj, and Init is called only
                // once obj is set.
                toggleScripts.Init();
            }
            // DestroyImmediate removes the template at once rather than at the end of the frame,
            // so no stray template tile stays beside the clones.
            Object.DestroyImmediate(middle);

            // Right edge clones fill the fixed column between the top and bottom rows and, like
            // the cap, get no trigger.
            rightEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_rightEdge, variant);
            for (var i = 0; i < height - 2; i++)
            {
                // Row i = 0 is one tile below the top row; for height 4 the inner rows land at -T
                // and -2T, leaving -3T for the bottom row.
                var yPos = -TILE_SIZE - i * TILE_SIZE;
                rightEdgeSqueeze[i] = Object.Instantiate(rightEdge) as GameObject;
                rightEdgeSqueeze[i].transform.parent = body.transform;
                rightEdgeSqueeze[i].transform.SetLocalPosition(width * TILE_SIZE - TILE_SIZE, yPos, 0);
            }
            Object.DestroyImmediate(rightEdge);

            // Reuses the middle variable for the wall template; the ground template was already
            // destroyed, so nothing is left behind.
            middle = CreateTerrainTile(theme, TileClassification.terrain_wall, variant);
            for (var i = 0; i < height - 2; i++)
            {
                var yPos = -TILE_SIZE - i * TILE_SIZE;
                // Wall tiles fill every growing column of every inner row, each with its own
                // trigger, at the same x positions as the ground row so the columns line up.
                for (var j = 0; j < squeezeWidth; j++)
                {
                    var xPos = width * TILE_SIZE - j * TILE_SIZE - TILE_SIZE * 2;
                    middleSqueeze[i, j] = Object.Instantiate(middle) as GameObject;
                    middleSqueeze[i, j].transform.parent = body.transform;
                    middleSqueeze[i, j].transform.SetLocalPosition(xPos, yPos, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(90);
                    gameObj.transform.SetLocalPosition(xPos + 1.34f, yPos, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[i, j];
                    toggleScripts.Init();
                }
            }
            Object.DestroyImmediate(middle);

            // Bottom row: the corner goes in the fixed column at (height - 1) * -TILE_SIZE and
            // gets no trigger.
            rightCorner = CreateTerrainTile(theme, TileClassification.terrain_wall_rightCorner, variant);
            rightCorner.transform.parent = body.transform;
            rightCorner.transform.SetLocalPosition(width * TILE_SIZE - TILE_SIZE, (height - 1) * -TILE_SIZE, 0);

            // Bottom edge clones line the growing columns of the last row, each with its own
            // trigger.
            bottomEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_bottomEdge, variant);
            for (var i = 0; i < squeezeWidth; i++)
            {
                var xPos = width * TILE_SIZE - i * TILE_SIZE - TILE_SIZE * 2;
                bottomEdgeSqueeze[i] = Object.Instantiate(bottomEdge) as GameObject;
                bottomEdgeSqueeze[i].transform.parent = body.transform;
                bottomEdgeSqueeze[i].transform.SetLocalPosition(xPos, (height - 1) * -TILE_SIZE, 0);

                var gameObj = new GameObject("Visual & Collider Trigger");
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(90);
                gameObj.transform.SetLocalPosition(xPos + 1.34f, (height - 1) * -TILE_SIZE, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = bottomEdgeSqueeze[i];
                toggleScripts.Init();
            }
            Object.DestroyImmediate(bottomEdge);
        }
        else if (height == 1)
        {
            // Single-row platform with a collider one tile wide; both tile types here use
            // Variant.Color0 whatever variant was passed in.
            ctBx2D.size = new Vector2(TILE_SIZE, 0.1f);
            middle      = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_rightCap, Variant.Color0);
            middle.transform.parent = body.transform;
            middle.transform.SetLocalPosition(width * TILE_SIZE - TILE_SIZE, 0, 0);

            // With width 1 only the cap is built and no trigger is made.
            if (width > 1)
            {
                // Clones go into row 0 of middleSqueeze, which always exists because squeezeHeight
                // is at least 1.
                middleTile = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_middle, Variant.Color0);
                for (var i = 0; i < squeezeWidth; i++)
                {
                    var xPos = width * TILE_SIZE - i * TILE_SIZE - TILE_SIZE * 2;
                    middleSqueeze[0, i] = Object.Instantiate(middleTile) as GameObject;
                    middleSqueeze[0, i].transform.parent = body.transform;
                    middleSqueeze[0, i].transform.SetLocalPosition(xPos, 0, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(90);
                    gameObj.transform.SetLocalPosition(xPos + 1.34f, 0, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[0, i];
                    toggleScripts.Init();
                }
                Object.DestroyImmediate(middleTile);
            }
        }
    }

    /// <summary>
    /// Mirrors the rightward builder and sets the platform to move left. The fixed column is at x =
    /// 0, and the growing columns run right to (width - 1) * TILE_SIZE. Example with width 4 and T
    /// = TILE_SIZE: the cap goes at 0 and the ground clones at T, 2T and 3T.
    /// </summary>
    private static void CreateLeftWardExpandingPlatform(Theme theme, Variant variant, int width, int height, GameObject componentTrigger, BoxCollider2D ctBx2D, MoveWithTrigger moveWithTrigger, GameObject body,
                                                         MovingPlatform movingPlatform)
    {
        var squeezeWidth  = Mathf.Clamp(width - 1, 1, width);
        var squeezeHeight = Mathf.Clamp(height - 2, 1, height);
        GameObject leftCap             = null;
        GameObject middle              = null;
        GameObject leftCorner          = null;
        GameObject bottomEdge          = null;
        GameObject leftEdge            = null;
        GameObject middleTile          = null;
        var        topRowSqueeze       = new GameObject[squeezeWidth];
        var        leftEdgeSqueeze     = new GameObject[squeezeHeight];
        var        bottomEdgeSqueeze   = new GameObject[squeezeWidth];
        var        middleSqueeze       = new GameObject[squeezeHeight, squeezeWidth];

        movingPlatform.MoveDirection = -Vector2.right;
        // Stretches the MoveWithTrigger object across all columns and centres it on them.
        moveWithTrigger.transform.SetScaleX(TILE_SIZE * width);
        moveWithTrigger.transform.SetLocalX(width * TILE_SIZE * 0.5f - TILE_SIZE_HALF);
        ctBx2D.size = new Vector2(height * TILE_SIZE, 0.1f);
        // Puts the component trigger 1.36 left of the fixed column at x = 0, centred on the rows
        // in the same way as the rightward builder.
        componentTrigger.transform.SetLocalX(-1.36f);
        componentTrigger.transform.SetLocalY(height * -TILE_SIZE * 0.5f + TILE_SIZE_HALF);
        componentTrigger.transform.SetRotZ(90);

        // Same three-band layout as the rightward builder, with the cap, edges and corner in the
        // left column.
        if (height > 1)
        {
            // Sets the same height-based size as above, spanning the platform rows.
            ctBx2D.size = new Vector2(height * TILE_SIZE, 0.1f);
            leftCap   = CreateTerrainTile(theme, TileClassification.terrain_ground_leftCap, variant);
            leftCap.transform.parent = body.transform;
            leftCap.transform.SetLocalPosition(0, 0, 0);

            middle = CreateTerrainTile(theme, TileClassification.terrain_ground, variant);
            for (var i = 0; i < squeezeWidth; i++)
            {
                topRowSqueeze[i] = Object.Instantiate(middle) as GameObject;
                // i = 0 is the column next to the left cap, and each step moves one tile right.
                var xPos = TILE_SIZE + i * TILE_SIZE;
                topRowSqueeze[i].transform.parent = body.transform;
                topRowSqueeze[i].transform.SetLocalPosition(xPos, 0, 0);

                // The trigger sits 1.34 to the left of its tile, mirroring the rightward offset.
                var gameObj = new GameObject("Visual & Collider Trigger");
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(90);
                gameObj.transform.SetLocalPosition(xPos - 1.34f, 0, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = topRowSqueeze[i];
                toggleScripts.Init();
            }
            Object.DestroyImmediate(middle);

            // Left edge clones fill the fixed column between the top and bottom rows and get no
            // trigger.
            leftEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_leftEdge, variant);
            for (var i = 0; i < height - 2; i++)
            {
                var yPos = -TILE_SIZE - i * TILE_SIZE;
                leftEdgeSqueeze[i] = Object.Instantiate(leftEdge) as GameObject;
                leftEdgeSqueeze[i].transform.parent = body.transform;
                leftEdgeSqueeze[i].transform.SetLocalPosition(0, yPos, 0);
            }
            Object.DestroyImmediate(leftEdge);

            // The wall template reuses middle after the ground template has been destroyed.
            middle = CreateTerrainTile(theme, TileClassification.terrain_wall, variant);
            for (var i = 0; i < height - 2; i++)
            {
                var yPos = -TILE_SIZE - i * TILE_SIZE;
                for (var j = 0; j < squeezeWidth; j++)
                {
                    // Same x positions as the ground row, so each wall tile sits directly under a
                    // ground tile.
                    var xPos = TILE_SIZE + j * TILE_SIZE;
                    middleSqueeze[i, j] = Object.Instantiate(middle) as GameObject;
                    middleSqueeze[i, j].transform.parent = body.transform;
                    middleSqueeze[i, j].transform.SetLocalPosition(xPos, yPos, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(90);
                    gameObj.transform.SetLocalPosition(xPos - 1.34f, yPos, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[i, j];
                    toggleScripts.Init();
                }
            }
            Object.DestroyImmediate(middle);

            // The bottom-left corner goes in the fixed column at (height - 1) * -TILE_SIZE and
            // gets no trigger.
            leftCorner = CreateTerrainTile(theme, TileClassification.terrain_wall_leftCorner, variant);
            leftCorner.transform.parent = body.transform;
            leftCorner.transform.SetLocalPosition(0, (height - 1) * -TILE_SIZE, 0);

            // Bottom edge clones, each with a trigger, run along the growing columns of the last
            // row.
            bottomEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_bottomEdge, variant);
            for (var i = 0; i < squeezeWidth; i++)
            {
                var xPos = TILE_SIZE + i * TILE_SIZE;
                bottomEdgeSqueeze[i] = Object.Instantiate(bottomEdge) as GameObject;
                bottomEdgeSqueeze[i].transform.parent = body.transform;
                bottomEdgeSqueeze[i].transform.SetLocalPosition(xPos, (height - 1) * -TILE_SIZE, 0);

                var gameObj = new GameObject("Visual & Collider Trigger");
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(90);
                gameObj.transform.SetLocalPosition(xPos - 1.34f, (height - 1) * -TILE_SIZE, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = bottomEdgeSqueeze[i];
                toggleScripts.Init();
            }
            Object.DestroyImmediate(bottomEdge);
        }
        else if (height == 1)
        {
            // Single-row platform in Variant.Color0 with a collider one tile wide; the two-sided
            // left cap is fixed at the origin.
            ctBx2D.size = new Vector2(TILE_SIZE, 0.1f);
            middle      = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_leftCap, Variant.Color0);
            middle.transform.parent = body.transform;
            middle.transform.SetLocalPosition(0, 0, 0);
            // With width 1 only the cap is built and no trigger is made.
            if (width > 1)
            {
                middleTile = CreateTerrainTile(theme, TileClassification.terrain_ground_twoSided_middle, Variant.Color0);
                for (var i = 0; i < squeezeWidth; i++)
                {
                    var xPos = TILE_SIZE + i * TILE_SIZE;
                    middleSqueeze[0, i] = Object.Instantiate(middleTile) as GameObject;
                    middleSqueeze[0, i].transform.parent = body.transform;
                    middleSqueeze[0, i].transform.SetLocalPosition(xPos, 0, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(90);
                    gameObj.transform.SetLocalPosition(xPos - 1.34f, 0, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[0, i];
                    toggleScripts.Init();
                }
                Object.DestroyImmediate(middleTile);
            }
        }
    }

    /// <summary>
    /// Builds a block whose fixed end is the bottom row at (height - 1) * -TILE_SIZE, and sets the
    /// platform to move down. The growing rows are stacked above the bottom row up to y = 0, and
    /// the columns run from x = 0 to (width - 1) * TILE_SIZE. Example with height 4 and T =
    /// TILE_SIZE: the bottom row is at -3T, with rows at -2T, -T and 0 above it.
    /// </summary>
    private static void CreateDownWardExpandingPlatform(Theme theme, Variant variant, int width, int height, GameObject componentTrigger, BoxCollider2D ctBx2D, MoveWithTrigger moveWithTrigger, GameObject body,
                                                         MovingPlatform movingPlatform)
    {
        // Here squeezeWidth counts the inner columns between the left and right edges, and
        // squeezeHeight counts the rows above the bottom row; each is floored at 1.
        var squeezeWidth  = Mathf.Clamp(width - 2, 1, width);
        var squeezeHeight = Mathf.Clamp(height - 1, 1, height);
        GameObject leftCap             = null;
        GameObject middle              = null;
        GameObject rightCorner         = null;
        GameObject leftEdge            = null;
        GameObject middleTile          = null;
        GameObject rightEdge           = null;
        var        bottomEdgeSqueeze   = new GameObject[squeezeWidth];
        var        leftEdgeSqueeze     = new GameObject[squeezeHeight];
        var        middleSqueeze       = new GameObject[squeezeHeight, squeezeWidth];
        var        rightEdgeSqueeze    = new GameObject[squeezeHeight];

        movingPlatform.MoveDirection = -Vector2.up;
        // This builder does not use the MoveWithTrigger object and destroys it at once, so the
        // caller's reference then points to a destroyed object.
        Object.DestroyImmediate(moveWithTrigger.gameObject);
        ctBx2D.size = new Vector2(width * TILE_SIZE, 0.1f);
        // Centres the component trigger on the columns and puts it 1.36 below the bottom row; its
        // rotation is not changed here.
        componentTrigger.transform.SetLocalX(width * TILE_SIZE * 0.5f - TILE_SIZE_HALF);
        componentTrigger.transform.SetLocalY((height - 1) * -TILE_SIZE - 1.36f);

        // Multi-column layout: a bottom row of corners and bottom edges with no triggers, then
        // rows above of left edge, wall and right edge tiles that each get a trigger.
        if (width > 1)
        {
            ctBx2D.size = new Vector2(width * TILE_SIZE, 0.1f);
            leftCap     = CreateTerrainTile(theme, TileClassification.terrain_wall_leftCorner, variant);
            leftCap.transform.parent = body.transform;
            leftCap.transform.SetLocalPosition(0, (height - 1) * -TILE_SIZE, 0);

            // Bottom edge clones sit between the corners; for width 4, squeezeWidth is 2, so they
            // go at T and 2T with the corners at 0 and 3T.
            middle = CreateTerrainTile(theme, TileClassification.terrain_wall_bottomEdge, variant);
            for (var i = 0; i < width - 2; i++)
            {
                bottomEdgeSqueeze[i] = Object.Instantiate(middle) as GameObject;
                var xPos = TILE_SIZE + i * TILE_SIZE;
                bottomEdgeSqueeze[i].transform.parent = body.transform;
                bottomEdgeSqueeze[i].transform.SetLocalPosition(xPos, (height - 1) * -TILE_SIZE, 0);
            }
            Object.DestroyImmediate(middle);

            rightCorner = CreateTerrainTile(theme, TileClassification.terrain_wall_rightCorner, variant);
            rightCorner.transform.parent = body.transform;
            // The right corner closes the bottom row at the last column and, like the left corner,
            // gets no trigger.
            rightCorner.transform.SetLocalPosition((width - 1) * TILE_SIZE, (height - 1) * -TILE_SIZE, 0);

            leftEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_leftEdge, variant);
            for (var i = 0; i < squeezeHeight; i++)
            {
                // i = 0 is the row just above the bottom row, and each step moves one tile higher;
                // when height > 1 the top row lands at y = 0.
                var yPos = (height - 1) * -TILE_SIZE + i * TILE_SIZE + TILE_SIZE;
                leftEdgeSqueeze[i] = Object.Instantiate(leftEdge) as GameObject;
                leftEdgeSqueeze[i].transform.parent = body.transform;
                leftEdgeSqueeze[i].transform.SetLocalPosition(0, yPos, 0);

                // The trigger sits 1.34 below its tile and keeps rotation 0, a quarter turn from
                // the triggers in the horizontal builders.
                var gameObj = new GameObject("Visual & Collider Trigger");
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(0);
                gameObj.transform.SetLocalPosition(0, yPos - 1.34f, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = leftEdgeSqueeze[i];
                toggleScripts.Init();
            }
            Object.DestroyImmediate(leftEdge);

            // Wall tiles fill the inner columns of every row above the bottom; the template reuses
            // middle after the bottom edge template was destroyed.
            middle = CreateTerrainTile(theme, TileClassification.terrain_wall, variant);
            for (var i = 0; i < squeezeHeight; i++)
            {
                var yPos = (height - 1) * -TILE_SIZE + i * TILE_SIZE + TILE_SIZE;
                for (var j = 0; j < width - 2; j++)
                {
                    var xPos = TILE_SIZE + j * TILE_SIZE;
                    middleSqueeze[i, j] = Object.Instantiate(middle) as GameObject;
                    middleSqueeze[i, j].transform.parent = body.transform;
                    middleSqueeze[i, j].transform.SetLocalPosition(xPos, yPos, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(0);
                    gameObj.transform.SetLocalPosition(xPos, yPos - 1.34f, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[i, j];
                    toggleScripts.Init();
                }
            }
            Object.DestroyImmediate(middle);

            // Right edge clones mirror the left edge at column (width - 1) * TILE_SIZE, each with
            // its own trigger.
            rightEdge = CreateTerrainTile(theme, TileClassification.terrain_wall_rightEdge, variant);

            for (var i = 0; i < squeezeHeight; i++)
            {
                var yPos = (height - 1) * -TILE_SIZE + i * TILE_SIZE + TILE_SIZE;
                rightEdgeSqueeze[i] = Object.Instantiate(rightEdge) as GameObject;
                rightEdgeSqueeze[i].transform.parent = body.transform;
                rightEdgeSqueeze[i].transform.SetLocalPosition((width - 1) * TILE_SIZE, yPos, 0);

                var gameObj = new GameObject("Visual & Collider Trigger");
                gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                gameObj.transform.parent = body.transform;
                gameObj.transform.SetRotZ(0);
                gameObj.transform.SetLocalPosition((width - 1) * TILE_SIZE, yPos - 1.34f, 0);
                var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                toggleOnTrigger.isTrigger = true;
                toggleScripts.obj         = rightEdgeSqueeze[i];
                toggleScripts.Init();
            }
            Object.DestroyImmediate(rightEdge);
        }
        else if (width == 1)
        {
            // Single-column tower in Variant.Color0; the base is fixed at the bottom row, and the
            // collider is one tile wide.
            ctBx2D.size = new Vector2(TILE_SIZE, 0.1f);
            middle      = CreateTerrainTile(theme, TileClassification.terrain_tower_base, Variant.Color0);
            middle.transform.parent = body.transform;
            middle.transform.SetLocalPosition(0, (height - 1) * -TILE_SIZE, 0);
            // With height 1 only the base is built and no trigger is made.
            if (height > 1)
            {
                // Middle tower clones go into column 0 of middleSqueeze, which always exists
                // because squeezeWidth is at least 1.
                middleTile = CreateTerrainTile(theme, TileClassification.terrain_tower_middle, Variant.Color0);
                for (var i = 0; i < squeezeHeight; i++)
                {
                    var yPos = (height - 1) * -TILE_SIZE + i * TILE_SIZE + TILE_SIZE;
                    middleSqueeze[i, 0] = Object.Instantiate(middleTile) as GameObject;
                    middleSqueeze[i, 0].transform.parent = body.transform;
                    middleSqueeze[i, 0].transform.SetLocalPosition(0, yPos, 0);

                    var gameObj = new GameObject("Visual & Collider Trigger");
                    gameObj.layer = LayerMask.NameToLayer("ExpandingPlatform");
                    gameObj.transform.parent = body.transform;
                    gameObj.transform.SetRotZ(0);
                    gameObj.transform.SetLocalPosition(0, yPos - 1.34f, 0);
                    var toggleOnTrigger = gameObj.AddComponent<EdgeCollider2D>();
                    var toggleScripts   = gameObj.AddComponent<ToggleScriptsOnTrigger>();
                    toggleOnTrigger.isTrigger = true;
                    toggleScripts.obj         = middleSqueeze[i, 0];
                    toggleScripts.Init();
                }
                Object.DestroyImmediate(middleTile);
            }
        }
    }
}
