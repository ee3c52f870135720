/*
 * Shows a meter for a level's completion on the details menu. Below 100 it shows a half meter with
 * a percent label; at exactly 100 it shows a full meter, the checkmark and completion text, and
 * sets isComplete.
 */
using UnityEngine;

public class PPWorldProgress : MonoBehaviour
{
	public UISprite meter;
	public UISprite checkmark;
	public UILabel progress;
	public UILevelDetails menuController;

	public bool isComplete;
	
	#region Overrides
	
	void Awake() {

		gameObject.GetComponent<UIWidget>().depth = 20;
		checkmark.alpha = 0f;
		isComplete = false;
	}

	void Start() {
		
		// A level stored locally starts at 0; any other level shows a fixed percentage.
		bool localInstance = HANProject.IsWorldAvailableLocally(menuController.record.worldID);
		if (localInstance) {
			CalculateProgress(0);
		} else {
			int percent = 68;
			CalculateProgress(percent);
		}
	}
	
	#endregion

	#region Methods

	void CalculateProgress(int percent) {

		if (percent != 100) {
			meter.spriteName = "ui_meter_half";
			progress.text = percent + "%";
		} else {
			meter.spriteName = "ui_meter_full";
			checkmark.alpha = 1f;
			progress.text = "Totes Done";
			isComplete = true;
		}
	}

	#endregion
}
