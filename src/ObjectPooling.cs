/*
 * Keeps pools of inactive instances under this object, one pool per id, where the id is the
 * Resources path of the prefab the pool copies. ModifyInstanceCount grows or shrinks a pool to the
 * given size and GetInstanceCount reports its size, 0 for an id never pooled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooling : MonoBehaviour
{
	private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public int GetInstanceCount(string id)
	{
		return pools.ContainsKey(id) ? pools[id].Count : 0;
	}

	public void ModifyInstanceCount(string id, int count)
	{
		if (!pools.ContainsKey(id))
		{
			pools[id] = new List<GameObject>();
		}
		List<GameObject> pool = pools[id];
		while (pool.Count < count)
		{
			GameObject instance = Instantiate(Resources.Load(id)) as GameObject;
			instance.SetActive(false);
			instance.transform.parent = transform;
			pool.Add(instance);
		}
		while (pool.Count > count)
		{
			Destroy(pool[pool.Count - 1]);
			pool.RemoveAt(pool.Count - 1);
		}
	}
}
