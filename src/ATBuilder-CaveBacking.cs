/*
 * Each nested TileModel subclass fills the root GameObject it is given inside its Build override
 * and returns that same root. Build names the root from the theme plus a fixed suffix, adds visual
 * children and then colliders. Outside DesignMode the visuals come from PieceCreator.Create, which
 * combines a list of TilePiece parts for the given variant and theme. In DesignMode each tile
 * family takes a different path: hidden tiles reuse CreateTerrainTile while the shared static
 * forceDoNotBatch flag is raised around the call, cave backings get no visual at all, and spikes
 * load a prefab from Resources. Hidden tiles add a HiddenTile component, a unit trigger box and an
 * edge path; cave backings add only a tile-sized trigger; spikes add a solid box plus a damaging
 * child trigger.
 */
using UnityEngine;

public static partial class ATBuilder {
    private partial class Terrain_TwoSided_LeftCap_Hidden : TileModel {
        /// <summary>
        /// Outside design mode the look is split into two children: a decoy built from background,
        /// topper, edge and cap pieces, and a separate cave layer. In design mode the decoy is the
        /// ordinary design-mode terrain tile of the matching classification, and no cave is made.
        /// Only the decoy is handed to HiddenTile, so the cave child is never given to that
        /// component.
        /// </summary>
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            // With theme DesignMode this gives "DesignMode_Terrain_TwoSided_LeftCap_Hidden"; the
            // theme's enum name is the only part that changes from call to call.
            root.name = theme.ToString() + "_Terrain_TwoSided_LeftCap_Hidden";
            // NameToLayer returns -1 when a layer name is not defined in the project, and -1 is
            // not a valid layer. So "Proximity", and every other layer name used in this class,
            // must exist in the project's layer settings.
            root.layer = LayerMask.NameToLayer("Proximity");

            // Both stay null unless a branch below assigns them. The cave is always null in design
            // mode, which is why the parenting steps further down check for null before touching
            // either object.
            GameObject decoy = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_Background(),
                    new GL_Topper(),
                    new GL_RightEdgeUpper(),
                    new GL_RightEdgeLower(),
                    new GL_BottomEdge(),
                    new GL_RightSmallCap(),
                    new GL_LeftSmallCap(),
                });

                cave = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveRightEdge(),
                    new GL_CaveBottomEdge(),
                });
            } else { //DesignMode
                // forceDoNotBatch is static state on ATBuilder that tile creation reads. It is
                // raised only for the length of this one call and lowered straight after, so tiles
                // built later do not see it set.
                ATBuilder.forceDoNotBatch = true;
                // Uses the terrain_twoSided_leftCap classification in Color0 as the decoy, so the
                // variant passed into Build is not used on this path.
                decoy = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_twoSided_leftCap, Variant.Color0);
                ATBuilder.forceDoNotBatch = false;
            }

            if(decoy != null) {
                // Assigning parent keeps the child's world transform. The child's scale is then
                // set to 1 on each axis so it takes its size from root.
                decoy.transform.parent = root.transform;
                decoy.transform.SetScale(1f, 1f, 1f);
            }
            if(cave != null) {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            // HiddenTile receives the decoy as the object it works on, with a fadeSpeed of 0.25.
            // If decoy is null, HiddenTile is still added, but its decoy field holds null.
            HiddenTile hiddenTileComp  = root.AddComponent<HiddenTile>();
            hiddenTileComp.fadeSpeed = 0.25f;
            hiddenTileComp.decoy = decoy;

            // A 1 by 1 trigger box on the "HiddenTile" layer, centred on root. Because it is a
            // trigger, it reports overlaps but does not block movement.
            ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: Vector2.one, offset: Vector2.zero, layer: LayerMask.NameToLayer("HiddenTile"));

            // An open path of four points on a square 2.6 units across (±1.3). It runs from
            // top-left to top-right, down to bottom-right, then along to bottom-left, which gives
            // the top, right and bottom sides. The left side, from (-1.3,-1.3) back up to
            // (-1.3,1.3), is not drawn.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true,
                                                               new Vector2(-1.3f, 1.3f),
                                                               new Vector2(1.3f, 1.3f),
                                                               new Vector2(1.3f, -1.3f),
                                                               new Vector2(-1.3f, -1.3f));

            return root;
        }
    }
    /// <summary>
    /// A hidden ground tile capped on both sides. It follows the same decoy, cave, HiddenTile and
    /// collider steps as the tile above, but uses its own piece lists, design-mode classification
    /// and edge path.
    /// </summary>
    private class Terrain_Ground_TwoSided_LeftCap_RightCap_Hidden : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_Ground_TwoSided_LeftCap_RightCap_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");

            GameObject decoy = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode) {

                // This decoy has no topper. It uses background, bottom edge and large caps on both
                // sides; the cave uses only background and bottom edge.
                decoy = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_Background(),
                    new GL_BottomEdge(),
                    new GL_LeftLargeCap(),
                    new GL_RightLargeCap(),
                });

                cave = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveBottomEdge(),
                });
            } else { //Design Mode
                ATBuilder.forceDoNotBatch = true;
                // Design mode uses the terrain_ground_leftCap classification in Color0 as the
                // decoy, not a classification with both caps.
                decoy = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_leftCap, Variant.Color0);
                ATBuilder.forceDoNotBatch = false;
            }

            if(decoy != null) {
                decoy.transform.parent = root.transform;
                decoy.transform.SetScale(1f, 1f, 1f);
            }

            if(cave != null) {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            HiddenTile hiddenTileComp = root.AddComponent<HiddenTile>();
            hiddenTileComp.fadeSpeed = 0.25f;
            hiddenTileComp.decoy = decoy;

            // A single segment from (-1.3,-1.3) to (1.3,-1.3), so only the bottom side at y = -1.3
            // gets an edge, while the top and both sides stay open. Here the edge path is attached
            // before the trigger box; both calls act on root alone.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true, new Vector2(-1.3f, -1.3f), new Vector2(1.3f, -1.3f));

            ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: Vector2.one, offset: Vector2.zero, layer: LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }
    /// <summary>
    /// A hidden single ground tile, open on both sides. Both its decoy and its cave draw every
    /// edge, and its collider encloses the whole square.
    /// </summary>
    private class Terrain_Ground_TwoSided_Single_Hidden : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_Ground_TwoSided_Single_Hidden";
            root.layer = LayerMask.NameToLayer("Proximity");

            GameObject decoy = null;
            GameObject cave = null;

            if (theme != Theme.DesignMode) {

                // The decoy pieces come in left and right sets: small cap, upper and lower edge,
                // and cross-hatch for each side, plus topper and bottom edge. The cave draws all
                // four cave edges.
                decoy = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_Background(),
                    new GL_Topper(),
                    new GL_RightSmallCap(),
                    new GL_RightEdgeUpper(),
                    new GL_RightEdgeLower(),
                    new GL_RightCrossHatch(),
                    new GL_BottomEdge(),
                    new GL_LeftSmallCap(),
                    new GL_LeftEdgeUpper(),
                    new GL_LeftEdgeLower(),
                    new GL_LeftCrossHatch(),
                });

                cave = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveRightEdge(),
                    new GL_CaveBottomEdge(),
                    new GL_CaveLeftEdge(),
                });
            } else { //DesignMode
                // Written without the ATBuilder prefix, but a nested class sees its outer class's
                // static members, so this is the same flag raised in the other hidden tiles.
                forceDoNotBatch = true;
                decoy = ATBuilder.CreateTerrainTile(Theme.DesignMode, TileClassification.terrain_ground_twoSided_single, Variant.Color0);
                forceDoNotBatch = false;
            }

            if(decoy != null) {
                decoy.transform.parent = root.transform;
                decoy.transform.SetScale(1f, 1f, 1f);
            }

            if(cave != null) {
                cave.transform.parent = root.transform;
                cave.transform.SetScale(1f, 1f, 1f);
            }

            HiddenTile hiddenTileComp = root.AddComponent<HiddenTile>();
            hiddenTileComp.fadeSpeed = 0.25f;
            hiddenTileComp.decoy = decoy;

            // Five points that start and end at (-1.3,-1.3). The path goes up the left side,
            // across the top, down the right side and back along the bottom, closing the 2.6-unit
            // square on all four sides.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(root, true,
                                                               new Vector2(-1.3f, -1.3f),
                                                               new Vector2(-1.3f,  1.3f),
                                                               new Vector2(1.3f ,  1.3f),
                                                               new Vector2(1.3f , -1.3f),
                                                               new Vector2(-1.3f, -1.3f));

            ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: Vector2.one, offset: Vector2.zero, layer: LayerMask.NameToLayer("HiddenTile"));

            return root;
        }
    }

    #region Cave Backings

    /// <summary>
    /// All the cave backing tiles share one shape: name the root, add a cave visual outside design
    /// mode, then add a tile-sized trigger box. They differ only in which cave edges are drawn;
    /// this one borders the top and left.
    /// </summary>
    private class Terrain_CaveBacking_TopLeft : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            // Unlike the hidden tiles, a cave backing leaves root's layer as it was when passed
            // in; only the blocker child gets a layer.
            root.name = theme.ToString() + "_Terrain_CaveBacking_TopLeft";

            GameObject decoy = null;

            // In design mode nothing visible is created, so the tile consists only of its
            // collider.
            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveLeftEdge()
                });
                decoy.transform.parent = root.transform;
            }

            // A trigger box TILE_SIZE on each side, centred, on the "Cave" layer. As a trigger it
            // does not stop movement. The object returned by CreateBoxCollider is kept so that it
            // can be tagged.
            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            // Unity throws when a tag that is not in the project's tag list is assigned, so
            // "delete" must be defined there.
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// A top strip: background plus top edge, with the left, right and bottom sides open.
    /// </summary>
    private class Terrain_CaveBacking_TopEdge : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_TopEdge";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The top-right corner: top and right edges over the background.
    /// </summary>
    private class Terrain_CaveBacking_TopRight : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_TopRight";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveRightEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// A left strip: only the left edge is drawn over the background.
    /// </summary>
    private class Terrain_CaveBacking_LeftEdge : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_LeftEdge";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveLeftEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// An interior backing: background only, with no edge on any side.
    /// </summary>
    private class Terrain_CaveBacking_Center : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_Center";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// A right strip: only the right edge is drawn over the background.
    /// </summary>
    private class Terrain_CaveBacking_RightEdge : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_RightEdge";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveRightEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The bottom-left corner: left and bottom edges over the background.
    /// </summary>
    private class Terrain_CaveBacking_BottomLeft : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_BottomLeft";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveLeftEdge(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// A bottom strip: background plus bottom edge.
    /// </summary>
    private class Terrain_CaveBacking_BottomEdge : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_BottomEdge";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The bottom-right corner: right and bottom edges over the background.
    /// </summary>
    private class Terrain_CaveBacking_BottomRight : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_BottomRight";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveRightEdge(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The end of a horizontal run: top, left and bottom edges, open to the right.
    /// </summary>
    private class Terrain_CaveBacking_LeftCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_LeftCap";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveLeftEdge(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The middle of a horizontal run: top and bottom edges, open to the left and right.
    /// </summary>
    private class Terrain_CaveBacking_Horizontal : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_Horizontal";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The end of a horizontal run: top, right and bottom edges, open to the left.
    /// </summary>
    private class Terrain_CaveBacking_RightCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_RightCap";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveRightEdge(),
                    new GL_CaveBottomEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The top of a vertical run: top, right and left edges, open below.
    /// </summary>
    private class Terrain_CaveBacking_TopCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_TopCap";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveTopEdge(),
                    new GL_CaveRightEdge(),
                    new GL_CaveLeftEdge(),
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The middle of a vertical run: right and left edges, open above and below.
    /// </summary>
    private class Terrain_CaveBacking_Vertical : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_Vertical";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveRightEdge(),
                    new GL_CaveLeftEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }
    /// <summary>
    /// The bottom of a vertical run: bottom, right and left edges, open above.
    /// </summary>
    private class Terrain_CaveBacking_BottomCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Terrain_CaveBacking_BottomCap";

            GameObject decoy = null;

            if(theme != Theme.DesignMode) {
                decoy = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_CaveBackground(),
                    new GL_CaveBottomEdge(),
                    new GL_CaveRightEdge(),
                    new GL_CaveLeftEdge()
                });
                decoy.transform.parent = root.transform;
            }

            GameObject blocker = ColliderBuilder.CreateBoxCollider(root.transform, makeTrigger: true, size: new Vector2(TILE_SIZE, TILE_SIZE), offset: Vector2.zero, layer: LayerMask.NameToLayer("Cave"));
            blocker.tag = "delete";
            return root;
        }
    }

    #endregion

    #region Spike

    /// <summary>
    /// A spike tile with a left cap. Root gets a solid box so the spike blocks movement like
    /// ground. A child named Trigger carries the damaging edge loop and ContactDamage. The visual
    /// uses left, top and bottom spike pieces plus both left corners.
    /// </summary>
    private class Spike_Hazard_LeftCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Spike_Hazard_LeftCap";

            GameObject spikeObj = null;

            if(theme != Theme.DesignMode) {
                spikeObj = PieceCreator.Create(variant, theme, false, new TilePiece[] {
                    new GL_Spike_Background(),
                    new GL_Spike_Left(),
                    new GL_Spike_Top(),
                    new GL_Spike_Bottom(),
                    new GL_Spike_TopLeftCorner(),
                    new GL_Spike_BottomLeftCorner()
                });
                spikeObj.transform.parent = root.transform;
            } else {
                // Resources.Load returns null when nothing is found at this path under a Resources
                // folder. In that case no visual is added, but the colliders and damage below are
                // still built. All three spike caps load this same single-spike prefab.
                UnityEngine.Object particlePrefab = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
                if(particlePrefab != null) {
                    spikeObj = GameObject.Instantiate(particlePrefab) as GameObject;
                    spikeObj.transform.parent = root.transform;
                }
            }

            // The positional arguments follow the named order used elsewhere (parent, makeTrigger,
            // size, offset, layer). The result is a non-trigger box, TILE_SIZE on each side, on
            // the "Terrain" layer.
            ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));

            // The damaging collider sits on its own child because a GameObject has only one layer.
            // This lets it use "Damaging" while root's box stays on "Terrain".
            GameObject hazardTrigger = new GameObject("Trigger");
            hazardTrigger.layer = LayerMask.NameToLayer("Damaging");
            hazardTrigger.transform.parent = root.transform;

            // A closed loop of five points around a square 3.75 units across (±1.875). It starts
            // and ends at the bottom-left corner, so all four sides are covered.
            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(hazardTrigger, true,
                                                               new Vector2(-1.875f, -1.875f),
                                                               new Vector2(-1.875f, 1.875f),
                                                               new Vector2(1.875f, 1.875f),
                                                               new Vector2(1.875f, -1.875f),
                                                               new Vector2(-1.875f, -1.875f));

            // Each field is set explicitly rather than left at its default. Every spike tile here
            // deals 1 damage with a 0.25 stun, a zero knockback vector and no delay before
            // hurting, and allowEnemyToDamageEnemy is false.
            ContactDamage damageComp = hazardTrigger.AddComponent<ContactDamage>();
            damageComp.isActive = true;
            damageComp.knockbackVelocity = Vector2.zero;
            damageComp.damageToInflict = 1;
            damageComp.stunDuration = 0.25f;
            damageComp.delayBeforeHurt = 0f;
            damageComp.allowEnemyToDamageEnemy = false;

            return root;
        }
    }
    /// <summary>
    /// The mirror of the left cap: right, top and bottom spike pieces with both right corners. The
    /// colliders, design-mode prefab and damage values are the same as the left cap's.
    /// </summary>
    private class Spike_Hazard_RightCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Spike_Hazard_RightCap";

            GameObject spikeObj = null;

            if(theme != Theme.DesignMode) {
                // The third argument here is the value of TrueWhenPlaying(), the same argument the
                // cave backings pass.
                spikeObj = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_Spike_Background(),
                    new GL_Spike_Right(),
                    new GL_Spike_Top(),
                    new GL_Spike_Bottom(),
                    new GL_Spike_TopRightCorner(),
                    new GL_Spike_BottomRightCorner()
                });
                spikeObj.transform.parent = root.transform;
            } else {
                UnityEngine.Object particlePrefab = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
                if(particlePrefab != null) {
                    spikeObj = GameObject.Instantiate(particlePrefab) as GameObject;
                    spikeObj.transform.parent = root.transform;
                }
            }

            ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));

            GameObject hazardTrigger = new GameObject("Trigger");
            hazardTrigger.layer = LayerMask.NameToLayer("Damaging");
            hazardTrigger.transform.parent = root.transform;

            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(hazardTrigger, true,
                                                               new Vector2(-1.875f, -1.875f),
                                                               new Vector2(-1.875f, 1.875f),
                                                               new Vector2(1.875f, 1.875f),
                                                               new Vector2(1.875f, -1.875f),
                                                               new Vector2(-1.875f, -1.875f));

            ContactDamage damageComp = hazardTrigger.AddComponent<ContactDamage>();
            damageComp.isActive = true;
            damageComp.knockbackVelocity = Vector2.zero;
            damageComp.damageToInflict = 1;
            damageComp.stunDuration = 0.25f;
            damageComp.delayBeforeHurt = 0f;
            damageComp.allowEnemyToDamageEnemy = false;

            return root;
        }
    }
    /// <summary>
    /// The bottom cap: left, right and bottom spike pieces with both bottom corners, and no top
    /// piece. The solid box, Trigger child, edge loop and damage values match the other spike
    /// tiles.
    /// </summary>
    private class Spike_Hazard_BottomCap : TileModel {
        public override GameObject Build(GameObject root, Theme theme, Variant variant) {
            root.name = theme.ToString() + "_Spike_Hazard_BottomCap";

            GameObject spikeObj = null;

            if(theme != Theme.DesignMode) {
                spikeObj = PieceCreator.Create(variant, theme, TrueWhenPlaying(), new TilePiece[] {
                    new GL_Spike_Background(),
                    new GL_Spike_Left(),
                    new GL_Spike_Right(),
                    new GL_Spike_Bottom(),
                    new GL_Spike_BottomLeftCorner(),
                    new GL_Spike_BottomRightCorner()
                });
                spikeObj.transform.parent = root.transform;
            } else {
                UnityEngine.Object particlePrefab = Resources.Load("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
                if(particlePrefab != null) {
                    spikeObj = GameObject.Instantiate(particlePrefab) as GameObject;
                    spikeObj.transform.parent = root.transform;
                }
            }

            // Like the other caps, this box blocks movement, while the separate Trigger child is
            // the only part that carries ContactDamage.
            ColliderBuilder.CreateBoxCollider(root.transform, false, new Vector2(TILE_SIZE, TILE_SIZE), Vector2.zero, LayerMask.NameToLayer("Terrain"));

            GameObject hazardTrigger = new GameObject("Trigger");
            hazardTrigger.layer = LayerMask.NameToLayer("Damaging");
            hazardTrigger.transform.parent = root.transform;

            ColliderBuilder.AttachEdgeColliderGeneratorNoChild(hazardTrigger, true,
                                                               new Vector2(-1.875f, -1.875f),
                                                               new Vector2(-1.875f, 1.875f),
                                                               new Vector2(1.875f, 1.875f),
                                                               new Vector2(1.875f, -1.875f),
                                                               new Vector2(-1.875f, -1.875f));

            ContactDamage damageComp = hazardTrigger.AddComponent<ContactDamage>();
            damageComp.isActive = true;
            damageComp.knockbackVelocity = Vector2.zero;
            damageComp.damageToInflict = 1;
            damageComp.stunDuration = 0.25f;
            damageComp.delayBeforeHurt = 0f;
            damageComp.allowEnemyToDamageEnemy = false;

            return root;
        }
    }


    private partial class Spike_Hazard_TopCap : TileModel {
    }

    #endregion
}
