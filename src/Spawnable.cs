/*
 * Holds a pooled object's id, name, pooler and wanted instance count, and on construction makes
 * sure the pool has at least that many instances.
 */
using UnityEngine;

[System.Serializable]
public struct Spawnable
{
	[SerializeField]
	string id;

	[SerializeField]
	int count;

	[SerializeField]
	string name;

	[SerializeField]
	ObjectPooling objectPooler;

	public Spawnable(string name, string id, ObjectPooling objectPooler, int count = 1)
	{
		this.id = id;
		this.count = count;
		this.name = name;
		this.objectPooler = objectPooler;
		SetCount(this.objectPooler, count);
	}

	/// <summary>
	/// Stores the new count but only ever grows the pool: with 3 pooled, an amount of 5 asks for 5,
	/// while an amount of 2 leaves 3.
	/// </summary>
	public void SetCount(ObjectPooling objectPooler, int amount)
	{
		count = amount;
		if (objectPooler.GetInstanceCount(id) < count)
		{
			objectPooler.ModifyInstanceCount(id, count);
		}
	}

	public bool Contains(string id)
	{
		return this.id == id ? true : false;
	}

	public int Count
	{
		get
		{
			return count;
		}
	}

	public string ID
	{
		get
		{
			return id;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	public ObjectPooling ObjectPooler
	{
		get
		{
			return objectPooler;
		}
	}
}
