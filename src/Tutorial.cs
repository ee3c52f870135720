/*
 * The level editor's guided tutorial. It only keeps which step (Part) the user is on and shows
 * that step's hint; PPEditorGuideController reads currentPart every frame and unlocks the controls
 * the step needs, then calls NextPart when the user has done it. Parts run in the order declared,
 * NextPart after the last one returns to None, and SetTutorial jumps straight to a part.
 * DialogueIntro plays the editor's opening conversation. The tutorial has its own camera among
 * its children, which UI created during the tutorial anchors to. Awake makes this the single
 * manager, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;
using Prime31.Localization;

public class Tutorial : MonoBehaviour
{
	public enum Part
	{
		None,
		part_1_1,
		part_2_1,
		part_4_1,
		part_4_2,
		part_4_3,
		part_5_1,
		part_5_2,
		part_5_3,
		part_6_1,
		part_6_2,
		part_6_3,
		part_6_4,
		part_7_1,
		part_7_2,
		part_7_3,
		part_8_1,
		part_8_2,
		part_9_1,
		part_9_2,
		part_9_3,
		part_10_1,
		part_11_1,
		part_11_2,
		part_12_1,
		part_13_1,
		part_14_1,
		part_15_1,
		part_15_2,
		part_17_1,
		part_17_2,
		part_18_1,
		part_18_2,
		part_19_1,
		part_19_2,
		part_20_1,
		part_21_1,
		part_22_1,
		part_23_1,
		part_23_2,
		part_24_1,
		part_25_1,
		part_25_2,
		part_26_1,
		part_27_1,
		part_28_1,
		part_29_1,
		part_30_1,
	}

	public static Tutorial manager;

	[HideInInspector]
	public Camera tutorialCamera;

	public Part currentPart = Part.None;

	/// <summary>
	/// Shows the current part's hint, looked up in the localization with the part's name as key.
	/// Optional.
	/// </summary>
	public tk2dTextMesh partText;

	void Awake()
	{
		manager = this;
		tutorialCamera = GetComponentInChildren<Camera>();
	}

	void OnDestroy()
	{
		manager = null;
	}

	public void SetTutorial(Part part)
	{
		currentPart = part;
		ShowPart();
	}

	public void NextPart()
	{
		Part[] parts = (Part[])System.Enum.GetValues(typeof(Part));
		int index = System.Array.IndexOf(parts, currentPart) + 1;
		SetTutorial(index < parts.Length ? parts[index] : Part.None);
	}

	public IEnumerator DialogueIntro()
	{
		yield return StartCoroutine(DialogueSystem.Play("CreateIntroTutorial", this));
	}

	void ShowPart()
	{
		if (partText != null)
		{
			partText.text = currentPart == Part.None ? string.Empty : Language.Get(currentPart.ToString());
			partText.Commit();
		}
	}
}
