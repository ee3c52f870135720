/*
 * Stand-in for the native share sheet plug-in's ActivityView: Share only logs what would be
 * shared, since there is no share sheet. Only the members the game calls.
 */
using UnityEngine;

public static class ActivityView
{
	// 0 is the value a caller gets from new UIActivityType().
	public enum UIActivityType
	{
		Mail = 1,
		Message,
		SaveToCameraRoll,
		PostToFacebook,
		PostToTwitter,
		CopyToPasteboard
	}

	public static void Share(string title, string description, byte[] imageData, uint imageSize, UIActivityType[] activityTypes)
	{
		Debug.Log("ActivityView.Share: " + title + " (" + imageSize + " bytes)");
	}
}
