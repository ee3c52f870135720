/*
 * A player-only, one-shot trigger box, sized in tiles, that opens or closes every BossDoor sharing
 * its bossDoorID. Activate gathers those doors from the scene, so it must run before the player
 * enters. Each call appends again, so a second call lists each door twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossDoorTrigger : MonoBehaviour
{
	public bool areDoorsSpawned;
	public int width;
	public int height;
	public int bossDoorID;
	
	Vector2 size = Vector2.one;
	
	List<BossDoor> bossDoors = new List<BossDoor>();
	
	bool triggered;

	public void Awake()
	{
		ObjectLookup.manager.RegisterObject(this);
	}

	void OnDestroy()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}

	public void OnDrawGizmos()
	{
		size.x = width * Game.TILE_SIZE;
		size.y = height * Game.TILE_SIZE;
		
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, size);
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one);

		// Drawing gizmos also resizes the BoxCollider2D, so the collider follows width and height
		// times TILE_SIZE.
		GetComponent<BoxCollider2D>().size = size;
	}
	
	public void Activate()
	{		
		BossDoor[] tempDoors = FindObjectsOfType<BossDoor>();		
		for(int i = 0; i < tempDoors.Length; i++)
		{
			if(tempDoors[i].bossDoorID == bossDoorID)
			{
				bossDoors.Add(tempDoors[i]);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{		
		// The triggered flag makes this fire at most once for the object's lifetime.
		if(!triggered && col.gameObject.tag == "Player")
		{
			triggered = true;

			if(areDoorsSpawned)
			{
				OpenDoors();
			}
			//Lock the doors since they are not visually spawned closed
			else if(!areDoorsSpawned)
			{
				CloseDoors();
			}
		}
	}
	
	void OpenDoors()
	{
		foreach(BossDoor door in bossDoors)
		{
			door.OpenDoor();
		}
	}
	
	void CloseDoors()
	{
		foreach(BossDoor door in bossDoors)
		{
			door.CloseDoor();
		}
	}
}
