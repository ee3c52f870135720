/*
 * Plays the story conversations. Play(name) is a coroutine: it reads the conversation's items
 * from the text asset Resources/Dialogue/<name> (JSON: {"items":[{"id", "character",
 * "otherCharacter", "handAnimationName", "otherHandAnimationName", "text"}]}) and shows them one at
 * a time in a speech bubble, the left one for Finn and Jake, the right one for everyone else.
 * For each item it raises ProgressedItem when the line appears and ProgressedItemAfter once the
 * player taps it away; after the last item it hides the bubbles, raises EndConversation with that
 * item and returns once pausedEnding is clear. Outside scripts steer it through static flags:
 * paused holds everything, pausedStart holds the next line from appearing, pausedDialogue ignores
 * taps, pausedEnding holds the end, and dialogueDelay makes the current line wait that many
 * seconds before a tap counts (it is used once and reset).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Prime31.Localization;

public static class DialogueSystem
{
	public delegate void ConversationItemHandler(ConversationItem convoItem);

	public static event ConversationItemHandler ProgressedItem;
	public static event ConversationItemHandler ProgressedItemAfter;
	public static event ConversationItemHandler EndConversation;

	/// <summary>
	/// Name passed to the Play call running now, or the last one that ran.
	/// </summary>
	public static string currentConversationName = string.Empty;

	public static bool paused;
	public static bool pausedStart;
	public static bool pausedDialogue;
	public static bool pausedEnding;

	/// <summary>
	/// Set when the bubbles were already played out by hand, so the next line's change of speaker
	/// side does not play the old bubble's outro again. Cleared when that line shows.
	/// </summary>
	public static bool ignoreSwitchOutro;

	public static float dialogueDelay;

	static GameObject leftBubble;
	static GameObject rightBubble;

	/// <summary>
	/// Runs the named conversation on the caller's coroutine. A conversation with no asset or no
	/// items logs a warning and ends at once without raising any event.
	/// </summary>
	public static IEnumerator Play(string conversationName, MonoBehaviour caller)
	{
		currentConversationName = conversationName;

		List<ConversationItem> items = LoadConversation(conversationName);
		if (items.Count == 0)
		{
			Debug.LogWarning("Conversation " + conversationName + " has no items.", caller);
			yield break;
		}

		GameObject lastBubble = null;
		for (int i = 0; i < items.Count; i++)
		{
			ConversationItem item = items[i];

			while (paused || pausedStart)
			{
				yield return null;
			}

			GameObject bubble = BubbleFor(item.character);
			// A change of speaker side plays the previous bubble out, unless that was done already.
			if (lastBubble != null && lastBubble != bubble && !ignoreSwitchOutro)
			{
				lastBubble.SetActive(false);
			}
			ignoreSwitchOutro = false;
			ShowLine(bubble, item);
			lastBubble = bubble;

			if (ProgressedItem != null)
			{
				ProgressedItem(item);
			}

			if (dialogueDelay > 0f)
			{
				float delay = dialogueDelay;
				dialogueDelay = 0f;
				yield return new WaitForSeconds(delay);
			}

			// The tap that shows a line must not also dismiss it, so the check starts a frame later.
			do
			{
				yield return null;
			}
			while (paused || pausedDialogue || !Tapped());

			if (ProgressedItemAfter != null)
			{
				ProgressedItemAfter(item);
			}
		}

		PlayBubbleOutros();

		if (EndConversation != null)
		{
			EndConversation(items[items.Count - 1]);
		}

		while (pausedEnding)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Plays both bubbles out (hides them).
	/// </summary>
	public static void PlayBubbleOutros()
	{
		if (leftBubble != null)
		{
			leftBubble.SetActive(false);
		}
		HideRightBubble();
	}

	public static void HideRightBubble()
	{
		if (rightBubble != null)
		{
			rightBubble.SetActive(false);
		}
	}

	static List<ConversationItem> LoadConversation(string conversationName)
	{
		List<ConversationItem> items = new List<ConversationItem>();
		TextAsset asset = Resources.Load<TextAsset>("Dialogue/" + conversationName);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return items;
		}

		JSONArray array = JSON.Parse(asset.text)["items"].AsArray;
		for (int i = 0; i < array.Count; i++)
		{
			items.Add(new ConversationItem(array[i]));
		}
		return items;
	}

	/// <summary>
	/// The heroes speak from the left bubble, the other characters from the right one. Bubbles are
	/// created on first use in each scene.
	/// </summary>
	static GameObject BubbleFor(ConversationCharacter character)
	{
		if (character == ConversationCharacter.Finn || character == ConversationCharacter.Jake)
		{
			if (leftBubble == null)
			{
				leftBubble = Object.Instantiate(Resources.Load("Prefabs/Dialogue/DialogueBubbleLeft")) as GameObject;
			}
			return leftBubble;
		}

		if (rightBubble == null)
		{
			rightBubble = Object.Instantiate(Resources.Load("Prefabs/Dialogue/DialogueBubbleRight")) as GameObject;
		}
		return rightBubble;
	}

	static void ShowLine(GameObject bubble, ConversationItem item)
	{
		bubble.SetActive(true);
		tk2dTextMesh textMesh = bubble.GetComponentInChildren<tk2dTextMesh>();
		if (textMesh != null)
		{
			textMesh.text = Language.Get(item.text);
			textMesh.Commit();
		}
	}

	static bool Tapped()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began)
			{
				return true;
			}
		}
		return false;
	}
}
