/*
 * One line of a conversation: its id within the conversation (item_0, item_1, ...), the speaking
 * character and the other character on screen, the hand animation each of them plays while the
 * line shows ("Empty" or an empty string for none), and the localization key of the spoken text.
 * DialogueSystem builds the items from a conversation's JSON text asset.
 */
using UnityEngine;
using SimpleJSON;

public class ConversationItem
{
	public string id = string.Empty;
	public ConversationCharacter character;
	public ConversationCharacter otherCharacter;
	public string handAnimationName = string.Empty;
	public string otherHandAnimationName = string.Empty;
	public string text = string.Empty;

	/// <summary>
	/// Reads one entry of a conversation's "items" array. Character names are the
	/// ConversationCharacter member names; a missing string field stays empty.
	/// </summary>
	public ConversationItem(JSONNode node)
	{
		id = node["id"].Value;
		character = (ConversationCharacter)System.Enum.Parse(typeof(ConversationCharacter), node["character"].Value);
		otherCharacter = (ConversationCharacter)System.Enum.Parse(typeof(ConversationCharacter), node["otherCharacter"].Value);
		handAnimationName = node["handAnimationName"].Value;
		otherHandAnimationName = node["otherHandAnimationName"].Value;
		text = node["text"].Value;
	}
}
