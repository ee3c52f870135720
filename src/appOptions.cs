/*
 * Serializable struct of app-wide settings, user options and two level lists. Copying it shares
 * the same List instances.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct appOptions
{
	public string deviceCode;
	public string resolutionWidth;
	public string resolutionHeight;
	public string hanVersion;
	public userOptions user;
	public string reRoute;
	public string history;
	public List<levelOptions> myLocalLevels;
	public List<levelOptions> downloadedLevels;
}
