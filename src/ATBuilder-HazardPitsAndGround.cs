/*
 * Defines the tile models nested in ATBuilder, each of which turns an empty root GameObject into a
 * finished tile. Every Build call renames root and asks PieceCreator.Create for one art object
 * built from a list of GL_ layer objects, returning null at once if that fails. Otherwise the art
 * object is parented under root and rescaled, and then colliders or hazard prefabs are added
 * directly under root. The caller gets the art back, while root holds the art, colliders and
 * prefabs as siblings. Hazard pit tiles always use the IceKingdom theme and load their kill
 * trigger and border physics from Resources. Terrain tiles all share one box collider and one edge
 * collider point array.
 */
using UnityEngine;

public static partial class ATBuilder
{
  private partial class HazardPit_BottomLeft : TileModel {

    /// <summary>
    /// Builds a bottom-left hazard pit tile under root and returns the art object, or null when
    /// PieceCreator.Create returns null. It is the only hazard tile that adds two border prefabs,
    /// one for the left edge and one for the bottom, alongside the kill trigger.
    /// </summary>
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {

       // Whatever theme the caller passes is replaced by IceKingdom, so both root's name and the
       // art lookup use it; a call with any other theme still names root
       // IceKingdom_HazardPit_BottomLeft.
       if(theme != Theme.IceKingdom)
       {
        theme = Theme.IceKingdom;
       }
      	// root is renamed before the art is built, so a null return below still leaves the new
      	// name on root.
      	root.name = theme.ToString()+"_HazardPit_BottomLeft";
      GameObject pieceObject = null;

		  // The third argument is false for every hazard pit tile, whereas most terrain tiles pass
		  // ATBuilder.TrueWhenPlaying(). This is the full-height layer set with both the left and
		  // the bottom edge strips; the _Half layers are used only by the top tiles.
		  pieceObject = PieceCreator.Create(variant, theme, false, 
          new GL_HazardPit_Background(),
          new GL_HazardPit_LeftEdge(),
          new GL_HazardPit_BottomEdge(),
          new GL_HazardPit_DripOne(),
          new GL_HazardPit_DripTwo(),
          new GL_HazardPit_DripThree(),
          new GL_HazardPit_Goos()
					);
     // Returning here skips every Instantiate call below, so a failed build adds no kill trigger
     // or border under root.
     if (pieceObject == null) {return null;}

    // Parenting comes before the scale call because assigning transform.parent keeps the world
    // position, rotation and scale and can change the local values.
    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    // Prefabs are loaded by Resources path on every build. If a path matches no asset,
    // Resources.Load returns null and Instantiate throws, after the art has already been parented
    // under root.
    GameObject killTrigger = GameObject.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
    // The prefabs go under root, not under pieceObject, so they are siblings of the art and are
    // not part of the returned object.
    killTrigger.transform.parent = root.transform;
    // One border prefab is added for each edge strip in the art list above: this one for the left
    // edge, the next for the bottom edge.
    GameObject leftEdgePhysics = GameObject.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge")) as GameObject;
    leftEdgePhysics.transform.parent = root.transform;
    GameObject bottomPhysics = GameObject.Instantiate(Resources.Load("Prefabs/Hazards/HazardPit_PhysicsBorder_Bottom")) as GameObject;
    bottomPhysics.transform.parent = root.transform;


		// Only the art object is returned; callers that need the trigger or the borders reach them
		// through root.
		return pieceObject;
	}
}

/// <summary>
/// Right edge tile of a hazard pit: full-height art with the right edge strip, plus a kill trigger
/// and the full-height right border prefab.
/// </summary>
private class HazardPit_RightEdge : TileModel {
    /// <summary>
    /// The constructor is empty and the tile models declare no fields, so Build depends only on its
    /// arguments and one instance can build any number of tiles.
    /// </summary>
    public HazardPit_RightEdge() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_RightEdge";
        GameObject pieceObject = null;

        // Same layer list as HazardPit_LeftEdge, with GL_HazardPit_RightEdge in place of the left
        // strip.
        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background (),
                                             new GL_HazardPit_RightEdge (),
                                             new GL_HazardPit_DripOne (),
                                             new GL_HazardPit_DripTwo (),
                                             new GL_HazardPit_DripThree (),
                                             new GL_HazardPit_Goos ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        GameObject killTrigger = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
        killTrigger.transform.parent = root.transform;

        // This is the full-height right border; HazardPit_TopRight loads the _Half version
        // instead.
        GameObject rightEdgePhysics = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge")) as GameObject;
        rightEdgePhysics.transform.parent = root.transform;


        return pieceObject;
    }
}

/// <summary>
/// Interior hazard pit tile: it adds art only, with no kill trigger, border prefab or collider, so
/// root gains nothing beyond the art object.
/// </summary>
private class HazardPit_Center : TileModel {
    public HazardPit_Center() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_Center";
        GameObject pieceObject = null;

        // Only the shared background, the three drips and the goo layer are used here, with no
        // edge strip layer.
        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background (),
                                             new GL_HazardPit_DripOne (),
                                             new GL_HazardPit_DripTwo (),
                                             new GL_HazardPit_DripThree (),
                                             new GL_HazardPit_Goos ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);



        return pieceObject;
    }
}

/// <summary>
/// Left edge tile of a hazard pit, mirroring HazardPit_RightEdge: left edge strip, kill trigger and
/// left border prefab.
/// </summary>
private class HazardPit_LeftEdge : TileModel {
    public HazardPit_LeftEdge() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant ) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_LeftEdge";
        GameObject pieceObject = null;

        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background (),
                                             new GL_HazardPit_LeftEdge (),
                                             new GL_HazardPit_DripOne (),
                                             new GL_HazardPit_DripTwo (),
                                             new GL_HazardPit_DripThree (),
                                             new GL_HazardPit_Goos ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        GameObject killTrigger = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
        killTrigger.transform.parent = root.transform;

        // This is the same full-height left border prefab that HazardPit_BottomLeft uses, here
        // without the bottom border.
        GameObject leftEdgePhysics = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge")) as GameObject;
        leftEdgePhysics.transform.parent = root.transform;


        return pieceObject;
    }
}

/// <summary>
/// Top-left hazard pit tile built from the _Half layer set with a topper, plus a closed edge
/// collider, the kill trigger and the half-height left border.
/// </summary>
private class HazardPit_TopLeft : TileModel {
    public HazardPit_TopLeft() {

    }
    /// <summary>
    /// The edge collider is a closed rectangle. x runs from -2 + 2/3 ≈ -1.333 to 2 - 2/3 ≈ 1.333,
    /// and y runs from -0.6 down to -4/3 ≈ -1.333, which makes it about 2.667 wide and 0.733 tall.
    /// The fifth point repeats the first to close the loop. The "Terrain" string is passed with the
    /// points, as in every collider call in this class.
    /// </summary>
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_TopLeft";
        GameObject pieceObject = null;

        // Only two drip layers are used here, GL_HazardPit_DripOne_Half and
        // GL_HazardPit_DropTwo_Half, where the full-height tiles have three; the topper is the one
        // layer that the full-height set lacks.
        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background_Half (),
                                             new GL_HazardPit_Topper_Half (),
                                             new GL_HazardPit_LeftEdge_Half (),
                                             new GL_HazardPit_DripOne_Half (),
                                             new GL_HazardPit_DropTwo_Half (),
                                             new GL_HazardPit_Goos_Half ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        // This is the physics for the top.
        ColliderBuilder.AttachEdgeColliderGenerator (root, false, "Terrain", new Vector2[] 
            {
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
            });

        // The kill trigger comes from the same prefab path as in the full-height tiles, so every
        // hazard tile except HazardPit_Center carries one.
        GameObject killTrigger = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
        killTrigger.transform.parent = root.transform;

        // The _Half border prefab goes with the _Half art, unlike the full-height left border
        // added by HazardPit_LeftEdge.
        GameObject leftEdgePhysics = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_PhysicsBorder_LeftEdge_Half")) as GameObject;
        leftEdgePhysics.transform.parent = root.transform;


        return pieceObject;
    }
}

/// <summary>
/// Top middle of a hazard pit: it uses the same half-height art and edge collider rectangle as
/// HazardPit_TopLeft, with no edge strip and no border prefab.
/// </summary>
private class HazardPit_TopCenter : TileModel {
    public HazardPit_TopCenter() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_TopCenter";
        GameObject pieceObject = null;

        // This is the HazardPit_TopLeft list without the left edge strip, so only background,
        // topper, two drips and goo are used.
        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background_Half (),
                                             new GL_HazardPit_Topper_Half (),
                                             new GL_HazardPit_DripOne_Half (),
                                             new GL_HazardPit_DropTwo_Half (),
                                             new GL_HazardPit_Goos_Half ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        // This is the physics for the top.
        ColliderBuilder.AttachEdgeColliderGenerator (root, false, "Terrain", new Vector2[] 
            {
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
            });

        // No border prefab follows the kill trigger, matching the absence of any edge strip in
        // this tile's art list.
        GameObject killTrigger = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
        killTrigger.transform.parent = root.transform;

        return pieceObject;
    }
}

/// <summary>
/// Mirror of HazardPit_TopLeft that uses the right edge strip and the right _Half border. The
/// collider points are unchanged, and because the rectangle spans x from -1.333 to 1.333, symmetric
/// about x = 0, the same points serve both sides.
/// </summary>
private class HazardPit_TopRight : TileModel {
    public HazardPit_TopRight() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        if (theme != Theme.IceKingdom) {
            theme = Theme.IceKingdom;
        }
        root.name = theme.ToString () + "_HazardPit_TopRight";
        GameObject pieceObject = null;

        pieceObject = PieceCreator.Create (variant, theme, false,
                                             new GL_HazardPit_Background_Half (),
                                             new GL_HazardPit_Topper_Half (),
                                             new GL_HazardPit_RightEdge_Half (),
                                             new GL_HazardPit_DripOne_Half (),
                                             new GL_HazardPit_DropTwo_Half (),
                                             new GL_HazardPit_Goos_Half ()
        );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        // This is the physics for the top.
        ColliderBuilder.AttachEdgeColliderGenerator (root, false, "Terrain", new Vector2[] 
            {
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -0.6f),
                new Vector2 (2f - (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -(4.0f / 3.0f)),
                new Vector2 (-2f + (2.0f / 3.0f), -0.6f),
            });

        // Both prefabs are instantiated before either one is parented, so until the next two lines
        // they sit at the top of the scene hierarchy.
        GameObject killTrigger = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_KillTrigger")) as GameObject;
        GameObject rightEdgePhysics = GameObject.Instantiate (Resources.Load ("Prefabs/Hazards/HazardPit_PhysicsBorder_RightEdge_Half")) as GameObject;
        killTrigger.transform.parent = root.transform;
        rightEdgePhysics.transform.parent = root.transform;

        return pieceObject;
    }
}

  /// <summary>
  /// Plain ground tile: background and topper art, plus the terrain collider pair that every
  /// terrain tile below also adds.
  /// </summary>
  private class Terrain_Ground : TileModel {
    public Terrain_Ground () {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        root.name = theme.ToString () + "_Terrain_Ground";
      GameObject pieceObject = null;

          // Unlike the hazard tiles, the third argument comes from ATBuilder.TrueWhenPlaying(), so
          // it is read from that method at each build rather than fixed.
          pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
            new GL_Background(), 
            new GL_Topper()
                                              );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    // Every terrain tile adds the same two colliders: a box collider on the layer index from
    // NameToLayer("Terrain"), and an edge collider from GroundEdgePointArray. They do not depend
    // on which art layers were chosen. NameToLayer returns -1 when no layer has that name.
    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Left end of a ground run: over the plain ground layers it adds the left small cap, both left
/// edge strips and the left cross-hatch. Its root name reads _Terrain_LeftCap, without the word
/// Ground.
/// </summary>
private class Terrain_Ground_LeftCap : TileModel {
    public Terrain_Ground_LeftCap() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        root.name = theme.ToString () + "_Terrain_LeftCap";
        GameObject pieceObject = null;

        pieceObject = PieceCreator.Create (variant, theme, ATBuilder.TrueWhenPlaying (), 
           new GL_Background (), 
           new GL_Topper (),
           new GL_LeftSmallCap (),
           new GL_LeftEdgeUpper (),
           new GL_LeftEdgeLower (),
           new GL_LeftCrossHatch ()
                                           );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        ColliderBuilder.CreateTerrainBoxCollider (root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
        ColliderBuilder.AttachEdgeColliderGenerator (root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


        return pieceObject;
    }
}

/// <summary>
/// Right end of a ground run, mirroring Terrain_Ground_LeftCap with the right cap, right edge
/// strips and right cross-hatch.
/// </summary>
private class Terrain_Ground_RightCap : TileModel {
    public Terrain_Ground_RightCap() {

    }
    public override GameObject Build (GameObject root, Theme theme, Variant variant) {
        root.name = theme.ToString () + "_Terrain_RightCap";
        GameObject pieceObject = null;

        pieceObject = PieceCreator.Create (variant, theme, ATBuilder.TrueWhenPlaying (), 
            new GL_Background (), 
            new GL_Topper (),
            new GL_RightSmallCap (),
            new GL_RightEdgeUpper (),
            new GL_RightEdgeLower (),
            new GL_RightCrossHatch ()
                                           );
        if (pieceObject == null) {
            return null;
        }

        pieceObject.transform.parent = root.transform;
        pieceObject.transform.SetScale (1, 1, 1);

        ColliderBuilder.CreateTerrainBoxCollider (root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
        ColliderBuilder.AttachEdgeColliderGenerator (root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


        return pieceObject;
    }
}

/// <summary>
/// Uses the left edge upper and lower strips with both small caps and no cross-hatch;
/// Terrain_TwoSided_RightCap has the same list plus GL_BottomEdge.
/// </summary>
private class Terrain_GroundWall_RightCap : TileModel {
    public Terrain_GroundWall_RightCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall_RightCap";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_LeftEdgeUpper(), 
          new GL_LeftEdgeLower(),
          new GL_RightSmallCap(),
          new GL_LeftSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Same art as Terrain_GroundWall_RightCap with GL_BottomEdge added, so edge art runs along the
/// bottom as well as the top.
/// </summary>
private class Terrain_TwoSided_RightCap : TileModel {
    public Terrain_TwoSided_RightCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_TwoSided_RightCap";
    GameObject pieceObject = null;
    pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_LeftEdgeUpper(), 
          new GL_LeftEdgeLower(),
          new GL_BottomEdge(),
          new GL_RightSmallCap(),
          new GL_LeftSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Background, topper and bottom edge with only the right small cap;
/// Terrain_TwoSided_Middle_LeftCap swaps in the left cap.
/// </summary>
private class Terrain_TwoSided_Middle_RightCap : TileModel {
    public Terrain_TwoSided_Middle_RightCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_TwoSided_Middle_RightCap";
    GameObject pieceObject = null;
    pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_BottomEdge(),
          new GL_RightSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Counterpart of Terrain_TwoSided_Middle_RightCap carrying only the left small cap.
/// </summary>
private class Terrain_TwoSided_Middle_LeftCap : TileModel {
    public Terrain_TwoSided_Middle_LeftCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_TwoSided_Middle_LeftCap";
    GameObject pieceObject = null;
    pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_BottomEdge(),
          new GL_LeftSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Mirror of Terrain_TwoSided_RightCap: right edge strips, bottom edge and both small caps.
/// </summary>
private class Terrain_TwoSided_LeftCap : TileModel {
    public Terrain_TwoSided_LeftCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_TwoSided_LeftCap";
    GameObject pieceObject = null;
    pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_RightEdgeUpper(), 
          new GL_RightEdgeLower(),
          new GL_BottomEdge(),
          new GL_LeftSmallCap(),
          new GL_RightSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Bottom edge plus both small caps with no edge strips; dropping GL_BottomEdge from this list
/// gives exactly the Terrain_Ground_Middle layers.
/// </summary>
private class Terrain_TwoSided_Middle : TileModel {
    public Terrain_TwoSided_Middle () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_TwoSided_Middle";
    GameObject pieceObject = null;
    pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_BottomEdge(),
          new GL_LeftSmallCap (),
          new GL_RightSmallCap ()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

//-- Terrain_Ground_Middle
private class Terrain_Ground_Middle : TileModel {
    public Terrain_Ground_Middle () {

    }
  /// <summary>
  /// Both small caps over the background and topper, with no edge strips, cross-hatch or bottom
  /// edge.
  /// </summary>
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Ground_Middle";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(),
          new GL_LeftSmallCap(),
          new GL_RightSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// The ground middle tile with only the right small cap, matching Terrain_TwoSided_Middle_RightCap
/// minus the bottom edge.
/// </summary>
private class Terrain_Ground_Middle_RightCap : TileModel {
    public Terrain_Ground_Middle_RightCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Ground_Middle_RightCap";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(),
          new GL_RightSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// The ground middle tile with only the left small cap, matching Terrain_TwoSided_Middle_LeftCap
/// minus the bottom edge.
/// </summary>
private class Terrain_Ground_Middle_LeftCap : TileModel {
    public Terrain_Ground_Middle_LeftCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Ground_Middle_LeftCap";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(),
          new GL_LeftSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Right edge strips plus both small caps; this is the Terrain_TwoSided_LeftCap list without
/// GL_BottomEdge.
/// </summary>
private class Terrain_GroundWall_LeftCap : TileModel {
    public Terrain_GroundWall_LeftCap () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall_LeftCap";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_Topper(), 
          new GL_RightEdgeUpper(), 
          new GL_RightEdgeLower(),
          new GL_LeftSmallCap(),
          new GL_RightSmallCap()
                                            );
     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

//-- Terrain_Wall
private class Terrain_Wall : TileModel {
    public Terrain_Wall () {

    }
  /// <summary>
  /// Wall fill tile with the background layer only. It passes false as the third argument where the
  /// edged wall tiles pass TrueWhenPlaying(), yet it still receives the full box and edge collider
  /// pair.
  /// </summary>
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, false, 
      new GL_Background()
                                            );

     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Wall tile showing the right edge upper and lower strips over the background, with the standard
/// terrain colliders.
/// </summary>
private class Terrain_Wall_RightEdge : TileModel {
    public Terrain_Wall_RightEdge () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall_RightEdge";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_RightEdgeUpper(), 
          new GL_RightEdgeLower()                                
                                            );

     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Mirror of Terrain_Wall_RightEdge using the left edge strips.
/// </summary>
private class Terrain_Wall_LeftEdge : TileModel {
    public Terrain_Wall_LeftEdge () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall_LeftEdge";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
          new GL_Background(), 
          new GL_LeftEdgeUpper(), 
          new GL_LeftEdgeLower()                                
                                            );

     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Wall tile with only the bottom edge strip over the background.
/// </summary>
private class Terrain_Wall_BottomEdge : TileModel {
    public Terrain_Wall_BottomEdge () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
      root.name = theme.ToString () + "_Terrain_Wall_BottomEdge";
    GameObject pieceObject = null;

      pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
                     new GL_Background(), 
                     new GL_BottomEdge()                                
                                            );

     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


    return pieceObject;
  }
}

/// <summary>
/// Left corner of a wall: left edge strips plus the bottom edge, which combines the
/// Terrain_Wall_LeftEdge and Terrain_Wall_BottomEdge layers into one tile.
/// </summary>
private class Terrain_Wall_LeftCorner : TileModel {
    public Terrain_Wall_LeftCorner () {

    }
  public override GameObject Build (GameObject root, Theme theme, Variant variant) {
    	root.name = theme.ToString()+"_Terrain_Wall_LeftCorner";
		GameObject pieceObject = null; 

		  pieceObject = PieceCreator.Create(variant, theme, ATBuilder.TrueWhenPlaying(), 
        	     new GL_Background(), 
        	     new GL_LeftEdgeUpper(), 
        	     new GL_LeftEdgeLower(),
                     new GL_BottomEdge()                                
					);

     if (pieceObject == null) {return null;}

    pieceObject.transform.parent = root.transform;
    pieceObject.transform.SetScale(1,1,1);

    ColliderBuilder.CreateTerrainBoxCollider(root.transform, LayerMask.NameToLayer ("Terrain"), "delete");
    ColliderBuilder.AttachEdgeColliderGenerator(root, false, "Terrain", ColliderBuilder.GroundEdgePointArray);


		return pieceObject;
	}
}

private partial class Terrain_Wall_RightCorner : TileModel {
    /// <summary>
    /// Empty parameterless constructor, like those of the other tile models, so it does no setup.
    /// </summary>
    public Terrain_Wall_RightCorner () {

    }
}
}
