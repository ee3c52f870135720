/*
 * Exposes the UILabel on the same object as a Text property, looking the label up again on every
 * read and write.
 */
using UnityEngine;

public class UserNameLabel : MonoBehaviour {

	public UILabel userNameHolder;

	void Awake () {

	}

	public string Text {
		get {
			userNameHolder = gameObject.GetComponent<UILabel>();
			return userNameHolder.text;
		}
		set {
			userNameHolder = gameObject.GetComponent<UILabel>();
			userNameHolder.text = value;
		}
	}
}
