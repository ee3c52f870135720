/*
 * Collects a chest's contents as merged item counts. When Spawn is called, it starts the chosen
 * spawn method's coroutine under this transform, using an id prefix taken from the nearest
 * ancestor GUID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Spawner : MonoBehaviour
{
	private ISpawnMethod method;

	private SpawnMethod spawnMethod;

	[HideInInspector]
	public List<ChestItems> items = new List<ChestItems>();

	[HideInInspector]
	public List<int> itemCount = new List<int>();

	private Vector3 origin = Vector3.zero;
	
	public void Awake()
	{
		// Builds the method from spawnMethod's value at Awake time and uses the spawner's own
		// local origin as the spawn origin, since items are parented under this transform.
		SetSpawnMethod(spawnMethod);
		origin = Vector3.zero;
	}

	public void Spawn()
	{
		string parentGUID = string.Empty;
		// Requires a parent. The GUID is looked up on the parent, then on the grandparent, and
		// otherwise the world position string, such as (1.0, 2.0, 0.0), is used.
		if (transform.parent.gameObject.GetComponent<GUID>() != null)
		{
			parentGUID = transform.parent.gameObject.GetComponent<GUID>().ID;
		}
		if (parentGUID == string.Empty &&
		    transform.parent.parent != null &&
		    transform.parent.parent.gameObject.GetComponent<GUID>() != null)
		{
			parentGUID = transform.parent.parent.gameObject.GetComponent<GUID>().ID;
		}

		if (parentGUID == string.Empty)
		{
			parentGUID = transform.position.ToString();
		}
		
		StartCoroutine(method.Spawn(items, itemCount, origin, this.transform, parentGUID));
	}
	
	private void SetSpawnMethod(SpawnMethod spawnMethod)
	{
		switch (spawnMethod) 
		{
			case SpawnMethod.Fireworks:
				method = new SpawnMethodFireworks();
				break;
		}
	}

	/// <summary>
	/// Items stay unique, each with a count of at least 1 at the same index; a count reaching 0
	/// removes both entries.
	/// </summary>
	public void AddItem(ChestItems item)
	{
		if (items.Contains(item))
		{
			itemCount[items.IndexOf(item)]++;
		}
		else
		{
			items.Add(item);
			itemCount.Add(1);
		}
	}

	public void RemoveItem(ChestItems item)
	{
		if (items.Contains(item))
		{
			int removeIndex = items.IndexOf(item);
			itemCount[removeIndex]--;
			if (itemCount[removeIndex] == 0)
			{
				items.RemoveAt(removeIndex);
				itemCount.RemoveAt(removeIndex);
			}
		}
	}

	public void Clear()
	{
		items.Clear();
		itemCount.Clear();
	}

	public void AddContentsViaPPEditor(ChestItems[] items, int[] itemCount)
	{
		// Clearing first and adding one at a time merges duplicates: items [Coin, Coin] with
		// counts [2, 3] become [Coin] with [5].
		Clear();
		for (int i = 0; i < items.Length; ++i)
		{
			for (int j = 0; j < itemCount[i]; ++j)
			{
				AddItem(items[i]);
			}
		}
	}
	
	public List<ChestItems> Items
	{
		get
		{
			return items;
		}
	}

	public List<int> ItemCount
	{
		get
		{
			return itemCount;
		}
	}
	
	public SpawnMethod SpawnMethod
	{
		get
		{
			return spawnMethod;
		}
		set
		{
			spawnMethod = value;
		}
	}
}
