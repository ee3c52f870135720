/*
 * Stand-in for the After Effects importer's AEClipTemplate: a named clip of an animation
 * controller and the animation that plays it. Only the members the game calls.
 */
using System;

[Serializable]
public class AEClipTemplate
{
	public string name;
	public AfterEffectAnimation anim;
}
