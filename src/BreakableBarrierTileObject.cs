/*
 * Serializable record of a breakable barrier's canvas group, position and theme. Save copies only
 * tempObject's position, so Theme must be set through its property.
 */
using UnityEngine;
using System;

[Serializable]
public class BreakableBarrierTileObject
{
    [SerializeField]
    private string canvasGroupID;
    [SerializeField]
    private Vector2 worldCoordinates;
    [SerializeField]
    private Theme theme;
    
    public GameObject tempObject;
    
    public string CanvasGroupID
    {
        get { return canvasGroupID; }
        set { canvasGroupID = value; }
    }
    
    public Vector2 WorldCoordinates
    {
        get { return worldCoordinates; }
        set { worldCoordinates = value; }
    }
    
    public Theme Theme
    {
        get { return theme; }
        set { theme = value; }
    }
    
    public void Save()
    {
        worldCoordinates = (Vector2)tempObject.transform.position;
    }
}
