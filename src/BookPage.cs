/*
 * Holds a reference to the background object of one page layout prefab.
 */
using UnityEngine;

public class BookPage : MonoBehaviour 
{
	// this will be attached to prefabs that have different page layouts
	// it's basically a container that will hold the correct backgrounds

	public GameObject backgroundPage;
}
