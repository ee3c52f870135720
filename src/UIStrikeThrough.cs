/*
 * Declares no fields or methods; attaching it changes nothing.
 */
using UnityEngine;

public class UIStrikeThrough : MonoBehaviour {
	
}
