/*
 * Holds a PPEditorController reference and does nothing else; its Start and Update are empty.
 */
using UnityEngine;

public class PPEditorDragDropRoot : MonoBehaviour
{
	public PPEditorController pageController;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
