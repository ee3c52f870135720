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
    GameObject model = new GameObject("Model");
    List<GameObject> gameObjectList = new List<GameObject>();
    for (int index = 0; index < pieces.Length; ++index)
    {
      // A piece may return null; those are skipped, so neither parenting nor batching sees them.
      GameObject piece = pieces[index].Create(variant, theme);
      if (piece != null)
      {
        piece.transform.parent = model.transform;
        gameObjectList.Add(piece);
      }
    }
    // With one piece or none, the objects stay unbatched.
    if (shouldBatch && gameObjectList.Count > 1)
    {
      tk2dStaticSpriteBatcher staticSpriteBatcher = model.AddComponent<tk2dStaticSpriteBatcher>();
      staticSpriteBatcher.batchedSprites = new tk2dBatchedSprite[gameObjectList.Count];
      // A stable ascending sort by SortingOrder, so lower orders fill the first batch slots and
      // ties keep their input order.
      gameObjectList = gameObjectList.OrderBy(piece => piece.GetComponent<tk2dSprite>().SortingOrder).ToList();
      // -99 marks that no order has been seen yet.
      int highestOrder = -99;
      for (int index = 0; index < gameObjectList.Count; ++index)
      {
        GameObject gameObject = gameObjectList[index];
        if (gameObject != null && gameObject.GetComponent<tk2dSprite>() != null)
        {
          tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
          // Inside the batch, depth stands in for sorting order: z = -order × 0.1, so order 3
          // gives z = -0.3 and order 1 gives -0.1.
          gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -component.SortingOrder * 0.1f);
          int order = component.SortingOrder;
          // Keeps the highest order; for orders 1, 2 and 3 this leaves highestOrder at 3.
          if (order > highestOrder || highestOrder == -99)
            highestOrder = order;
          // Reset to zero only after its value has been copied into z and highestOrder.
          component.SortingOrder = 0;
          tk2dBatchedSprite batched = new tk2dBatchedSprite();
          batched.name = component.name;
          batched.position = gameObject.transform.localPosition;
          batched.rotation = gameObject.transform.localRotation;
          batched.localScale = gameObject.transform.localScale;
          batched.baseScale = component.scale;
          // The matrix is built from the z-adjusted position, so it agrees with the stored
          // position.
          batched.relativeMatrix.SetTRS(gameObject.transform.localPosition, gameObject.transform.localRotation, gameObject.transform.localScale);
          batched.spriteId = component.spriteId;
          batched.spriteCollection = component.Collection;
          staticSpriteBatcher.batchedSprites[index] = batched;
        }
        // Every piece object is destroyed at once, sprite or not, leaving only the batcher under
        // Model.
        UnityEngine.Object.DestroyImmediate(gameObject);
      }
      // The whole batch draws at the highest piece order.
      staticSpriteBatcher.GetComponent<MeshRenderer>().sortingOrder = highestOrder;
      // The collection comes from slot 0, the piece with the lowest sorting order.
      staticSpriteBatcher.spriteCollection = staticSpriteBatcher.batchedSprites[0].spriteCollection;
      // Collider generation is switched off before Build is called.
      staticSpriteBatcher.SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
      staticSpriteBatcher.Build();
    }
    return model;
  }
}
