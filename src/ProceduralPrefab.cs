/*
 * Inspector entry for the rock generator, pairing a prefab with its percent spawn chance. A
 * default value's null Prefab means nothing was placed.
 */
using System;
using UnityEngine;

/// <summary>
/// Container structure.
/// </summary>
[Serializable]
public struct ProceduralPrefab
{
	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private float probability;
	[SerializeField]
	private Theme world;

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
}
