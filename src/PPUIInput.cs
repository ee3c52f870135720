/*
 * Text input of the game's forms: an NGUI UIInput that, once its text is submitted and its
 * onSubmit callbacks have run, hands the selection on to the next input of the Userform it sits
 * in, if any.
 */
using UnityEngine;

public class PPUIInput : UIInput
{
	new void OnSubmit()
	{
		base.OnSubmit();
		Userform form = NGUITools.FindInParents<Userform>(transform);
		if (form != null)
		{
			form.nextInput(this);
		}
	}
}
