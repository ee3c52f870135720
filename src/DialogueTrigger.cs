/*
 * A story trigger that plays one conversation the first time the player walks into it. It brings
 * in the StoryModeIntro prefab, whose handlers animate the characters' hands during the
 * conversation, holds the player and hides the HUD while the conversation plays, then restores
 * both and lets the intro unlock whatever the conversation granted. The trigger's GUID is stored
 * in the save data, so a conversation already seen in the campaign does not play again. size is
 * the trigger area in world units, drawn as a gizmo.
 */
using UnityEngine;
using System.Collections;

public class DialogueTrigger : MonoBehaviour
{
	public string conversation;
	public Vector2 size = Vector2.one;

	bool triggered;

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, size);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (!triggered && col.gameObject.tag == "Player")
		{
			triggered = true;
			string guid = GetComponent<GUID>().ID;
			if (!GameSaveData.HasTriggeredDialogue(guid))
			{
				GameSaveData.AddToDialoguesTriggered(guid);
				StartCoroutine(PlayConversation());
			}
		}
	}

	IEnumerator PlayConversation()
	{
		ResourceRequest request = Resources.LoadAsync("Prefabs/Tutorial/StoryModeIntro");
		yield return request;

		GameObject storyModeIntro = Instantiate(request.asset) as GameObject;
		storyModeIntro.SetActive(true);

		PlayerMove.pauseMovement = true;
		GameHUD.manager.HideAll();

		yield return StartCoroutine(DialogueSystem.Play(conversation, this));

		PlayerMove.pauseMovement = false;
		GameHUD.manager.ShowAll();

		storyModeIntro.GetComponent<StoryModeIntro>().FinishedAllConversations();
		// The intro's own coroutines (hand animations, camera returns) get a moment to finish.
		Destroy(storyModeIntro, 4f);
	}
}
