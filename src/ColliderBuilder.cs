/*
 * Creates collider GameObjects for level tiles and parents each one under a given root. The kinds
 * are a loaded prefab, plain or trigger boxes, edge colliders built from point lists through the
 * EdgeCollider component, and one-way platforms that pair a solid edge with a trigger able to
 * switch its collision off. Each method makes a new object, sets the collider's properties and
 * layer, then attaches it, and most reset it to the root's local origin. Terrain boxes share a
 * fixed size, a center shifted downward, and a no-bounce, no-friction physics material loaded from
 * Resources.
 */
using System;
using UnityEngine;

public class ColliderBuilder
{
  /// <summary>
  /// Five points whose last repeats the first, so edges traced through them close into a loop; the
  /// top sits at y = 1 while the other sides lie at ±1.3333335.
  /// </summary>
  public static Vector2[] GroundEdgePointArray = new Vector2[5]
  {
    new Vector2(-1.3333335f, 1f),
    new Vector2(1.3333335f, 1f),
    new Vector2(1.3333335f, -1.3333335f),
    new Vector2(-1.3333335f, -1.3333335f),
    new Vector2(-1.3333335f, 1f)
  };
  /// <summary>
  /// Same closed loop as the ground array, but the top is raised to 1.3333335, so all four sides
  /// lie the same distance from the center.
  /// </summary>
  public static Vector2[] WallEdgePointArray = new Vector2[5]
  {
    new Vector2(-1.3333335f, 1.3333335f),
    new Vector2(1.3333335f, 1.3333335f),
    new Vector2(1.3333335f, -1.3333335f),
    new Vector2(-1.3333335f, -1.3333335f),
    new Vector2(-1.3333335f, 1.3333335f)
  };
  private static Vector2 boxColliderSize = new Vector2(1f, 1f);
  /// <summary>
  /// Shared by both CreateTerrainBoxCollider overloads: with a half height of 0.5 and center
  /// -0.1475, the box spans y from -0.6475 to 0.3525 in local space.
  /// </summary>
  private static Vector2 boxColliderCenter = new Vector2(0.0f, -0.1475f);

  public static void CreateTunnelCollider(Transform root)
  {
    // Each call instantiates a fresh copy of the prefab; setting only the parent keeps the copy's
    // world position.
    GameObject original = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Colliders/tunnelCollider")) as GameObject;
    original.transform.parent = root.transform;
  }

  /// <summary>
  /// Unlike the terrain variants, size, center and layer all come from the caller, and the layer is
  /// an index, not a name.
  /// </summary>
  public static GameObject CreateBoxCollider(Transform root, bool makeTrigger, Vector2 size, Vector2 offset, int layer = 0)
  {
    GameObject gameObject = new GameObject("Box Collider");
    gameObject.transform.parent = root;
    gameObject.transform.localPosition = Vector3.zero;
    BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
    boxCollider2D.isTrigger = makeTrigger;
    boxCollider2D.size = size;
    boxCollider2D.center = offset;
    gameObject.layer = layer;
    return gameObject;
  }

  /// <summary>
  /// Points, trigger flag and layer are all assigned before Setup is called last; the layer name is
  /// converted with LayerMask.NameToLayer.
  /// </summary>
  public static void AttachEdgeColliderGenerator(GameObject root, bool isTrigger, string layer, params Vector2[] verticies)
  {
    GameObject gameObject = new GameObject("EdgeCollider");
    gameObject.transform.parent = root.transform;
    EdgeCollider edgeCollider = gameObject.AddComponent<EdgeCollider>();
    edgeCollider.edgePoints = verticies;
    edgeCollider.isTrigger = isTrigger;
    gameObject.layer = LayerMask.NameToLayer(layer);
    edgeCollider.Setup();
  }

  /// <summary>
  /// Same as the named-layer overload, but the child keeps the default layer of a new GameObject.
  /// </summary>
  public static void AttachEdgeColliderGenerator(GameObject root, bool isTrigger, params Vector2[] verticies)
  {
    GameObject gameObject = new GameObject("EdgeCollider");
    gameObject.transform.parent = root.transform;
    EdgeCollider edgeCollider = gameObject.AddComponent<EdgeCollider>();
    edgeCollider.edgePoints = verticies;
    edgeCollider.isTrigger = isTrigger;
    edgeCollider.Setup();
  }

  /// <summary>
  /// The EdgeCollider goes on root itself rather than on a child, so root's own layer and transform
  /// apply to it.
  /// </summary>
  public static void AttachEdgeColliderGeneratorNoChild(GameObject root, bool isTrigger, params Vector2[] verticies)
  {
    EdgeCollider edgeCollider = root.AddComponent<EdgeCollider>();
    edgeCollider.edgePoints = verticies;
    edgeCollider.isTrigger = isTrigger;
    edgeCollider.Setup();
  }

  /// <summary>
  /// A solid edge tagged OneSided on the Terrain layer, paired with a Proximity-layer trigger whose
  /// DeactivateLayerCollision is handed that edge to ignore, using a feet check offset of 0.1.
  /// </summary>
  public static void CreateOneSidedColliders(Transform root, int layerMask = 0)
  {
    GameObject physicsCollider = new GameObject("Physics Collider");
    EdgeCollider2D edgeCollider2D = physicsCollider.AddComponent<EdgeCollider2D>();
    physicsCollider.layer = LayerMask.NameToLayer("Terrain");
    physicsCollider.tag = "OneSided";
    physicsCollider.transform.parent = root.transform;
    physicsCollider.transform.localPosition = Vector3.zero;
    physicsCollider.transform.SetLocalY(0.45f);
    physicsCollider.transform.SetScaleX(Game.TILE_SIZE);
    // The trigger is a unit box scaled to a tile in both axes and centered at local y 0.5, just
    // above the edge at 0.45.
    GameObject oneSidedTrigger = new GameObject("One Sided Trigger");
    oneSidedTrigger.layer = LayerMask.NameToLayer("Proximity");
    DeactivateLayerCollision layerCollision = oneSidedTrigger.AddComponent<DeactivateLayerCollision>();
    layerCollision.colliderToIgnore = edgeCollider2D;
    layerCollision.feetCheckOffset = 0.1f;
    BoxCollider2D boxCollider2D = oneSidedTrigger.AddComponent<BoxCollider2D>();
    boxCollider2D.isTrigger = true;
    boxCollider2D.size = Vector2.one;
    boxCollider2D.center = Vector2.zero;
    oneSidedTrigger.transform.parent = root.transform;
    oneSidedTrigger.transform.localPosition = Vector3.zero;
    oneSidedTrigger.transform.SetScaleX(Game.TILE_SIZE);
    oneSidedTrigger.transform.SetScaleY(Game.TILE_SIZE);
    oneSidedTrigger.transform.SetLocalY(0.5f);
  }

  /// <summary>
  /// A trigger one full tile on each side, moved to the root's local origin after parenting;
  /// layerMask is used directly as a layer index.
  /// </summary>
  public static GameObject CreateStandardBoxColliderAsTrigger(Transform root, int layerMask)
  {
    GameObject gameObject = new GameObject("Collider");
    BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
    boxCollider2D.gameObject.layer = layerMask;
    boxCollider2D.isTrigger = true;
    boxCollider2D.size = new Vector2(Game.TILE_SIZE, Game.TILE_SIZE);
    gameObject.transform.parent = root;
    gameObject.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
    return gameObject;
  }

  /// <summary>
  /// A Ground-tagged edge at local y 1.035 with x scale 2.66; tagging the collider tags its
  /// GameObject.
  /// </summary>
  public static GameObject CreateTopEdgeCollider(Transform root)
  {
    GameObject child = new GameObject("Collider");
    child.transform.SetLocalY(1.035f);
    child.transform.SetScaleX(2.66f);
    EdgeCollider2D edgeCollider2D = child.AddComponent<EdgeCollider2D>();
    edgeCollider2D.tag = "Ground";
    ((Component) edgeCollider2D).transform.parent = root;
    child.transform.localPosition = new Vector3(0.0f, 1.035f, 0.0f);
    return child;
  }

  /// <summary>
  /// Each call loads the material from Resources again and applies the shared terrain size and
  /// center.
  /// </summary>
  public static GameObject CreateTerrainBoxCollider(Transform root, int layerMask)
  {
    GameObject gameObject = new GameObject("Collider");
    BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
    boxCollider2D.sharedMaterial = Resources.Load<PhysicsMaterial2D>("PhysicsMaterials/NoBounceNoFriction");
    boxCollider2D.gameObject.layer = layerMask;
    boxCollider2D.size = ColliderBuilder.boxColliderSize;
    boxCollider2D.center = ColliderBuilder.boxColliderCenter;
    gameObject.transform.parent = root;
    gameObject.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
    return gameObject;
  }

  public static GameObject CreateTerrainBoxCollider(Transform root, int layerMask, string tag)
  {
    // While playing, a tile tagged delete gets no collider and null is returned, so callers must
    // accept null; outside play mode the collider is still built and carries the delete tag.
    if (tag == "delete" && Application.isPlaying)
      return (GameObject) null;
    GameObject gameObject = new GameObject("Collider");
    gameObject.tag = tag;
    BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
    boxCollider2D.sharedMaterial = Resources.Load<PhysicsMaterial2D>("PhysicsMaterials/NoBounceNoFriction");
    boxCollider2D.gameObject.layer = layerMask;
    boxCollider2D.size = ColliderBuilder.boxColliderSize;
    boxCollider2D.center = ColliderBuilder.boxColliderCenter;
    gameObject.transform.parent = root;
    gameObject.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
    return gameObject;
  }
}
