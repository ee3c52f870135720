/*
 * One inspector entry for the bush generator: a prefab and its percent chance to spawn at a step.
 * A default value has a null Prefab, which the generator reads as nothing spawned.
 */
using System;
using UnityEngine;

/// <summary>
/// Container structure.
/// </summary>
[Serializable]
public struct ProceduralBushPrefab
{
	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private float probability;
	[SerializeField]
	private Theme world;
	[SerializeField]
	private int size;

	public GameObject Prefab
	{
		get{ return prefab;}
		set{ prefab = value;}
	}

	public float Probability
	{
		get{return probability;}
		set{probability = value;}
	}
	
	public int Size{
		get{
			return size;
		}
		set{
			size = value;
		}
	}
}
