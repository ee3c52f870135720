/*
 * Wraps one generated copy of a parallax sprite, plus the per-copy state that ParallaxingObject
 * keeps for it: its theme, its calibrated starting height, its cached renderer and whether it is
 * hidden. Initialize must receive the copy before any other use. Move and CorrectPosition work in
 * local space, relative to the copy's parent transform, and skip their work while no object is
 * held.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ParallaxChild
{
    [HideInInspector()]
    [SerializeField()]
    private GameObject g;
    public float startingY;
    public float lowestYForTheme;
    public bool updateOnce = false;
    public Renderer renderer;
    public bool previouslyOff = false;
    public Vector3 camDiff = new Vector3(0,0,0);
    float remainder;

    [HideInInspector()]
    [SerializeField()]
    private Vector2 objExtents = Vector2.zero;
    public Theme theme = Theme.None;
    private Vector3 newPosition = Vector3.zero;

    public void Initialize(GameObject g)
    {
        this.g = g;
        this.objExtents = g.GetComponent<tk2dSprite>().GetBounds().extents;
    }

    public GameObject Obj
    {
        get { return g; }
    }

    /// <summary>
    /// DestroyImmediate removes the object at once instead of at the end of the frame. Afterwards g
    /// compares equal to null in Unity, so a repeat call does nothing.
    /// </summary>
    public void Destroy()
    {
        if (g != null)
        {
            GameObject.DestroyImmediate(g);
        }
    }

    /// <summary>
    /// The sorting layer is applied as the z of the local position, and x and y are kept.
    /// </summary>
    public void SetSortingLayer(float sortingLayer)
    {
        if (g != null)
        {
            g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, sortingLayer);
        }
    }

    public void Move(float xAmount, float yAmount)
    {
        if (g != null)
        {
            // Subtracts amount to go from right to left.
            newPosition.x = g.transform.localPosition.x - xAmount;
            newPosition.y = g.transform.localPosition.y - yAmount;
            newPosition.z = g.transform.localPosition.z;
            g.transform.localPosition = newPosition;
        }
    }

    public void CorrectPosition(float leftExtent, float rightExtent)
    {
        if (g == null)
        {
            return;
        }

        if (g.transform.localPosition.x < leftExtent)
        {
            newPosition.x = rightExtent - (leftExtent - g.transform.localPosition.x);
            newPosition.y = g.transform.localPosition.y;
            newPosition.z = g.transform.localPosition.z;
            g.transform.localPosition = newPosition;
        }
        else if (g.transform.localPosition.x > rightExtent)
        {
            newPosition.x = leftExtent + (g.transform.localPosition.x - rightExtent);
            newPosition.y = g.transform.localPosition.y;
            newPosition.z = g.transform.localPosition.z;
            g.transform.localPosition = newPosition;
        }
    }
}
