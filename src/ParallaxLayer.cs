/*
 * Keeps the ordered ParallaxObject entries of one background layer together with the layer's
 * speeds and base depth. Array order sets depth: RecalculateDepth gives entry i a z of layerDepth
 * plus i times defaultObjectDepth, so every add, swap or depth change rewrites all z values.
 * InitializeParallax must run before Move, because Move only passes the shared speeds to each
 * entry.
 */
using System;
using UnityEngine;

[Serializable]
public class ParallaxLayer
{
    [SerializeField()]
    ParallaxObject[] parallaxObjects = null;
    [SerializeField()]
    float horizontalSpeed = 0;
    [SerializeField()]
    float verticalSpeed = 0;

    [SerializeField()]
    float layerDepth = 0;
    [SerializeField()]
    float currentObjectDepth = 0;
    [SerializeField()]
    int layerId = -1;
    [SerializeField()]
    float defaultObjectDepth = 0.0001f;

    public ParallaxLayer(int layerid, float currentDepth)
    {
        layerDepth = currentDepth;
        layerId = layerid;
    }

    public void InitializeParallax()
    {
        for (int i = 0; i < parallaxObjects.Length; i++)
        {
            parallaxObjects[i].Initialize();
        }
    }

    public void AddGameObject()
    {
        // The array grows by one and the old entries are copied in order. The new entry has no
        // GameObject yet, so RecalculateDepth skips it until one is set.
        if(parallaxObjects == null)
        {
            parallaxObjects = new ParallaxObject[1];
            parallaxObjects[0] = new ParallaxObject(null);
            RecalculateDepth();
        }
        else
        {
            ParallaxObject[] oldArray = parallaxObjects;
            parallaxObjects = new ParallaxObject[parallaxObjects.Length + 1];
            for (int i = 0; i < oldArray.Length; i++)
            {
                parallaxObjects[i] = oldArray[i];
            }
            parallaxObjects[parallaxObjects.Length - 1] = new ParallaxObject(null);
            RecalculateDepth();
        }
    }

    public void RemoveGameObject(int index)
    {
        // Swaps the removed entry step by step to the end so the others keep their order. For
        // example, removing index 1 of [A,B,C] gives [A,C,B], and the truncation below then leaves
        // [A,C].
        for (int i = index; i != parallaxObjects.Length; ++i)
        {
            ReorderDownwards(i);
        }

        ParallaxObject[] arrayCopy = parallaxObjects;
        parallaxObjects = new ParallaxObject[parallaxObjects.Length - 1];
        for (int i = 0; i < parallaxObjects.Length; i++)
        {
            parallaxObjects[i] = arrayCopy[i];
        }
    }

    public void Move()
    {
        foreach (var parallaxObject in parallaxObjects)
        {
            parallaxObject.Move(horizontalSpeed, verticalSpeed);
        }
    }

    public void RecalculateDepth()
    {
        for (int i = 0; i < ParallaxObjectCount; i++)
        {
            if (parallaxObjects[i].ParallaxingObject != null)
            {
                // Example: with layerDepth 2, entries 0, 1 and 2 get z values of 2, 2.0001 and
                // 2.0002, and their x and y are kept.
                float depth = layerDepth + (i * defaultObjectDepth);
                float xPos = parallaxObjects[i].ParallaxingObject.transform.localPosition.x;
                float yPos = parallaxObjects[i].ParallaxingObject.transform.localPosition.y;
                parallaxObjects[i].ParallaxingObject.transform.localPosition = new Vector3(xPos, yPos, depth);
            }
        }
    }

    public void ReorderUpwards(int index)
    {
        // Index 0 has nothing before it. Any other entry trades places with its predecessor, and
        // then all depths are rewritten.
        if (index == 0)
        {
            return;
        }
        ParallaxObject temp1 = parallaxObjects[index];
        ParallaxObject temp2 = parallaxObjects[index - 1];
        parallaxObjects[index - 1] = temp1;
        parallaxObjects[index] = temp2;
        RecalculateDepth();
    }

    public void ReorderDownwards(int index)
    {
        // The last entry has no successor, which also makes the final step of RemoveGameObject's
        // loop do nothing.
        if (index == (parallaxObjects.Length - 1))
        {
            return;
        }
        ParallaxObject temp1 = parallaxObjects[index];
        ParallaxObject temp2 = parallaxObjects[index + 1];
        parallaxObjects[index + 1] = temp1;
        parallaxObjects[index] = temp2;
        RecalculateDepth();
    }

    public ParallaxObject[] ParallaxObjects
    {
        get { return parallaxObjects; }
    }

    public int ParallaxObjectCount
    {
        get
        {
            if (parallaxObjects == null)
            {
                return 0;
            }
            else
            {
                return parallaxObjects.Length;
            }
        }
    }

    public float HorizontalSpeed
    {
        get { return horizontalSpeed; }
        set { horizontalSpeed = value; }
    }

    public float VerticalSpeed
    {
        get { return verticalSpeed; }
        set { verticalSpeed = value; }
    }

    public int LayerId
    {
        get { return layerId; }
        set { layerId = value; }
    }

    public float LayerDepth
    {
        get
        {
            return layerDepth;
        }
        set
        {
            layerDepth = value;
            // Moves every entry that has a GameObject into the new depth band.
            RecalculateDepth();
        }
    }
}
