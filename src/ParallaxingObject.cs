/*
 * Turns one template sprite, Parent, into a row of copies under _ParallaxRoot and scrolls them
 * against the tk2dCamera. Initialize finds the ParallaxCamera, whose view sizes the row, and the
 * tk2dCamera, whose movement drives it; it must run before GenerateChildren, Move or
 * ResetParallax. GenerateChildren builds the copies and the minEdge/maxEdge wrap range.
 * GetChildStartingPosition, or the first Move, gives each copy its theme and starting height. Move
 * shifts the copies by the part of the camera delta the layer does not follow, hides copies whose
 * theme is off, and wraps them when ScrollForever is set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParallaxingObject
{
    #region Fields - Serialized

    [SerializeField]
    [HideInInspector]
    float verticalSpeed;
    [SerializeField]
    [HideInInspector]
    float horizontalSpeed;
    [SerializeField]
    [HideInInspector]
    float scrollPadding;
    [SerializeField]
    [HideInInspector]
    int sortingLayer;
    [SerializeField]
    [HideInInspector]
    bool scrollForever;

    [HideInInspector]
    [SerializeField]
    GameObject parent;
    [HideInInspector]
    [SerializeField]
    tk2dCamera camera;

    [HideInInspector]
    [SerializeField]
    float minEdge;
    [SerializeField]
    [HideInInspector]
    float maxEdge;
    [SerializeField]
    [HideInInspector]
    float distanceToMin;
    [SerializeField]
    [HideInInspector]
    float distanceToMax;

    [SerializeField]
    tk2dCamera mainCamera;
    [SerializeField]
    bool updateOnce = false;
    #endregion

    #region Fields - Non Serialized

    Rect camRect;
    Rect objRect;

    [SerializeField]
    [HideInInspector]
    ParallaxChild[] scrollingChildren = new ParallaxChild[0];

    [HideInInspector]
    [SerializeField]
    Vector3 previousCameraPosition = Vector3.zero;
    #endregion

    #region Properties

    public float VerticalSpeed
    {
        get { return verticalSpeed; }
        set { this.verticalSpeed = value; }
    }

    public float HorizontalSpeed
    {
        get { return horizontalSpeed; }
        set { this.horizontalSpeed = value; }
    }

    float previous = -1;
    public float ScrollPadding
    {
        get { return scrollPadding; }
        set
        {
            if (previous == value)
            {
                return;
            }
            // While ScrollForever is on, a new padding destroys the current copies and builds a
            // new row at the new spacing. Otherwise only the value changes.
            scrollPadding = value;
            if (scrollForever)
            {
                DestroyChildren();
                GenerateChildren();
            }
        }
    }

    public int SortingLayer
    {
        get { return sortingLayer; }
        set
        {
            int old = sortingLayer;
            if (old == value)
            {
                return;
            }
            sortingLayer = value;
            ChangeSortingLayer();
        }
    }

    public bool ScrollForever
    {
        get { return scrollForever; }
        set
        {
            bool old = scrollForever;
            scrollForever = value;

            // From not scrolling forever to scrolling forever does nothing.
            // From scrolling forever to not scrolling forever, remove old objects.
            if (!scrollForever && old)
            {
                DestroyChildren();
            }
        }
    }

    public GameObject Parent
    {
        get { return parent; }
        set
        {
            GameObject old = parent;
            if (old == value)
            {
                return;
            }

            // The copies belong to the old template, so they are destroyed before the swap. New
            // copies appear only when GenerateChildren runs again.
            DestroyChildren();
            this.parent = value;
        }
    }

    public ParallaxChild[] Children
    {
        get { return scrollingChildren; }
    }
    #endregion

    #region Methods

    #region Initializations

    /// <summary>
    /// Initialize the camera object of this object
    /// </summary>
    public void Initialize()
    {
        //Locate references to the camera
        this.camera = GameObject.Find("ParallaxCamera").GetComponent<tk2dCamera>();

        this.mainCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();

        //Sets initial position to that of the parallax camera
        this.previousCameraPosition = this.camera.transform.localPosition;

        //Reset whether or not the first update has occured
        this.updateOnce = false;
    }

    /// <summary>
    /// Determines possibly viable spots to place a child object
    /// </summary>
    public void GenerateChildren()
    {
        // With zero or negative padding the stepping loops below could never leave the screen. In
        // that case no copies are made and the existing array stays as it is.
        if (scrollPadding <= 0)
        {
            return;
        }

        List<ParallaxChild> children = new List<ParallaxChild>();
        ParallaxChild child = null;
        Vector3 modifiablePosition = parent.transform.localPosition;

        List<Vector3> positions = new List<Vector3>();
        Vector3 modVector = modifiablePosition;
        // This is the full sprite size, twice the extents. IsObjectWithinScreenBounds uses it as a
        // half size, so its test box is larger than the sprite itself.
        Vector2 objExtents = this.parent.GetComponent<tk2dSprite>().GetBounds().extents * 2f;

        // The template's own spot is the first copy position, and the left pass then starts one
        // padding to the left of it.
        positions.Add(modifiablePosition);
        modVector.x -= scrollPadding;
        
        while (IsObjectWithinScreenBounds(modVector, objExtents))
        {
            positions.Add(modVector);
            modVector.x -= scrollPadding;
        }

        // Two padding outside of the camera to account for roots offsetting of image.
        if (positions.Count < 2)
        {
            positions.Add(modVector);
            modVector.x -= scrollPadding;
        }

        // The first spot that fails the test is always kept. The branch above adds one more when
        // the loop found none, so at least two spots lie left of the template, and minEdge is the
        // leftmost of them.
        positions.Add(modVector);

        this.minEdge = modVector.x;
        modVector.x = modifiablePosition.x + scrollPadding;
        while (IsObjectWithinScreenBounds(modVector, objExtents))
        {
            positions.Add(modVector);
            modVector.x += scrollPadding;
        }

        // Two padding outside of the camera to account for roots offsetting of image.
        if (positions.Count < 4)
        {
            positions.Add(modVector);
            modVector.x += scrollPadding;
        }

        if (positions.Count < 5)
        {
            positions.Add(modVector);
            modVector.x += scrollPadding;
        }

        // Example: padding 10, template at x 0, with the test passing only at -10 and 10. The left
        // pass gives 0, -10 and -20, so minEdge is -20. The right pass adds 10 and fails at 20;
        // the count rule then adds 20 and steps to 30, so maxEdge is 30. When the right loop alone
        // reaches five spots, maxEdge is the first failing spot, and that spot gets no copy.
        this.maxEdge = modVector.x;

        // Copies are cloned from a temporary clone of the template, which is destroyed once all
        // copies exist, so only the numbered copies remain.
        GameObject proxyObject = GameObject.Instantiate(parent) as GameObject;
        int count = 0;
        foreach (var p in positions)
        {
            GameObject go = GameObject.Instantiate(proxyObject) as GameObject;
            go.name = parent.name + " - P.Child " + count;
            count++;
            go.transform.parent = GameObject.Find("_ParallaxRoot").transform;
            go.transform.localPosition = p;

            child = new ParallaxChild();
            child.Initialize(go);
            child.updateOnce = false;
            children.Add(child);
        }
        GameObject.DestroyImmediate(proxyObject);

        positions.Clear();
        positions = null;

        // The old array is replaced without destroying its objects. Callers destroy them first, as
        // the ScrollPadding setter does.
        scrollingChildren = children.ToArray();
        // Resets the baseline so the next Move measures only camera motion that happens after the
        // copies were built.
        previousCameraPosition = mainCamera.transform.position;
    }

    public void DestroyChildren()
    {
        // Destroys only the GameObjects. The array keeps its entries, whose objects then compare
        // equal to null, so each ParallaxChild skips them afterwards.
        for(int i = 0; i < scrollingChildren.Length; i++)
        {
            scrollingChildren[i].Destroy();
        }
    }
    #endregion

    #region Runtime

    /// <summary>
    /// Changed the sorting layer of a parallax GameObject to that of the current parallax object
    /// </summary>
    public void ChangeSortingLayer()
    {
        foreach (var child in scrollingChildren)
        {
            child.SetSortingLayer(sortingLayer);
        }
    }

    float GetLowestYForTheme(Theme theme)
    {
        const float moonPortalParallaxOffset = -5.0f;

        // Campaign games use a fixed height per theme. Arcade games read the height from the
        // manager's per-theme table, indexed by the theme's byte value, and lower it by
        // moonPortalParallaxOffset. With neither manager present, every theme gets 0.
        if (CampaignGameStart.manager != null)
        {
            if (theme == Theme.Grasslands)
            {
                return -50f;
            }
            else if (theme == Theme.CandyKingdom)
            {
                return -33f;
            }
            else if (theme == Theme.IceKingdom)
            {
                return 100f;
            }
            else if (theme == Theme.Dungeon)
            {
                return 50f;
            }
            else if (theme == Theme.Nightosphere)
            {
                return 60f;
            }
            else if (theme == Theme.DoodleKingdom)
            {
                return 180f;
            }
            else
            {
                return -50f;
            }
        }
        else if (ArcadeGameStart.manager != null)
        {
            return ArcadeGameStart.manager.lowestThemePosition[(byte)theme] + moonPortalParallaxOffset;
        }
        else
        {
            return 0.0f;
        }
    }

    public void ResetParallax()
    {
        // Takes the current camera position as the new baseline, so the next Move applies no jump.
        // Each copy returns to the height recorded at calibration, keeping its x and z.
        previousCameraPosition = mainCamera.transform.position;
        camDelta = new Vector3(mainCamera.transform.position.x, 0, 0);

        foreach (var child in scrollingChildren)
        {
            child.Obj.transform.localPosition = new Vector3(child.Obj.transform.localPosition.x, child.startingY, child.Obj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// This methods shifts parallax object with the loaded theme to position to look correct in the current position.
    /// In the background is moved down as we move up is another parallax was moved up.
    /// Theme parallax is only calibrated once per child.
    /// </summary>
    public void GetChildStartingPosition()
    {
        foreach(var child in scrollingChildren)
        {
             // The per-child updateOnce flag limits calibration to once per child, whether it
             // happens here or in Move. A child whose object is gone is still marked done, and is
             // then skipped.
             if (child.updateOnce == false)
             {
                 child.updateOnce = true;
                 
                 if (!child.Obj)
                 {
                     continue;
                 }
                 
                 // The theme comes from the shader name of the first shared material. A name with
                 // none of the six markers leaves the theme unchanged, which is Theme.None for a
                 // new child.
                 if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_1"))
                 {
                     child.theme = Theme.Grasslands;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_2"))
                 {
                     child.theme = Theme.CandyKingdom;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_3"))
                 {
                     child.theme = Theme.IceKingdom;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_4"))
                 {
                     child.theme = Theme.Nightosphere;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_5"))
                 {
                     child.theme = Theme.Dungeon;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_6"))
                 {
                     child.theme = Theme.DoodleKingdom;
                 }
                 
                 float currentPosition = child.Obj.transform.localPosition.y;
                 float lowestYForTheme = GetLowestYForTheme(child.theme);
                 
                 // A copy is lifted only when the camera is above the theme's lowest height. Its
                 // world y becomes its old local y, plus lowestYForTheme, plus verticalSpeed times
                 // the camera's height above that level. Example: local y 3, lowest -50, camera y
                 // -20 and verticalSpeed 0.5 give 3 - 50 + 15 = -32.
                 if (mainCamera.transform.position.y > lowestYForTheme)
                 {
                     child.Obj.transform.position = new Vector3(child.Obj.transform.position.x, 
                                                      currentPosition + lowestYForTheme + (mainCamera.transform.position.y - GetLowestYForTheme(child.theme)) * verticalSpeed,
                                                      child.Obj.transform.position.z);
                 }
                 
                 // Read back in local space. ResetParallax restores this height, and Move compares
                 // the camera with the stored lowestYForTheme.
                 child.startingY = child.Obj.transform.localPosition.y;
                 
                 child.lowestYForTheme = lowestYForTheme;
             }
        }
    }

    /// <summary>
    /// Move the Child objects and correct positions when required (if padding is > 0)
    /// </summary>
    Vector3 camDelta = Vector3.zero;
    public void Move()
    {
        // Calculates the difference
        camDelta = mainCamera.transform.position - previousCameraPosition;

        // A still camera skips everything, including calibration and theme visibility changes,
        // until it moves again.
        if (camDelta == Vector3.zero)
        {
            return;
        }

        // Only horizontal movement is applied on the first Move after Initialize.
        if (!updateOnce)
        {
            camDelta = new Vector3(camDelta.x, 0, 0);
        }

        foreach (var child in scrollingChildren)
        {
             // The same one-time calibration as GetChildStartingPosition, for children not yet
             // calibrated.
             if (child.updateOnce == false)
             {
                 child.updateOnce = true;

                if (!child.Obj)
                {
                    continue;
                }
                 
                if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_1"))
                 {
                     child.theme = Theme.Grasslands;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_2"))
                 {
                     child.theme = Theme.CandyKingdom;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_3"))
                 {
                     child.theme = Theme.IceKingdom;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_4"))
                 {
                     child.theme = Theme.Nightosphere;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_5"))
                 {
                     child.theme = Theme.Dungeon;
                 }
                 else if (child.Obj.renderer.sharedMaterials[0].shader.name.Contains("Portal_6"))
                 {
                     child.theme = Theme.DoodleKingdom;
                 }
                 
                 float currentPosition = child.Obj.transform.localPosition.y;
                 float lowestYForTheme = GetLowestYForTheme(child.theme);
                 
                 if (mainCamera.transform.position.y > lowestYForTheme)
                 {
                     child.Obj.transform.position = new Vector3(child.Obj.transform.position.x, 
                                                      currentPosition + lowestYForTheme + (mainCamera.transform.position.y - GetLowestYForTheme(child.theme)) * verticalSpeed,
                                                      child.Obj.transform.position.z);
                 }
                 
                 child.startingY = child.Obj.transform.localPosition.y;
                 
                 child.lowestYForTheme = lowestYForTheme;
            }

            if (child.renderer == null && child.Obj)
            {
                child.renderer = child.Obj.GetComponent<Renderer>();
            }

            Vector3 addStartingY = Vector3.zero;
            bool themeParalaxOn = ParallaxPortal.ThemeParallaxOn(child.theme);

            // Visibility changes only when the state changes. A hidden copy whose theme is now on
            // gets its own renderer and all nested renderers enabled. A shown copy whose theme is
            // off gets them all disabled and records the camera position in camDiff. previouslyOff
            // starts false, so the first off result hides the copy.
            if (themeParalaxOn && child.previouslyOff)
            {
                if (child.renderer) child.renderer.enabled = true;
                child.previouslyOff = false;

                if (child.Obj)
                {
                    Renderer[] renderers = child.Obj.GetComponentsInChildren<Renderer>(true);
                    if (renderers.Length > 0)
                    {
                        foreach (var render in renderers)
                        {
                            render.enabled = true;
                        }
                    }
                }
            }
            else if (!themeParalaxOn && !child.previouslyOff)
            {
                if (child.renderer) child.renderer.enabled = false;

                if (child.Obj)
                {
                    Renderer[] renderers = child.Obj.GetComponentsInChildren<Renderer>(true);
                    if (renderers.Length > 0)
                    {
                        foreach (var render in renderers)
                        {
                            render.enabled = false;
                        }
                    }
                }

                child.previouslyOff = true;
                child.camDiff = mainCamera.transform.position;
            }

            // Below the theme's lowest height the copy takes no vertical movement. Copies move by
            // the part of the camera delta the layer does not follow, which ParallaxChild.Move
            // subtracts. For example, the camera moving 4 right with horizontalSpeed 0.25 shifts
            // the copy 3 left locally, while speed 1 leaves it still.
            if (mainCamera.transform.position.y < child.lowestYForTheme)
            {
                child.Move(camDelta.x - camDelta.x * horizontalSpeed + addStartingY.x, 
                           addStartingY.y);
            }
            else
            {
                child.Move(camDelta.x - camDelta.x * horizontalSpeed + addStartingY.x, 
                           camDelta.y - camDelta.y * verticalSpeed + addStartingY.y);
            }

            if (scrollForever)
            {
                // A copy whose local x is past minEdge or maxEdge jumps to the other end of the
                // range, less its overshoot.
                child.CorrectPosition(minEdge, maxEdge);
            }
        }

        previousCameraPosition = mainCamera.transform.position;
        // Marks the first move as done, so later moves include vertical movement.
        updateOnce = true;
    }
    #endregion

    #region Helper

    /// <summary>
    /// Determine if the GameObject is within the screen bounds.
    /// </summary>
    /// 
    /// <param name="objPosition">The objects local position</param>
    /// <param name="objExtents">The objects extents of SpriteStudio objects</param>
    /// <returns>True if the object will overlap the gameCamera, false if that is not the case</returns>
    private bool IsObjectWithinScreenBounds(Vector3 objPosition, Vector2 objExtents)
    {
        // Builds the view rectangle from the ParallaxCamera's local position and its ScreenExtents
        // size. The test uses Rect.Overlaps, so any overlap at all counts as on screen.
        this.camRect = new Rect(
            this.camera.ScreenCamera.transform.localPosition.x - Mathf.Abs(this.camera.ScreenExtents.x),
            this.camera.ScreenCamera.transform.localPosition.y - Mathf.Abs(this.camera.ScreenExtents.y),
            this.camera.ScreenExtents.width,
            this.camera.ScreenExtents.height);

        this.objRect = new Rect(objPosition.x - objExtents.x, 
                                   objPosition.y - objExtents.y,
                                   objExtents.x * 2f, objExtents.y * 2f);

        if (this.camRect.Overlaps(this.objRect))
        {
            return true;
        }

        return false;
    }

    #endregion
    #endregion
}
