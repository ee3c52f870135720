/*
 * Stand-in for NGUI's NGUITools helpers: adding children (a new object or a prefab copy, placed at
 * the parent's origin on the parent's layer), layers, activation, parent lookup and destroy.
 * Only the members the game calls.
 */
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// Sets the layer of the object and everything under it.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	// The first T on the transform or one of its parents, inactive ones included.
	public static T FindInParents<T>(Transform t) where T : Component
	{
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
			t = t.parent;
		}
		return null;
	}

	// Tells the parent's layout that its children changed; layout changes nothing here.
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	public static void Destroy(Object obj)
	{
		if (obj != null)
		{
			Object.Destroy(obj);
		}
	}
}
