/*
 * Moves one background sprite, and optionally copies of it, by a share of the camera's movement
 * each frame. Initialize must run first. It finds the tk2dCamera and then either records only the
 * sprite or, with infinite scroll on, tiles copies at padding spacing to the left and right until
 * they leave the screen, placing them under _ParallaxRoot. Move then shifts every scroller entry
 * by the camera delta times the given speeds. With infinite scroll it also wraps entries that pass
 * the edges to the other side. ParallaxReplicant pairs each sprite with its offset from the main
 * camera at creation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct ParallaxReplicant
{
    public GameObject obj;
    public Vector2 offset;

    public ParallaxReplicant(GameObject obj, Vector2 offset)
    {
        this.obj = obj;
        this.offset = offset;
    }
}

[Serializable]
public class ParallaxObject
{
    [SerializeField()]
    GameObject gameObject = null;
    [SerializeField()]
    bool enableInfiniteScroll = false;

    [SerializeField()]
    float minEdge;
    [SerializeField()]
    float maxEdge;

    tk2dCamera cam;
    [SerializeField()]
    List<ParallaxReplicant> scroller = new List<ParallaxReplicant>();
    [SerializeField()]
    float padding = 1;
    [SerializeField()]
    Vector3 initialPosition = Vector3.zero;

    Vector3 previousCameraPosition = Vector3.zero;

    public ParallaxObject(GameObject obj)
    {
        this.gameObject = obj;
    }

    public void Initialize()
    {
        cam = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
        initialPosition = gameObject.transform.position;

        if (enableInfiniteScroll)
        {
            CreateAutoScroller();
        }
        else
        {
            CreateBasicScroller();
        }

        // Sets the baseline for the first Move. Without it, the first frame would treat the whole
        // camera position as movement.
        previousCameraPosition = cam.transform.position;
    }

    private void CreateAutoScroller()
    {
        // With padding of zero or less, not even the original sprite is added to scroller, so Move
        // leaves it in place. The stepping loops below also need a positive step to ever leave the
        // screen.
        if (padding <= 0)
        {
            return;
        }

        GameObject roots = GameObject.Find("_ParallaxRoot");
        List<Vector3> positions = new List<Vector3>();

        Vector3 modifiablePosition = initialPosition;
        Vector2 objExtents = gameObject.GetComponent<tk2dSprite>().GetBounds().extents;

        float x_Offset = gameObject.transform.position.x - Camera.main.transform.position.x;
        float y_Offset = gameObject.transform.position.y - Camera.main.transform.position.y;

        scroller.Add(new ParallaxReplicant(gameObject, new Vector2(x_Offset, y_Offset)));

        Debug.Log("Checking Left Replication Amount For : " + this.gameObject.name);
        // Steps left by padding while the sprite box still overlaps the screen. The position
        // is recorded after each step, so the last one recorded is the first one off screen. A
        // start position that is already off screen records nothing.
        while (IsObjectWithinScreenBounds(modifiablePosition, objExtents))
        {
            modifiablePosition = new Vector3(modifiablePosition.x - padding, modifiablePosition.y, modifiablePosition.z);
            positions.Add(modifiablePosition);
        }

        minEdge = modifiablePosition.x;

        modifiablePosition = initialPosition;
        Debug.Log("Checking Right Replication Amount For : " + this.gameObject.name);
        while (IsObjectWithinScreenBounds(modifiablePosition, objExtents))
        {
            modifiablePosition = new Vector3(modifiablePosition.x + padding, modifiablePosition.y, modifiablePosition.z);
            positions.Add(modifiablePosition);
        }

        maxEdge = modifiablePosition.x;

        Debug.Log(this.gameObject.name + " needs " + positions.Count + " replicants.");

        // Example: padding 10, a sprite at x 0 with half-width 2, and a view from -15 to 15. The
        // left pass records -10 and -20 and the right pass records 10 and 20. Dropping the last
        // one leaves copies at -10, -20 and 10, with edges at -20 and 20.
        if (positions.Count > 0)
        {
            positions.RemoveAt(positions.Count - 1);
        }

        // The edges become distances from the camera x at setup, so CorrectPosition can measure
        // them from the camera's later position. In the example above, with the camera at 0, both
        // distances are 20.
        minEdge = Mathf.Abs(cam.transform.position.x - minEdge);
        maxEdge = Mathf.Abs(cam.transform.position.x - maxEdge);

        for (int i = 0; i < positions.Count; i++)
        {
            GameObject go = GameObject.Instantiate(gameObject) as GameObject;
            go.name = "Replicated Parallax Object";
            go.transform.parent = roots.transform;
            go.transform.position = positions[i];

            x_Offset = go.transform.position.x - Camera.main.transform.position.x;
            y_Offset = go.transform.position.y - Camera.main.transform.position.y;

            scroller.Add(new ParallaxReplicant(go, new Vector2(x_Offset, y_Offset)));
        }

        positions.Clear();
        positions = null;
    }

    /// <summary>
    /// Returns true when the sprite box overlaps a screen-sized rectangle centred on the camera,
    /// including a sprite wider than the view with every corner outside it.
    /// </summary>
    private bool IsObjectWithinScreenBounds(Vector3 objPosition, Vector2 objExtents)
    {
        float x_extent = cam.ScreenExtents.width;
        float y_extent = cam.ScreenExtents.height;

        Vector3 camPosition = cam.ScreenCamera.transform.position;
        Rect camRect = new Rect(camPosition.x - (x_extent / 2f), camPosition.y - (y_extent / 2f), x_extent, y_extent);

        Debug.Log("Camera Rectangle: " + camRect);
        Debug.Log("Obj Position: " + objPosition);
        Debug.Log("Obj Image Extents: " + objExtents);
        Debug.Log("Upper Left Corner: " + (objPosition.x - objExtents.x) + " : " + (objPosition.y + objExtents.y));
        Debug.Log("Cam UL: " + camRect.xMin + " : " + camRect.yMin);

        Vector2 ULPos = new Vector2(objPosition.x - objExtents.x, objPosition.y + objExtents.y);
        Vector2 URPos = new Vector2(objPosition.x + objExtents.x, objPosition.y + objExtents.y);
        Vector2 LLPos = new Vector2(objPosition.x - objExtents.x, objPosition.y - objExtents.y);
        Vector2 LRPos = new Vector2(objPosition.x + objExtents.x, objPosition.y - objExtents.y);

        if (camRect.Contains(ULPos) == true)
        {
            return true;
        }

        if (camRect.Contains(URPos) == true)
        {
            return true;
        }

        if (camRect.Contains(LLPos) == true)
        {
            return true;
        }

        if (camRect.Contains(LRPos) == true)
        {
            return true;
        }

        if (camRect.Overlaps(new Rect(LLPos.x, LLPos.y, objExtents.x * 2f, objExtents.y * 2f)) == true)
        {
            return true;
        }

        return false;
    }

    private void CreateBasicScroller()
    {
        float x_Offset = gameObject.transform.position.x - Camera.main.transform.position.x;
        float y_Offset = gameObject.transform.position.y - Camera.main.transform.position.y;

        scroller.Add(new ParallaxReplicant(gameObject, new Vector2(x_Offset, y_Offset)));
    }

    public bool InfiniteScrolls
    {
        get { return enableInfiniteScroll; }
        set { enableInfiniteScroll = value; }
    }

    public void Move(float xSpeed, float ySpeed)
    {
        for (int i = 0; i < scroller.Count; i++)
        {
            // Every entry gets the same difference, because previousCameraPosition is updated only
            // after the loop. With speed 0.5 and the camera moving 4 right, each entry shifts 2.
            Vector3 difference = cam.transform.position - previousCameraPosition;
            scroller[i].obj.transform.localPosition = new Vector3(scroller[i].obj.transform.position.x + (difference.x * xSpeed),
                                                                  scroller[i].obj.transform.position.y + (difference.y * ySpeed),
                                                                  scroller[i].obj.transform.localPosition.z);

            if (enableInfiniteScroll)
            {
                CorrectPosition(scroller[i].obj);
            }
        }

        previousCameraPosition = cam.transform.position;
    }

    private void CorrectPosition(GameObject item)
    {
        // A sprite left of camera x minus minEdge jumps to camera x plus maxEdge, less its overshoot,
        // and one past the right edge jumps likewise to the left edge, so copies cycle around the view.
        float cameraX = cam.transform.position.x;

        float leftExtent = cameraX - minEdge;
        float rightExtent = cameraX + maxEdge;

        if (item.transform.position.x < leftExtent)
        {
            item.transform.localPosition = new Vector3(rightExtent - (leftExtent - item.transform.position.x), item.transform.localPosition.y, item.transform.localPosition.z);
        }
        else if (item.transform.position.x > rightExtent)
        {
            item.transform.localPosition = new Vector3(leftExtent + (item.transform.position.x - rightExtent), item.transform.localPosition.y, item.transform.localPosition.z);
        }
    }

    public float Padding
    {
        get { return padding; }
        set { padding = value; }
    }

    public GameObject ParallaxingObject
    {
        get { return gameObject; }
        set { gameObject = value; }
    }

    public List<ParallaxReplicant> Scroller
    {
        get { return scroller; }
    }
}
