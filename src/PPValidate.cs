/*
 * Validates sign-up and login fields held in NGUI UIInput controls, each of which must carry a
 * PPUIFormField component. Every validator first treats a field as blank when its label is empty
 * or it still shows its starting value. It then runs any extra check and ends in markValid or
 * markInvalid. Those two toggle the field's indicator object, write its message and store the
 * result in isValid for the form to read later.
 */
using UnityEngine;
using System;

public class PPValidate : MonoBehaviour
{

	/// <summary>
	/// Returns true while the user has not typed over the starting value, so an untouched field
	/// counts as blank.
	/// </summary>
	public static bool isOriginal(UIInput field, bool isPassword = false)
	{
		if(!isPassword)
			return field.label.text == field.GetComponent<PPUIFormField>().startingValue;

		else
			return field.text == field.GetComponent<PPUIFormField>().startingValue; //passwords aren't shown like other text, they use text

	}

	public static void validateUsername(UIInput field)
	{
		if(String.IsNullOrEmpty(field.label.text) || isOriginal(field))
		{
			markInvalid(field, Messages.Registration.blank);
		}
		else
		{
			markValid(field);
		}
	}
	
	public static void validateEmail(UIInput field)
	{
		if(String.IsNullOrEmpty(field.label.text) || isOriginal(field)) {
			markInvalid(field, Messages.Registration.blank);
		} else if (!isEmailAddress(field.label.text)) {
			markInvalid(field, Messages.Registration.invalidEmail);
		} else {
			markValid(field);
		}
	}
	
	public static bool isEmailAddress(string addressText)
	{
		//regex
		string regex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
		return System.Text.RegularExpressions.Regex.IsMatch (addressText, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}
	
	public static void validateLoginPassword(UIInput field) {
		if (String.IsNullOrEmpty(field.label.text) || isOriginal(field, true)) {
			markInvalid(field, Messages.Registration.blank);
		} else {
			markValid(field);
		}
	}

	/// <summary>
	/// The match check compares raw text. When both match, the confirm field is marked valid too,
	/// which clears any old mismatch message on it.
	/// </summary>
	public static void validatePassword(UIInput field, UIInput matchField = null)
	{
		if(String.IsNullOrEmpty(field.label.text) || isOriginal(field, true)) {
			markInvalid(field, Messages.Registration.blank);
		} else if (matchField != null && field.text != matchField.text) {
			markInvalid(field, Messages.Registration.passwordNoMatch);
		} else {
			markValid(field);
			if (matchField != null)
				markValid(matchField);

		}

	}
	
	public static void markValid(UIInput field)
	{
		field.GetComponent<PPUIFormField>().validIndicator.SetActive(false);
		field.GetComponent<PPUIFormField>().isValid = true;
	}
	
	public static void markInvalid(UIInput field, string message)
	{
		GameObject validIndicator = field.GetComponent<PPUIFormField>().validIndicator;
		validIndicator.SetActive(true);
		validIndicator.GetComponentInChildren<UILabel>().text = message;
		field.GetComponent<PPUIFormField>().isValid = false;
	}
}
