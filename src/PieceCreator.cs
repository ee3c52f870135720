/*
 * Builds a tile model by creating every piece under a new Model object. When batching is requested
 * and more than one piece was made, the pieces are replaced by a single 2D Toolkit static sprite
 * batch. Pieces are ordered by sorting order, pushed back in z by that order, recorded into the
 * batcher and then destroyed. The batcher's renderer takes the highest sorting order found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class PieceCreator
{
  public static GameObject Create(Variant variant, Theme theme, bool shouldBatch, params TilePiece[] pieces)
  {
    GameObject go = new GameObject("Model");
    List<GameObject> gameObjectList = new List<GameObject>();
    for (int index = 0; index < pieces.Length; ++index)
    {
      // A piece may return null; those are skipped, so neither parenting nor batching sees them.
      GameObject go1 = pieces[index].Create(variant, theme);
      if ((UnityEngine.Object) go1 != (UnityEngine.Object) null)
      {
        go1.transform.parent = go.transform;
        gameObjectList.Add(go1);
      }
    }
    // With one piece or none, the objects stay unbatched.
    if (shouldBatch && gameObjectList.Count > 1)
    {
      tk2dStaticSpriteBatcher staticSpriteBatcher = go.AddComponent<tk2dStaticSpriteBatcher>();
      staticSpriteBatcher.batchedSprites = new tk2dBatchedSprite[gameObjectList.Count];
      // A stable ascending sort by SortingOrder, so lower orders fill the first batch slots and
      // ties keep their input order.
      gameObjectList = ((IEnumerable<GameObject>) ((IEnumerable<GameObject>) gameObjectList).OrderBy<GameObject, int>((Func<GameObject, int>) (piece => piece.GetComponent<tk2dSprite>().SortingOrder))).ToList<GameObject>();
      // -99 marks that no order has been seen yet.
      int num1 = -99;
      for (int index = 0; index < gameObjectList.Count; ++index)
      {
        GameObject gameObject = gameObjectList[index];
        if ((UnityEngine.Object) gameObject != (UnityEngine.Object) null && (UnityEngine.Object) gameObject.GetComponent<tk2dSprite>() != (UnityEngine.Object) null)
        {
          tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
          // Inside the batch, depth stands in for sorting order: z = -order × 0.1, so order 3
          // gives z = -0.3 and order 1 gives -0.1.
          gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, (float) -component.SortingOrder * 0.1f);
          int num2 = component.SortingOrder;
          // Keeps the highest order; for orders 1, 2 and 3 this leaves num1 at 3.
          if (num2 > num1 || num1 == -99)
            num1 = num2;
          // Reset to zero only after its value has been copied into z and num1.
          component.SortingOrder = 0;
          tk2dBatchedSprite tk2dBatchedSprite = new tk2dBatchedSprite();
          tk2dBatchedSprite.name = ((UnityEngine.Object) component).name;
          tk2dBatchedSprite.position = gameObject.transform.localPosition;
          tk2dBatchedSprite.rotation = gameObject.transform.localRotation;
          tk2dBatchedSprite.localScale = gameObject.transform.localScale;
          tk2dBatchedSprite.baseScale = component.scale;
          // The matrix is built from the z-adjusted position, so it agrees with the stored
          // position.
          tk2dBatchedSprite.relativeMatrix.SetTRS(gameObject.transform.localPosition, gameObject.transform.localRotation, gameObject.transform.localScale);
          tk2dBatchedSprite.spriteId = component.spriteId;
          tk2dBatchedSprite.spriteCollection = component.Collection;
          staticSpriteBatcher.batchedSprites[index] = tk2dBatchedSprite;
        }
        // Every piece object is destroyed at once, sprite or not, leaving only the batcher under
        // Model.
        UnityEngine.Object.DestroyImmediate((UnityEngine.Object) gameObject);
      }
      // The whole batch draws at the highest piece order.
      staticSpriteBatcher.GetComponent<MeshRenderer>().sortingOrder = num1;
      // The collection comes from slot 0, the piece with the lowest sorting order.
      staticSpriteBatcher.spriteCollection = staticSpriteBatcher.batchedSprites[0].spriteCollection;
      // Collider generation is switched off before Build is called.
      staticSpriteBatcher.SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
      staticSpriteBatcher.Build();
    }
    return go;
  }
}
