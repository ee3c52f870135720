/*
 * Serializable record of a boss-door spawner placed in the editor, holding its canvas group,
 * position and door settings. Save copies position and settings from the scene object in
 * tempObject. tempObject must therefore be set and carry a BossDoor component before Save is
 * called.
 */
using UnityEngine;
using System;

[Serializable]
public class BossDoorSpawnerTileObject
{
    [SerializeField]
    private string canvasGroupID;
    [SerializeField]
    private Vector2 worldCoordinates;
    [SerializeField]
    private int bossDoorID, spaces;
    /// <summary>
    /// The defaults of Down and 0.2 apply only until Save copies the door's own values.
    /// </summary>
    [SerializeField]
    private EmitDirection direction = EmitDirection.Down;
    [SerializeField]
    private float delay = 0.2f;
    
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
    
    public EmitDirection Direction
    {
        get { return direction; }
        set { direction = value; }
    }
    
    public float Delay
    {
        get { return delay; }
        set { delay = value; }
    }
    
    public int Spaces
    {
        get { return spaces; }
        set { spaces = value; }
    }
    
    public void Save()
    {
        // The cast to Vector2 drops the z coordinate, so only the x and y position is stored.
        worldCoordinates = (Vector2)tempObject.transform.position;
        
        BossDoor door = tempObject.GetComponent<BossDoor>();
        BossDoorID = door.bossDoorID;
        Direction = door.direction;
        Delay = door.delay;
        // The door's spacesToMove is stored under the shorter name Spaces.
        Spaces = door.spacesToMove;
    }
}
