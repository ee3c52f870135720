/*
 * Store modal component with no state and only an empty constructor.
 */
using UnityEngine;

public class UIStoreModal : MonoBehaviour {

	public UIStoreModal () {

	}
}
