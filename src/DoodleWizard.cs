/*
 * The doodle wizard puppet of the story cutscenes (not the boss fighter, which is
 * DoodleWizardAIActor). StoryModeIntro drives it: it plays clips on animController directly, shows
 * appearParticleSystem when the wizard pops in, calls PlayAnimation for one-off clips and waits on
 * PlayDraw while the wizard draws a boss into the level.
 */
using UnityEngine;
using System.Collections;

public class DoodleWizard : MonoBehaviour
{
	/// <summary>
	/// Taken from the children in Awake.
	/// </summary>
	[HideInInspector]
	public AEAnimationControllerTk2d animController;

	public ParticleSystem appearParticleSystem;

	void Awake()
	{
		animController = GetComponentInChildren<AEAnimationControllerTk2d>();
	}

	/// <summary>
	/// Plays the clip from its start, dropping any queued clips.
	/// </summary>
	public void PlayAnimation(string clipName)
	{
		animController.Play(clipName, true, true, true);
	}

	/// <summary>
	/// Plays the Draw clip with Idle queued behind it and finishes when Draw has stopped playing.
	/// </summary>
	public IEnumerator PlayDraw()
	{
		animController.Play("Draw", true, true, true);
		animController.AddToQueue("Idle", false, true);
		while (animController.IsClipPlaying("Draw"))
		{
			yield return null;
		}
	}
}
