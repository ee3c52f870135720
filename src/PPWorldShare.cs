/*
 * Switches the level details menu into share mode when this widget is clicked.
 */
using UnityEngine;

public class PPWorldShare : MonoBehaviour
{
	public UILevelDetails menuController;
	
	#region Overrides

	void Awake() {

	}

	void Start() {
	}
	
	#endregion

	#region Interface

	void OnClick() {
		menuController.SwitchMenuMode(UILevelDetails.Mode.share);
	}

	#endregion

}
