/*
 * Two-button alert dialog that reports the chosen button by sending a method name to a delegate
 * object. Awake wires the buttons, clears everything and hides the dialog. init fills the labels,
 * stores the delegate and method names, and shows it. Either button sends its message if one is
 * set, then dismisses, which clears the stored state so a later press without a new init sends
 * nothing.
 */
using UnityEngine;

public class UIAlertView : MonoBehaviour {

	public UILabel labelTitle;
	public UILabel labelMessage;
	public GameObject buttonCancel;
	public GameObject buttonConfirm;

	public GameObject delegateObject;
	public string cancelMethod;
	public string confirmMethod;

	// Use this for initialization

	void Awake () {
		UIEventListener.Get(buttonCancel).onClick += buttonCancelPressed;
		UIEventListener.Get(buttonConfirm).onClick += buttonConfirmPressed;
		resetAlertView();
		gameObject.SetActive(false);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(string title, string message, GameObject myDelegate, string myCancelMethod, string myConfirmMethod) {
		labelTitle.text = title;
		labelMessage.text = message;
		delegateObject = myDelegate;
		cancelMethod = myCancelMethod;
		confirmMethod = myConfirmMethod;
		gameObject.SetActive(true);
	}

	void buttonCancelPressed(GameObject sender) {
		// An empty method name means that button has no callback. DontRequireReceiver avoids an
		// error when the delegate lacks the method.
		if(delegateObject != null && cancelMethod != string.Empty) {
			delegateObject.SendMessage(cancelMethod, SendMessageOptions.DontRequireReceiver);
		}

		dismissAlertView();
	}

	void buttonConfirmPressed(GameObject sender) {
		if(delegateObject != null && confirmMethod != string.Empty) {
			delegateObject.SendMessage(confirmMethod, SendMessageOptions.DontRequireReceiver);
		}
		
		dismissAlertView();
	}

	public void dismissAlertView() {
		resetAlertView();
		gameObject.SetActive(false);
	}

	void resetAlertView() {
		labelTitle.text = string.Empty;
		labelMessage.text = string.Empty;
		delegateObject = null;
		cancelMethod = string.Empty;
		confirmMethod = string.Empty;
	}
}
