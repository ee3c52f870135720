/*
 * Component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class DoodleWizardSpawnAttack : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
