/*
 * Carries only a public integer ID, which is set on the component.
 */
using UnityEngine;

public class UISlide : MonoBehaviour {
	public int ID;
}//class
