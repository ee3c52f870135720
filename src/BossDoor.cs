/*
 * Builds a boss-room door from a chain of prefab segments laid tile by tile from the door's
 * position. Activate must run first: it sets the direction vector, records the start position and
 * fills doorList with hidden child segments. CloseDoor then shows the segments one per delay, from
 * the first outward. OpenDoor, run by the HUD's OpenBossDoor event or called directly, hides them
 * from the last back. Opening records the object's GUID in GameSaveData, so a later CloseDoor
 * leaves an already opened lock open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossDoor : MonoBehaviour
{
	public GameObject thisPrefabObj;
	public EmitDirection direction;
	public float delay;
	public int spacesToMove;
	public int bossDoorID;
	Vector2 vectorDirection;
	bool initiallySetInactive = false;
	bool open;
	List<GameObject> doorList = new List<GameObject>();
	
	Vector3 originalPosition;
	Vector3 size = Vector3.zero;
	
	public void Awake()
	{
		ObjectLookup.manager.RegisterObject(this);
	}
	
	void OnEnable()
	{
		// Subscribed only while enabled, so a disabled door does not respond to the HUD's open
		// event.
		GameHUD.manager.OpenBossDoor += OpenDoor;
	}
	
	void OnDisable()
	{
		GameHUD.manager.OpenBossDoor -= OpenDoor;
	}
	
	void OnDestroy()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}
	
	public void Activate()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// destroyed door skips the setup.
		if(this != null)
		{
			switch(direction)
			{
			case EmitDirection.Down:
				vectorDirection = -Vector2.up;
				break;
			case EmitDirection.Left:
				vectorDirection = -Vector2.right;
				break;
			case EmitDirection.Right:
				vectorDirection = Vector2.right;
				break;
			case EmitDirection.Up:
				vectorDirection = Vector2.up;
				break;
			}
			
			originalPosition = transform.position;
			
			// Clones are created only until doorList holds spacesToMove entries, so repeated calls
			// do not add more.
			for(int i = 0; i < spacesToMove; i++)
			{
				if(doorList.Count < spacesToMove)
				{
					GameObject thisBossDoor = Instantiate(thisPrefabObj, transform.position, transform.rotation) as GameObject;
					doorList.Add(thisBossDoor);
				}
			}
			
			if(!initiallySetInactive)
			{
				initiallySetInactive = true;
				
				for(int i = 0; i < doorList.Count; i++)
				{
					doorList[i].SetActive(false);
					doorList[i].transform.parent = gameObject.transform;
				}
			}
			
			// If spacesToMove has been lowered since an earlier call, the surplus segments are
			// destroyed from the end of the list.
			if(doorList.Count > spacesToMove)
			{
				Debug.Log("I have extra doors, proceeding to destroy some");
				for(int i = (doorList.Count - 1); i >= spacesToMove; i--)
				{
					Destroy(doorList[i]);
					doorList.RemoveAt(i);
				}
			}
		}		
	}
	
	public void OnDrawGizmos()
	{
		switch(direction)
		{
		case EmitDirection.Down:
			vectorDirection = -Vector2.up;
			break;
		case EmitDirection.Left:
			vectorDirection = -Vector2.right;
			break;
		case EmitDirection.Right:
			vectorDirection = Vector2.right;
			break;
		case EmitDirection.Up:
			vectorDirection = Vector2.up;
			break;
		}
		
		Gizmos.color = Color.cyan;
		Vector3 position = transform.position;
		
		// Draws the span the closed door will fill. Example: Up with spacesToMove 3 gives a size.y
		// of 3 tiles, and the centre sits one tile above the door, covering the door's own tile
		// plus two above. For Down or Left the size turns negative and the box extends the other
		// way.
		if(direction == EmitDirection.Up || direction == EmitDirection.Down)
		{
			size.x = Game.TILE_SIZE;
			size.y = Game.TILE_SIZE * spacesToMove * vectorDirection.y;
			
			position.y = position.y + (size.y / 2) - (((Game.TILE_SIZE/ 2))) * vectorDirection.y;
		}
		else if(direction == EmitDirection.Left || direction == EmitDirection.Right)
		{
			size.x = Game.TILE_SIZE * spacesToMove * vectorDirection.x;
			size.y = Game.TILE_SIZE;
			
			position.x = position.x + (size.x / 2) - (((Game.TILE_SIZE/2))) * vectorDirection.x;
		}
		
		
		
		Gizmos.DrawWireCube(position, size);
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
	
	public void OpenDoor()
	{
		// The lock below is recorded even when the object is inactive and no coroutine can start.
		if(gameObject != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(OpeningDoor());
		}

		if(GetComponent<GUID>() != null)
		{
			GameSaveData.AddToOpenLocks(GetComponent<GUID>().ID);
		}
	}
	
	IEnumerator OpeningDoor()
	{
		int doorListCount = doorList.Count - 1;
		
		while(doorListCount >= 0)
		{
			yield return new WaitForSeconds(delay);
			Audio.PlaySoundEffect("sfx_objects_bossdoorclose");
			doorList[doorListCount].SetActive(false);
			doorListCount--;
		}
		
		open = true;
	}
	
	public void CloseDoor()
	{
		if(GetComponent<GUID>() != null && GameSaveData.HasOpenedLock(GetComponent<GUID>().ID))
		{
			return;
		}
		
		StartCoroutine(ClosingDoor());
	}
	
	IEnumerator ClosingDoor()
	{
		int doorListCount = 0;
		
		while(doorListCount < doorList.Count)
		{
			yield return new WaitForSeconds(delay);
			Audio.PlaySoundEffect("sfx_objects_bossdoorclose");
			doorList[doorListCount].SetActive(true);
			doorList[doorListCount].transform.position = new Vector3(originalPosition.x + doorListCount * Game.TILE_SIZE * vectorDirection.x, originalPosition.y + doorListCount * Game.TILE_SIZE * vectorDirection.y);
			doorListCount++;
		}	

		open = false;
	}
}
