/*
 * Serializable record of a boss-door trigger area, holding its position, the boss door ID it
 * belongs to, and its width and height. Save reads these from tempObject, which must be set and
 * carry a BossDoorTrigger component.
 */
using UnityEngine;
using System;

[Serializable]
public class BossDoorTriggerTileObject
{
    [SerializeField]
    private string canvasGroupID;
    [SerializeField]
    private Vector2 worldCoordinates;
    [SerializeField]
    private int bossDoorID, width, height;
    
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
    
    public int BossDoorID
    {
        get { return bossDoorID; }
        set { bossDoorID = value; }
    }
    
    public int Width
    {
        get { return width; }
        set { width = value; }
    }
    
    public int Height
    {
        get { return height; }
        set { height = value; }
    }
    
    public void Save()
    {
        // Only x and y are kept, because the cast to Vector2 drops z.
        worldCoordinates = (Vector2)tempObject.transform.position;
        
        BossDoorTrigger trigger = tempObject.GetComponent<BossDoorTrigger>();
        BossDoorID = trigger.bossDoorID;
        Width = trigger.width;
        Height = trigger.height;
    }
}
