/*
 * Each LateUpdate copies the parent transform's position, but not its rotation or scale.
 */
using UnityEngine;

public class SetParticleParent : MonoBehaviour {
	
	public Transform parent;
	
	void LateUpdate () {
		if (parent != null) {
			transform.position = parent.position;
		}
	}
}
