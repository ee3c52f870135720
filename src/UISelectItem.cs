/*
 * A popup row that sends its own label text to its UISelect when clicked.
 */
using UnityEngine;

public class UISelectItem : MonoBehaviour {
	public UISelect uiSelect;
	private string text;

	void Awake() {

	}

	void OnClick() {
		uiSelect.SwapLabel(gameObject.GetComponent<UILabel>().text);
	}
}//class
