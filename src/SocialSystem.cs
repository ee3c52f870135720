/*
 * Opens the game's outside pages. OpenPrivacyPolicy puts up the in-game web view (WebView), which
 * loads the privacy policy page and keeps a single copy open.
 */
using UnityEngine;

public static class SocialSystem
{
	public static void OpenPrivacyPolicy()
	{
		new GameObject("WebView").AddComponent<WebView>();
	}
}
