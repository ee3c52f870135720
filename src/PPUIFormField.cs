/*
 * Validation state of one form field, kept beside its UIInput. startingValue is the text the field
 * shows before the player types, which counts as blank; validIndicator is the object that shows
 * the field's error message; isValid holds the result of the last PPValidate check.
 */
using UnityEngine;

public class PPUIFormField : MonoBehaviour
{
	public string startingValue;
	public GameObject validIndicator;
	public bool isValid;
}
