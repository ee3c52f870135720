/*
 * Applies a sorting layer name and order to the particle system's renderer. Start pushes the
 * serialized values, and the properties or SetSorting update both the field and the renderer.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSorter:MonoBehaviour{

	[SerializeField]string _sortingLayerName;

	[SerializeField]int _sortingOrder;
	
	// Use this for initialization
	void Start () {
		particleSystem.renderer.sortingLayerName = _sortingLayerName;
		particleSystem.renderer.sortingOrder = _sortingOrder;
	}

	public void SetSorting (string layerName, int order)
    {
		sortingLayerName = layerName;
		sortingOrder = order;
    }

	public string sortingLayerName
	{
		get{return _sortingLayerName;}
		set{
			// An unchanged value returns early, so the renderer is written only on a real change.
			if(value == _sortingLayerName)
				return;
			_sortingLayerName = value;
			particleSystem.renderer.sortingLayerName = value;
		}
	}

	public int sortingOrder
	{
		get{return _sortingOrder;}
		set{
			if(value == _sortingOrder)
				return;
			_sortingOrder = value;
			particleSystem.renderer.sortingOrder = value;
		}
	}
}
