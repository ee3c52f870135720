/*
 * Stand-in for 2D Toolkit's tk2dCameraResolutionOverride: how a tk2dCamera matches a screen
 * resolution and scales to it. It only keeps its settings. Only the members the game calls.
 */
using System;

[Serializable]
public class tk2dCameraResolutionOverride
{
	public enum MatchByType
	{
		Wildcard,
	}

	public enum AutoScaleMode
	{
		StretchToFit,
	}

	public string name;
	public MatchByType matchBy;
	public AutoScaleMode autoScaleMode;
}
