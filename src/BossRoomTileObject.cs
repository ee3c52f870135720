/*
 * Serializable record of a boss room's canvas group, position and name. Save refreshes only the
 * position from tempObject, so Name and CanvasGroupID keep whatever was set through their
 * properties.
 */
using UnityEngine;
using System;

[Serializable]
public class BossRoomTileObject
{
    [SerializeField]
    private string canvasGroupID;
    [SerializeField]
    private Vector2 worldCoordinates;
    [SerializeField]
    private string name;
    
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
    
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    
    public void Save()
    {
        worldCoordinates = (Vector2)tempObject.transform.position;
    }
}
