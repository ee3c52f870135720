/*
 * Turns a requested level piece into a ready GameObject for a 2D platform level. Terrain, ladder,
 * vine, hazard-pit, tunnel and cave-backing tiles are built in two steps: an empty object is
 * tagged with a TileInfo recording classification, theme and variant, and then the classification
 * picks a builder whose Build fills in that same object. Every other piece is cloned from a prefab
 * found with Resources.Load, using a path made from the theme, the character or a fixed folder.
 * The Theme.DesignMode value usually swaps in a prefab from the DesignModeVersion folder. Most
 * interactive pieces then get a trigger box from ColliderBuilder on the "Interactable" layer,
 * tagged "delete". Every method is static and returns the new object, or null where a load can
 * fail, without keeping any state between calls.
 */
using UnityEngine;

/// <summary>
/// This class is used to create element based assets. All assets
/// should go through here.
/// </summary>
public static partial class ATBuilder {

    // Environment
    ///////////////////////////////////////

    /// <summary>
    /// Creates a tilery tile that can be dragged into the world to create terrain.
    /// </summary>
    /// <returns>
    /// The tilery tile.
    /// </returns>
    public static GameObject CreateTerrainTile(Theme theme, TileClassification classification, Variant variant) {
        // The parameterless constructor gives the object Unity's default name, and it is the same
        // instance that is returned at the end. Nothing here parents or positions it, so the
        // caller places it in the scene.
        GameObject terrainObj = new GameObject();
        // TileInfo is added and filled before the switch, so every Build call below receives an
        // object that already carries its classification, theme and variant. A classification with
        // no matching case still returns a tile with this data set.
        TileInfo ti = terrainObj.AddComponent<TileInfo>();
        ti.Classification = classification;
        ti.WorldAssociation = theme;
        ti.Variant = variant;

        // Each case creates a new builder, calls Build(terrainObj, theme, variant) once and then
        // drops the builder, so no builder state outlives the call. The builder works directly on
        // terrainObj. A classification with no case here falls through and returns the bare object
        // holding only TileInfo, so a new TileClassification value needs its own case to get any
        // content.
        switch (classification) {

            // The single ladder tile is handled here, apart from the top, middle and bottom ladder
            // pieces further down. Case order has no effect because a C# switch matches by value.
            case TileClassification.ladder_single:
                new Terrain_Ladder_Single().Build(terrainObj, theme, variant);
                break;
            // These are the plain ground pieces: the centre run first, then the left and right
            // caps that close its ends.
            case TileClassification.terrain_ground:
                new Terrain_Ground().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_leftCap:
                new Terrain_Ground_LeftCap().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_ground_rightCap:
                new Terrain_Ground_RightCap().Build(terrainObj, theme, variant);
                break;
            // The wall group covers the plain wall, its left, right and bottom edges, and the two
            // corners. Each one maps one-to-one onto a builder of the matching name.
            case TileClassification.terrain_wall:
                new Terrain_Wall().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_wall_rightEdge:
                new Terrain_Wall_RightEdge().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_wall_leftEdge:
                new Terrain_Wall_LeftEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_bottomEdge:
                new Terrain_Wall_BottomEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_leftCorner:
                new Terrain_Wall_LeftCorner().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_rightCorner:
                new Terrain_Wall_RightCorner().Build(terrainObj, theme, variant);
                break;
            // Tower pieces stack vertically as base, middle and cap, each with its own builder.
            case TileClassification.terrain_tower_base:
                new Terrain_Tower_Base().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tower_cap:
                new Terrain_Tower_Cap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tower_middle:
                new Terrain_Tower_Middle().Build(terrainObj, theme, variant);
                break;
            // GroundWall caps are separate classifications from the ground caps above and use
            // their own builders.
            case TileClassification.terrain_groundWall_leftCap:
                new Terrain_GroundWall_LeftCap().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_groundWall_rightCap:
                new Terrain_GroundWall_RightCap().Build(terrainObj, theme, variant);
                break;

            // The two-sided ground set has left cap, middle, right cap and single, and the
            // one-sided set below follows the same four-part pattern.
            case TileClassification.terrain_ground_twoSided_leftCap:
                new Terrain_Ground_TwoSided_LeftCap().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_ground_twoSided_middle:
                new Terrain_Ground_TwoSided_Middle().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_twoSided_rightCap:
                new Terrain_Ground_TwoSided_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_twoSided_single:
                new Terrain_Ground_TwoSided_Single().Build(terrainObj, theme, variant);
                break;
            // The one-sided ground cases match the two-sided ones case for case, with One in place
            // of Two in both the enum and the class name.
            case TileClassification.terrain_ground_oneSided_leftCap:
                new Terrain_Ground_OneSided_LeftCap().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_ground_oneSided_middle:
                new Terrain_Ground_OneSided_Middle().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_oneSided_rightCap:
                new Terrain_Ground_OneSided_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_oneSided_single:
                new Terrain_Ground_OneSided_Single().Build(terrainObj, theme, variant);
                break;
            // The stacked ladder pieces are top, middle and bottom. A ladder of one tile uses
            // ladder_single instead.
            case TileClassification.ladder_top:
                new Terrain_Ladder_Top().Build(terrainObj, theme, variant);
                break;
            case TileClassification.ladder_middle:
                new Terrain_Ladder_Middle().Build(terrainObj, theme, variant);
                break;
            case TileClassification.ladder_bottom:
                new Terrain_Ladder_Bottom().Build(terrainObj, theme, variant);
                break;
            // In the vine group the enum names describe open edges, while several builder classes
            // are named by shape instead. The cases below pair them up, so read the mapping here
            // rather than assuming matching names.
            case TileClassification.vines_bottom:
                new Vines_Bottom().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_bottomLeft:
                new Vines_Bottom_Left().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_bottomRight:
                new Vines_Bottom_Right().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_center:
                new Vines_Center().Build(terrainObj, theme, variant);
                break;
            // vines_leftBottomRightEdge is built by Vines_Tower_Base, the bottom piece of a
            // one-tile-wide vertical run.
            case TileClassification.vines_leftBottomRightEdge:
                new Vines_Tower_Base().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_leftEdge:
                new Vines_Left_Edge().Build(terrainObj, theme, variant);
                break;
            // vines_leftRightEdge is built by Vines_Tower_Middle, the repeated body of a vertical
            // run.
            case TileClassification.vines_leftRightEdge:
                new Vines_Tower_Middle().Build(terrainObj, theme, variant);
                break;
            // vines_leftTopRightEdge is built by Vines_Tower_Cap, the top of a vertical run.
            case TileClassification.vines_leftTopRightEdge:
                new Vines_Tower_Cap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_rightEdge:
                new Vines_Right_Edge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_single:
                new Vines_Single().Build(terrainObj, theme, variant);
                break;
            // vines_topBottomEdge is built by Vines_Horizontal, the body of a one-tile-tall
            // horizontal run. The cases at vines_topLeftBottomEdge and vines_topRightBottomEdge
            // supply its left and right caps.
            case TileClassification.vines_topBottomEdge:
                new Vines_Horizontal().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_topCenter:
                new Vines_Top().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_topLeft:
                new Vines_Top_Left().Build(terrainObj, theme, variant);
                break;
            // vines_topLeftBottomEdge is built by Vines_HorizontalLeftCap, even though its enum
            // name lists edges rather than a cap.
            case TileClassification.vines_topLeftBottomEdge:
                new Vines_HorizontalLeftCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.vines_topRight:
                new Vines_Top_Right().Build(terrainObj, theme, variant);
                break;
            // vines_topRightBottomEdge is built by Vines_HorizontalRightCap, the mirror of the
            // left-cap case above.
            case TileClassification.vines_topRightBottomEdge:
                new Vines_HorizontalRightCap().Build(terrainObj, theme, variant);
                break;

            // Hazardpits
            ////////////////////////////

            case TileClassification.hazardPit_bottomCenter:
                // The hazard pit cases cover a three-by-three grid of corners, edges and centre.
                // Two-sided top pieces and a vertical tower set follow, and every case passes the
                // same three arguments as the terrain cases.
                new HazardPit_BottomCenter().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_bottomLeft:
                new HazardPit_BottomLeft().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_bottomRight:
                new HazardPit_BottomRight().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_center:
                new HazardPit_Center().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_leftEdge:
                new HazardPit_LeftEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_rightEdge:
                new HazardPit_RightEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_topCenter:
                new HazardPit_TopCenter().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_topLeft:
                new HazardPit_TopLeft().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_topRight:
                new HazardPit_TopRight().Build(terrainObj, theme, variant);
                break;
            // Two-sided pit pieces have their own single, top-centre, top-left and top-right
            // builders, separate from the one-sided grid above.
            case TileClassification.hazardPit_twoSided_single:
                new HazardPit_TwoSided_Single().Build(terrainObj, theme, variant);
                break;

            case TileClassification.hazardPit_twoSided_topCenter:
                new HazardPit_TwoSided_TopCenter().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_twoSided_topLeft:
                new HazardPit_TwoSided_TopLeft().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_twoSided_topRight:
                new HazardPit_TwoSided_TopRight().Build(terrainObj, theme, variant);
                break;
            // The pit tower cases follow the cap, centre and bottom order and map one-to-one onto
            // their builders.
            case TileClassification.hazardPit_towerCap:
                new HazardPit_TowerCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_towerCenter:
                new HazardPit_TowerCenter().Build(terrainObj, theme, variant);
                break;
            case TileClassification.hazardPit_towerBottom:
                new HazardPit_TowerBottom().Build(terrainObj, theme, variant);
                break;

            // terrain_tunnels 
            ////////////////////////////////////

            case TileClassification.terrain_tunnel_single:
                // Tunnel tiles come as single, left edge, centre and right edge, so a run of any
                // length is left edge, then centres, then right edge.
                new Terrain_Tunnel_Single().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_tunnel_leftEdge:
                new Terrain_Tunnel_LeftEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tunnel_center:
                new Terrain_Tunnel_Center().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tunnel_rightEdge:
                new Terrain_Tunnel_RightEdge().Build(terrainObj, theme, variant);
                break;

            // The Hiddens
            ////////////////////////////////////

            case TileClassification.terrain_ground_twoSided_single_hidden:
                // Each hidden case pairs with a visible classification of the same name plus a
                // _hidden suffix and uses its own builder class, so visible and hidden versions
                // can differ in how they are built.
                new Terrain_Ground_TwoSided_Single_Hidden().Build(terrainObj, theme, variant);
                break;
            // The enum value says groundWall, but the builder is
            // Terrain_Ground_TwoSided_LeftCap_RightCap_Hidden, with the Ground prefix and no Wall.
            case TileClassification.terrain_groundWall_twoSided_leftCap_rightCap_hidden:
                new Terrain_Ground_TwoSided_LeftCap_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_twoSided_leftCap_hidden:
                new Terrain_Ground_TwoSided_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_ground_twoSided_middle_hidden:
                new Terrain_Ground_TwoSided_Middle_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_twoSided_rightCap_hidden:
                new Terrain_Ground_TwoSided_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_hidden:
                new Terrain_Ground_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_leftCap_hidden:
                new Terrain_Ground_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_ground_rightCap_hidden:
                new Terrain_Ground_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            // The hidden wall cases repeat the visible wall set (plain, right, left and bottom
            // edges, both corners) one-to-one.
            case TileClassification.terrain_wall_hidden:
                new Terrain_Wall_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_wall_rightEdge_hidden:
                new Terrain_Wall_RightEdge_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_wall_leftEdge_hidden:
                new Terrain_Wall_LeftEdge_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_bottomEdge_hidden:
                new Terrain_Wall_BottomEdge_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_leftCorner_hidden:
                new Terrain_Wall_LeftCorner_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_wall_rightCorner_hidden:
                new Terrain_Wall_RightCorner_Hidden().Build(terrainObj, theme, variant);
                break;
            // The hidden tower cases mirror the visible base, cap and middle tower builders.
            case TileClassification.terrain_tower_base_hidden:
                new Terrain_Tower_Base_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tower_cap_hidden:
                new Terrain_Tower_Cap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_tower_middle_hidden:
                new Terrain_Tower_Middle_Hidden().Build(terrainObj, theme, variant);
                break;
            // Hidden groundWall pieces come in more combinations than the visible ones, such as
            // caps joined with edges or corners, and each has its own builder.
            case TileClassification.terrain_groundWall_leftCap_hidden:
                new Terrain_GroundWall_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_groundWall_leftCap_rightCap_hidden:
                new Terrain_GroundWall_LeftCap_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_groundWall_rightCap_rightEdge_hidden:
                new Terrain_GroundWall_RightCap_RightEdge_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_groundWall_leftCapCorner_hidden:

                // The blank lines around this case body do not change how it runs; it creates and
                // builds one object like every other case.
                new Terrain_GroundWall_LeftCapCorner_Hidden().Build(terrainObj, theme, variant);

                break;

            case TileClassification.terrain_groundWall_rightCap_hidden:
                new Terrain_GroundWall_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_groundWall_leftCap_leftEdge_hidden:
                new Terrain_GroundWall_LeftCap_LeftEdge_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_groundWall_rightCapCorner_hidden:
                new Terrain_GroundWall_RightCapCorner_Hidden().Build(terrainObj, theme, variant);
                break;

            // The enum spells the value leftCapBottomEdge, while the class separates the parts as
            // LeftCap_BottomEdge. The right-cap case below follows the same pattern.
            case TileClassification.terrain_groundWall_leftCapBottomEdge_hidden:
                new Terrain_GroundWall_LeftCap_BottomEdge_Hidden().Build(terrainObj, theme, variant);
                break;

            case TileClassification.terrain_groundWall_rightCapBottomEdge_hidden:
                new Terrain_GroundWall_RightCap_BottomEdge_Hidden().Build(terrainObj, theme, variant);
                break;

            // The hidden two-sided middle pieces, and the ground middle pieces after them, each
            // get a left-cap, right-cap or plain variant.
            case TileClassification.terrain_twoSided_middle_leftCap_hidden:
                new Terrain_TwoSided_Middle_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_middle_rightCap_hidden:
                new Terrain_TwoSided_Middle_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_middle_hidden:
                new Terrain_TwoSided_Middle_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle_rightCap_hidden:
                new Terrain_Ground_Middle_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle_leftCap_hidden:
                new Terrain_Ground_Middle_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_rightCap_hidden:
                new Terrain_TwoSided_RightCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_leftCap_hidden:
                new Terrain_TwoSided_LeftCap_Hidden().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle_hidden:
                new Terrain_Ground_Middle_Hidden().Build(terrainObj, theme, variant);
                break;
            // These visible twoSided and ground middle cases appear after the hidden group.
            // Because the switch matches on value, where a case sits in the list does not matter.
            case TileClassification.terrain_twoSided_rightCap:
                new Terrain_TwoSided_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_leftCap:
                new Terrain_TwoSided_LeftCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_middle:
                new Terrain_TwoSided_Middle().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle:
                new Terrain_Ground_Middle().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_middle_rightCap:
                new Terrain_TwoSided_Middle_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_twoSided_middle_leftCap:
                new Terrain_TwoSided_Middle_LeftCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle_rightCap:
                new Terrain_Ground_Middle_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_ground_middle_leftCap:
                new Terrain_Ground_Middle_LeftCap().Build(terrainObj, theme, variant);
                break;

            // The cave-backing set has sixteen cases: four corners, four edges, a centre, and the
            // caps, horizontal and vertical strips and single tile used for runs one tile thick.
            case TileClassification.terrain_caveBacking_topLeft:
                new Terrain_CaveBacking_TopLeft().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_topEdge:
                new Terrain_CaveBacking_TopEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_topRight:
                new Terrain_CaveBacking_TopRight().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_leftEdge:
                new Terrain_CaveBacking_LeftEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_center:
                new Terrain_CaveBacking_Center().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_rightEdge:
                new Terrain_CaveBacking_RightEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_bottomLeft:
                new Terrain_CaveBacking_BottomLeft().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_bottomEdge:
                new Terrain_CaveBacking_BottomEdge().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_bottomRight:
                new Terrain_CaveBacking_BottomRight().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_leftCap:
                new Terrain_CaveBacking_LeftCap().Build(terrainObj, theme, variant);
                break;
            // Horizontal and vertical are the bodies of one-tile-thick backing strips. leftCap and
            // rightCap close the horizontal strip, and topCap and bottomCap close the vertical
            // one.
            case TileClassification.terrain_caveBacking_horizontal:
                new Terrain_CaveBacking_Horizontal().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_rightCap:
                new Terrain_CaveBacking_RightCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_topCap:
                new Terrain_CaveBacking_TopCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_vertical:
                new Terrain_CaveBacking_Vertical().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_bottomCap:
                new Terrain_CaveBacking_BottomCap().Build(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_caveBacking_single:
                new Terrain_CaveBacking_Single().Build(terrainObj, theme, variant);
                break;
            // The spiked one-sided platform cases do not create builder objects. They call static
            // ATBuilder methods with the same object, theme and variant arguments.
            case TileClassification.terrain_oneSided_leftCap_spiked:
                Create_Spiked_OneSidedPlatform_LeftCap(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_oneSided_middle_spiked:
                Create_Spiked_OneSidedPlatform_Middle(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_oneSided_rightCap_spiked:
                Create_Spiked_OneSidedPlatform_RightCap(terrainObj, theme, variant);
                break;
            case TileClassification.terrain_oneSided_single_spiked:
                Create_Spiked_OneSidedPlatform_Single(terrainObj, theme, variant);
                break;
        }
        // The tile is returned whether or not a case matched, so the result is never null.
        return terrainObj;
    }

    /// <summary>
    /// Creates a springboard that will launch characters and entites. This module will also create a tiled body and collider.
    /// </summary>
    /// <returns>
    /// The springboard.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    /// <param name='spaces'>
    /// Spaces.
    /// </param>
    public static GameObject CreateSpringboard(Theme theme, int spaces, EmitDirection direction) {
        // The prefab path is built from the theme name: for a theme value X it becomes
        // "Prefabs/Environments/X/Hazard/hazard_SpringLauncher". Every theme passed in needs that
        // asset, because Resources.Load returns null when nothing is at the path.
        GameObject sboard = Object.Instantiate(
            Resources.Load("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_SpringLauncher")) as GameObject;
        // The SpringPlatform component is read from the clone's root object, so the prefab must
        // carry it there for the direction and spaces writes below.
        SpringPlatform script = sboard.GetComponent<SpringPlatform>();

        // Each direction sets two things together: the launch vector on SpringPlatform and the z
        // rotation of the whole object. Changing one without the other makes the launch vector
        // disagree with the rotation. An EmitDirection value with no case leaves both as they are
        // on the prefab.
        switch (direction) {
            case EmitDirection.Up:
                script.direction = Vector2.up;
                sboard.transform.SetRotZ(0);
                break;
            // Down pairs the negated up vector with a half turn of 180.
            case EmitDirection.Down:
                script.direction = -Vector2.up;
                sboard.transform.SetRotZ(180);
                break;
            // Left pairs the negated right vector with a z rotation of 90.
            case EmitDirection.Left:
                script.direction = -Vector2.right;
                sboard.transform.SetRotZ(90);
                break;
            // Right pairs Vector2.right with a z rotation of -90, the opposite sign to the Left
            // case.
            case EmitDirection.Right:
                script.direction = Vector2.right;
                sboard.transform.SetRotZ(-90);
                break;
        }

        // spaces is stored as given. This method does no range check, unlike the length check in
        // CreateTreadmill.
        script.spaces = spaces;

        // The trigger is added after the rotation has been set. It goes on the "Interactable"
        // layer, found by name through LayerMask.NameToLayer, so that layer must exist in the
        // project.
        GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger(sboard.transform, LayerMask.NameToLayer("Interactable"));
        // Generated triggers from every builder in this class carry this same "delete" tag.
        collider.tag = "delete";

        return sboard;
    }

    /// <summary>
    /// Creates a parallax portal that will change parallax backgrounds on collider trigger.
    /// </summary>
    /// <returns>
    /// The parallax portal.
    /// </returns>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='center'>
    /// Center.
    /// </param>
    /// <param name='width'>
    /// Width.
    /// </param>
    /// <param name='height'>
    /// Height.
    /// </param>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateParallaxPortal(string name, Vector2 center, int width, int height, Theme theme) {
        // The name gets a fixed suffix, so a name of "Cave" gives "Cave - Parallax Portal Root".
        // The root is a new empty object, not a prefab clone.
        GameObject portal = new GameObject(name + " - Parallax Portal Root");
        // Init is called right after AddComponent, so the portal receives its centre, size and
        // theme before this method returns.
        ParallaxPortal script = portal.AddComponent<ParallaxPortal>();
        // The integer width and height become the portal size vector: for example, 8 and 4 give
        // (8, 4).
        script.Init(center, new Vector2(width, height), theme);
        return portal;
    }

    // Interactables
    ///////////////////////////////////////

    /// <summary>
    /// Creates a coin with a world based atlas skin.
    /// </summary>
    /// <returns>
    /// The coin.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateCoin(Theme theme) {
        // Only DesignMode changes the prefab. Every other theme uses the single coin prefab in
        // Interactables, so theme has no other effect. No trigger is added here, unlike for
        // checkpoints.
        if (theme == Theme.DesignMode) {
            return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/Coin")) as GameObject;
        }
        return Object.Instantiate(Resources.Load("Prefabs/Interactables/Coin")) as GameObject;
    }

    /// <summary>
    /// Creates a check point with a world based atlas skin.
    /// </summary>
    /// <returns>
    /// The check point.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateCheckpoint(Theme theme = Theme.DesignMode) {
        // theme defaults to DesignMode, so calling this with no argument gives the design-mode
        // checkpoint.
        GameObject checkpoint = null;
        if (theme == Theme.DesignMode) {
            // The two branches load from different folders, and the asset names differ in
            // capitalisation ("checkpoint" and "CheckPoint").
            checkpoint = Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/checkpoint")) as GameObject;


        }
        else {
            checkpoint = Object.Instantiate(Resources.Load("Prefabs/Interactables/CheckPoint")) as GameObject;
        }

        // Both theme branches reach this step, so every checkpoint gets the same "Interactable"
        // trigger tagged "delete".
        GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger(checkpoint.transform, LayerMask.NameToLayer("Interactable"));
        collider.tag = "delete";
        return checkpoint;
    }

    /// <summary>
    /// Creates a hero pick up object.
    /// </summary>
    /// <returns>
    /// The hero pickup.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    /// <param name='characterName'>
    /// Character that should be unlocked.
    /// </param>
    public static GameObject CreateHeroPickup(Theme theme, CharacterName characterName) {
        // obj is declared as Object but given the result of a GameObject cast. A prefab that is
        // missing, or is not a GameObject, leaves it null either way.
        Object obj = null;
        GameObject heroPickup = null;
        if (theme == Theme.DesignMode) {
            // The asset name is the character name followed by "HeroPickup". For a character value
            // X the path is "Prefabs/DesignModeVersion/XHeroPickup", so every character needs its
            // own prefab.
            obj = Resources.Load("Prefabs/DesignModeVersion/" + characterName.ToString() + "HeroPickup") as GameObject;

        }

        else {
            // The non-design path follows the same pattern in the Interactables folder, and theme
            // has no effect beyond choosing the folder.
            obj = Resources.Load("Prefabs/Interactables/" + characterName.ToString() + "HeroPickup") as GameObject;
        }

        // A missing prefab is logged with the character's name, and null is returned without
        // throwing, so callers must check the result.
        if (obj == null) {
            Debug.LogError("The HeroPickup " + characterName.ToString() + " does not exist.");
        }
        else {
            // Instantiate runs only after the null check, so a failed load never reaches it.
            heroPickup = Object.Instantiate(obj) as GameObject;
        }


        return heroPickup;
    }

    /// <summary>
    /// Creates a treadmill that will have character and object physics applied.
    /// </summary>
    /// <returns>
    /// The treadmill.
    /// </returns>
    /// <param name='direction'>
    /// Direction.
    /// </param>
    /// <param name='spaces'>
    /// Spaces.
    /// </param>
    /// <param name='speed'>
    /// Speed.
    /// </param>
    public static GameObject CreateTreadmill(Theme theme, int direction, int spaces, float speed = 3) {
        // Treadmills need at least two spaces. A value of 1 or 0 is logged as an error, but
        // building continues and the value is still stored below.
        if (spaces <= 1) {
            Debug.LogError("Treadmills must always be of length 2 or greater.");
        }
        // The prefab path uses the theme name, giving
        // "Prefabs/Environments/X/Hazard/hazard_treadmill" for a theme value X.
        GameObject treadmill = Object.Instantiate(Resources.Load("Prefabs/Environments/" + theme.ToString()+ "/Hazard/hazard_treadmill")) as GameObject;
        TreadmillAT script = treadmill.GetComponent<TreadmillAT>();
        script.spaces = spaces;
        // Only the x part of the direction is written, from the integer argument. The y part keeps
        // whatever value the prefab's TreadmillAT had.
        script.direction.x = direction;
        // speed defaults to 3 when the caller leaves it out.
        script.speed = speed;
        // The treadmill is moved to a local z of -10.
        treadmill.transform.SetLocalZ(-10f);

        // Application.isPlaying is false while the editor is not in play mode, so the trigger is
        // added only to treadmills built there. A treadmill created while the game runs gets no
        // trigger from this method.
        if(!Application.isPlaying) {
            GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger(treadmill.transform, LayerMask.NameToLayer("Interactable"));
            collider.tag = "delete";
        }

        return treadmill;
    }

    /// <summary>
    /// Creates a falling block, that when knocked down will fall and create a shake.
    /// </summary>
    /// <returns>
    /// The falling block.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateFallingBlock(Theme theme) {
        Object fallingBlockObj = null;
        // The falling-rock prefab path is built from the theme, like the springboard and treadmill
        // paths.
        fallingBlockObj = Resources.Load("Prefabs/Environments/" + theme.ToString()+ "/Hazard/hazard_fallingRock");
        GameObject gameObj = null;
        // The clone is made only when a prefab was found; otherwise gameObj stays null.
        if (fallingBlockObj != null) {
            gameObj = Object.Instantiate(fallingBlockObj) as GameObject;
        }

        // This uses the general box helper with an explicit size of 1 by 1, a zero offset, true as
        // its second argument and the "Interactable" layer, instead of the standard trigger helper
        // used by the other pieces.
        if (gameObj != null) {
            GameObject collider = ColliderBuilder.CreateBoxCollider(gameObj.transform, true, new Vector2(1.0f, 1.0f), Vector2.zero, LayerMask.NameToLayer("Interactable"));
            collider.tag = "delete";
        }

        return gameObj;
    }

    /// <summary>
    /// Creates a chest of either unlocked or locked types.
    /// </summary>
    /// <returns>
    /// The chest.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    /// <param name='chestType'>
    /// Chest type. Where 0 is unlocked, 1 is Locked Dinky and 2 is Locked Fancy
    /// </param>
    /// <param name='chestItems'>
    /// Chest items. The items that will spawn when rewards are given.
    /// </param>
    /// <param name='chestItemsEachQuantity'>
    /// Chest items count. How many instances of each item to spawn when rewards are given. Should always be an equal list size to chestItems.
    /// </param>
    public static GameObject CreateChest(Theme theme, int chestType, ChestItems[] chestItems, int[] chestItemsEachQuantity) {
        // chest stays null unless chestType is 0, 1 or 2. Any other value, such as 3 or -1, skips
        // both switches and takes the error branch at the end.
        GameObject chest = null;
        if (theme == Theme.DesignMode) {
            // In DesignMode, 0 loads the unlocked chest, 1 the locked dinky chest and 2 the locked
            // fancy chest, all from DesignModeVersion.
            switch (chestType) {
                case 0:
                    chest = Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/chest_unlocked")) as GameObject;
                    break;
                case 1:
                    chest = Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/chest_locked_dinky")) as GameObject;
                    break;
                case 2:
                    chest = Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/chest_locked_fancy")) as GameObject;
                    break;
            }
        } else {
            // The non-design branch maps the same three type numbers to prefabs of the same names
            // in Interactables.
            switch (chestType) {
                case 0:
                    chest = Object.Instantiate(Resources.Load("Prefabs/Interactables/chest_unlocked")) as GameObject;
                    break;
                case 1:
                    chest = Object.Instantiate(Resources.Load("Prefabs/Interactables/chest_locked_dinky")) as GameObject;
                    break;
                case 2:
                    chest = Object.Instantiate(Resources.Load("Prefabs/Interactables/chest_locked_fancy")) as GameObject;
                    break;
            }
        }


        // In here we need to call into our spawner and give it info about the contents of it's chest.

        if (chest != null) {
            // GetComponentInChildren also looks at the chest's root object. The first Spawner
            // found is the one that receives the contents.
            Spawner containerSpawner = chest.GetComponentInChildren<Spawner>();
            
            GameObject container = containerSpawner.gameObject.transform.parent.gameObject;

            // These null checks only log. Execution continues, and the chest is still built and
            // returned.
            if (chestItems == null) {
                Debug.LogError("The chest items list being passed into the CreateChest() method is null. Chest will be empty.");
            }

            if (chestItemsEachQuantity == null) {
                Debug.LogError("The chest items count being passed into the CreateChest() method is null. Chest will be empty.");
            }

            // The arrays are paired by index, so their lengths must be equal. For example, three
            // items with two quantities logs a mismatch error followed by lines with the lengths 3
            // and 2.
            if (chestItemsEachQuantity != null && chestItems != null && chestItemsEachQuantity.Length != chestItems.Length) {
                Debug.LogError("The chest items list and chest items count list do not match.");
                Debug.LogError("Chest Items Count: " + chestItems.Length);
                Debug.LogError("Chest Items Quanity Count: " + chestItemsEachQuantity.Length);

            }

            // Contents are added only when both arrays are present and the same length. Any failed
            // check above leaves the Spawner without contents from this call, though the chest is
            // still built and returned.
            if (chestItems != null && chestItemsEachQuantity != null && chestItems.Length == chestItemsEachQuantity.Length) {
                containerSpawner.AddContentsViaPPEditor(chestItems, chestItemsEachQuantity);
            }





            // The trigger is added only on the success path, after the contents step, so a
            // returned chest always has it.
            GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger(chest.transform, LayerMask.NameToLayer("Interactable"));
            collider.tag = "delete";
            return chest;

            
        } else {
            // On the failure path, the theme and chest type are logged to show which request
            // failed, and null is returned.
            Debug.LogError("Something went wrong when spawning a chest. No chest was created.");
            Debug.LogError("Chest Diagnostics");
            Debug.LogError("Chest Theme: " + theme);
            Debug.LogError("Chest Type: " + chestType);
            return null;
        }
        
    }

    /// <summary>
    /// Creates a endpoint that when a character collides with it it will notify the game to move to the next
    /// scene which is either the level select or the next level.
    /// </summary>
    /// <returns>
    /// The end point.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateEndPoint(Theme theme) {
        // The end door is loaded from DesignModeVersion or Interactables depending on theme. Both
        // branches then get the same trigger.
        GameObject endPoint = null;
        if (theme == Theme.DesignMode) {
            endPoint = Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/EndDoor")) as GameObject;
        }
        else {
            endPoint = Object.Instantiate(Resources.Load("Prefabs/Interactables/EndDoor")) as GameObject;
        }

        // This trigger uses the same "Interactable" layer and "delete" tag as the checkpoints and
        // chests.
        GameObject collider = ColliderBuilder.CreateStandardBoxColliderAsTrigger(endPoint.transform, LayerMask.NameToLayer("Interactable"));
        collider.tag = "delete";

        return endPoint;
    }

    /// <summary>
    /// Creates a start point. This is where all characters will start from.
    /// </summary>
    /// <returns>
    /// The start point.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    public static GameObject CreateStartPoint(Theme theme) {

        // Start points get no trigger from this method. Non-design themes load the shared start
        // point from the Misc folder, not Interactables.
        if (theme == Theme.DesignMode) {
            return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/StartPoint")) as GameObject;
        }

        return Object.Instantiate(Resources.Load("Prefabs/Misc/StartPoint")) as GameObject;
    }

    /// <summary>
    /// Creats a start point that only allows that character to start on the particular level that contains this start point.
    /// </summary>
    /// <returns>
    /// The start point.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    /// <param name='character'>
    /// Character.
    /// </param>
    public static GameObject CreatStartPoint(Theme theme, CharacterName character) {
        // In DesignMode the character is ignored, and the generic design-mode start point is
        // returned.
        if (theme == Theme.DesignMode) {
            return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/StartPoint")) as GameObject;
        }

        // Outside DesignMode the asset name is the character name followed by "StartPoint", giving
        // "Prefabs/Misc/XStartPoint" for a character value X. Each character therefore needs its
        // own prefab.
        return Object.Instantiate(Resources.Load("Prefabs/Misc/" + character.ToString() + "StartPoint")) as GameObject;
    }

    /// <summary>
    /// Creates a waving snail that when collided with it will display a speech bubble. This is currently WIP.
    /// </summary>
    /// <returns>
    /// The waving snail.
    /// </returns>
    /// <param name='theme'>
    /// Theme.
    /// </param>
    /// <param name='snailType'>
    /// Snail type.
    /// </param>
    public static GameObject CreateWavingSnail(Theme theme, int snailType = 0) {

        // In DesignMode, snailType 0 gives the happy snail and 1 the mean snail. Any other value,
        // such as 2 or -1, falls back to the happy snail.
        if (theme == Theme.DesignMode) {
            if (snailType == 0) {
                return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/WavingSnailHappy")) as GameObject;
            }
            if (snailType == 1) {
                return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/WavingSnailMean")) as GameObject;
            }
            return Object.Instantiate(Resources.Load("Prefabs/DesignModeVersion/WavingSnailHappy")) as GameObject;

        }

        // Other themes follow the same mapping using the Interactables prefabs: 0 happy, 1 mean,
        // anything else happy. No trigger is added here.
        if (snailType == 0) {
            return Object.Instantiate(Resources.Load("Prefabs/Interactables/WavingSnailHappy")) as GameObject;
        }
        if (snailType == 1) {
            return Object.Instantiate(Resources.Load("Prefabs/Interactables/WavingSnailMean")) as GameObject;
        }
        return Object.Instantiate(Resources.Load("Prefabs/Interactables/WavingSnailHappy")) as GameObject;

    }








}
