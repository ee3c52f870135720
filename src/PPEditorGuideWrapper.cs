/*
 * Holds inspector references to six guide objects: terrain, coins, spikes, ladders, start and end
 * point.
 */
using UnityEngine;

public class PPEditorGuideWrapper : MonoBehaviour {

	public GameObject guideTerrain;
	public GameObject guideCoins;
	public GameObject guideSpikes;
	public GameObject guideLadders;
	public GameObject guideStartPoint;
	public GameObject guideEndPoint;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
