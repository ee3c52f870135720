/*
 * Stand-in for the game's native HAN library (camera capture of a printed level sheet, its
 * capture screen): there is no camera, so a capture answers, once the scene change its caller
 * asks for has happened, with a blank glyph grid of the asked sheet size. Only the members the
 * game calls.
 */
using UnityEngine;

public static partial class HANNativeInterface
{
	public delegate void BasicCallback();

	public static string GetVersion()
	{
		return "stand-in";
	}

	// The capture screen is never shown, so hiding it is done at once.
	public static void HideCaptureUI(BasicCallback onHidden)
	{
		if (onHidden != null)
			onHidden();
	}
}
