/*
 * Shows a count as text in this object's UILabel.
 */
using UnityEngine;

public class CreatedCounter : MonoBehaviour {

	private UILabel countText;

	public string count {
		get {
			return countText.text;
		}
		// Gets the label lazily, so setting a value works even before Awake has run.
		set{
			if(countText == null) {
				countText = this.gameObject.GetComponent<UILabel>();
			}
			countText.text = value.ToString();
		}
	}
	
	void Awake() {
		countText = this.gameObject.GetComponent<UILabel>();
	}
}
