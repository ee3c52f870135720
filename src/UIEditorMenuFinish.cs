/*
 * Name-entry dialog used when finishing in the editor, which talks to the page controller only
 * through SendMessage. Cancelling, from the backdrop or the cancel button, sends
 * saveCancelButtonPressed. Saving or submitting sends renameConfirmationButtonPressed with the
 * typed text, unless that text is empty or still the placeholder.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class UIEditorMenuFinish : MonoBehaviour {
	public GameObject pageController;
	public UIInput textField;
	public GameObject buttonCancel;
	public GameObject buttonSave;
	public string placeholderValue;

	void Awake() {
		// A click on the dialog object itself also counts as cancel.
		UIEventListener.Get(gameObject).onClick += buttonCancelPressed;
		UIEventListener.Get(buttonCancel).onClick += buttonCancelPressed;
		UIEventListener.Get(buttonSave).onClick += buttonSavePressed;
		UIEventListener.Get(textField.gameObject).onClick += textFieldPressed;
		textField.hideInput = true;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		// Focuses the input each time the dialog is enabled.
		textField.isSelected = true;
	}

	void confirmModal() {
		if(textField.value != string.Empty && textField.value != placeholderValue)
		{
			string strTextfieldInput = textField.value;
			pageController.SendMessage("renameConfirmationButtonPressed", strTextfieldInput);
		}


	}
	
	void buttonCancelPressed(GameObject sender) {
		pageController.SendMessage("saveCancelButtonPressed");
	}

	void buttonSavePressed(GameObject sender) {
		confirmModal();
	}

	void textFieldPressed(GameObject sender) {
		// Clears the placeholder on tap so typing starts from an empty field.
		if(textField.value == placeholderValue) {
			textField.value = string.Empty;
		}
	}

	public void onChange() {
		// Strips a leading placeholder left in front of typed text; with placeholder "Name", the
		// value "NameX" becomes "X".
		if(textField.value.StartsWith(placeholderValue)) {
			textField.value = textField.value.Substring(placeholderValue.Length);
		}
	}

	public void onSubmit() {
		confirmModal();
	}
}
