/*
 * Makes a label open the privacy policy on click and sizes its click box to the label plus
 * padding.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour {

	public GameObject menuController;
	public UILabel label;
	public BoxCollider collider;

	public int labelWidth;
	public int labelHeight;

	void Awake () {
		if (gameObject.GetComponent<UILabel>()) {
			label = gameObject.GetComponent<UILabel>();
			labelWidth = label.width;
			labelHeight = label.height;
			label.autoResizeBoxCollider = false;
		}
		if (gameObject.GetComponent<BoxCollider>()) {
			// The box is 40 wider and 20 taller than the label, so 200 by 30 becomes 240 by 50.
			// Auto-resize is turned off above so NGUI keeps this size.
			float boxWidth = labelWidth + 40f;
			float boxHeight = labelHeight + 20f;
			gameObject.GetComponent<BoxCollider>().size = new Vector3(boxWidth, boxHeight, 0f);
		}
		UIEventListener.Get(gameObject).onClick += init;
	}

	void init (GameObject sender) {
		SocialSystem.OpenPrivacyPolicy();
	}
}
