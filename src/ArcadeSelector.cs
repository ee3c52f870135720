/*
 * Holds inspector references for a popup selector and the arcade controller. Start is empty, and
 * nothing here reads the fields.
 */
using UnityEngine;
using System.Collections;

public class ArcadeSelector : MonoBehaviour {

	public UIPopupList popup;
	public System.Array selections;
	public ArcadeController arcadeController;
	public Hashtable gameChoices;
	public UILabel textLabel;
	public UILabel selected;
	
	private string selectedType;
	
	void Start () {
	}
	
}
