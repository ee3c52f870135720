/*
 * Runs a checkpoint. When a player touches it, the visit is saved under the parent's GUID, every
 * character is healed, checkpoint sounds play, a flag animation runs and the checkpoint window is
 * loaded under the HUD. CheckPointWindow.isOpen is set before the async load, so further touches
 * do nothing until the window clears it. Activate picks the idle or flag animation from the saved
 * visits.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class CheckPoint : MonoBehaviour {
	bool isActivated = false;
	public AEAnimationControllerTk2dNew animController;
	/// <summary>
	/// When set, the next trigger on any checkpoint only records the visit and clears the flag,
	/// with no healing and no window; any collider consumes it, not only a Player.
	/// </summary>
	public static bool ignoreFirstTouch = false;
	
	/// <summary>
	/// Voice clips per character; a character without an entry hears only the shared stage sound.
	/// </summary>
	private static Dictionary<CharacterName, string [] > checkpointClipNames = new Dictionary<CharacterName, string[]>() {
		{ CharacterName.Finn,			new string [] { "sfx_character_finn_checkpoint1",		"sfx_character_finn_checkpoint2" } }, 
		{ CharacterName.Jake,			new string [] { "sfx_character_jake_checkpoint1",		"sfx_character_jake_checkpoint2" } },
		{ CharacterName.IceKing,		new string [] { "sfx_character_iceking_checkpoint1",	"sfx_character_iceking_checkpoint2" } },
		{ CharacterName.BMO,			new string [] { "sfx_character_bmo_checkpoint1",		"sfx_character_bmo_checkpoint2" } },
		{ CharacterName.FlamePrincess,	new string [] { "sfx_character_flameprincess_checkpoint1" } },
	};

	void OnEnable()
	{
		ObjectLookup.manager.RegisterObject( this );
	}

	void OnDisable()
	{
		ObjectLookup.manager.UnRegisterObject( this );
	}

	/// <summary>
	/// Visits are looked up by the parent's GUID component ID. The visited branch leaves
	/// isActivated unchanged, so the first touch still takes the not-activated path.
	/// </summary>
	public void Activate ()
	{
		string guid = string.Empty;
		if(this.transform.parent.gameObject.GetComponent<GUID>() != null) {
			guid = this.transform.parent.gameObject.GetComponent<GUID>().ID;
		}
		
		if(!GameSaveData.HasVisitedCheckPoint( guid ) ) {
			if (animController != null) {		
				animController.Play("IdleNoFlag", false, true, false);
			}
			
			isActivated = false;
		} else {
			if (animController != null) {		
				StartCoroutine (PlayAnims ("ActivateNoFlag", "IdleWithFlag"));
			}
		}
	}

	void HealPlayers ()
	{
		BadServiceLocator.GetPlayerInfo().CheckUnlockedCharacters();

		GameHUD.manager.PlayHeartsAnimation();
		// Every character in the list is restored to its maximum hit points and marked alive, so
		// downed characters are revived too.
		foreach(GameObject p in BadServiceLocator.GetPlayerInfo().GetCharacterList().Values ) {
			p.GetComponent<Health>().Restore((int)p.GetComponent<Health>().MaximumHitPoints);
			p.GetComponent<Health>().IsAlive = true;
		}
	}

	IEnumerator ShowCheckPointWindow() {

		ResourceRequest request = Resources.LoadAsync("Prefabs/GUI/Checkity-Checkpoint_Window");
		yield return request;
		GameObject checkPointWindow = Instantiate(request.asset) as GameObject;
		checkPointWindow.transform.parent = GameHUD.manager.uiCameraCenter.transform;
		checkPointWindow.transform.localPosition = new Vector3(0, 0, 2);
	}

	void OnTriggerEnter2D (Collider2D collider2D) {
		if(CheckPointWindow.isOpen) 
			return;
		
		if(ignoreFirstTouch) {
			if(this.transform.parent.gameObject.GetComponent<GUID>() != null) {
				string guid = this.transform.parent.gameObject.GetComponent<GUID>().ID;
				GameSaveData.AddToCheckPointVisits( guid );
			}
			ignoreFirstTouch = false;
			return;
		}
		
		// A touch after activation plays the flag-raising animation; the first touch plays the
		// plain activation and sets isActivated. Both paths heal, play sounds and open the window.
		if (isActivated && collider2D.gameObject.tag == "Player")
		{
			//play an anim to create a flag
			if (animController != null) {				
				StartCoroutine (PlayAnims ("ActivateWithFlag", "IdleWithFlag"));
			}

			//if the guid exists, this this check point is visted
			string guid = string.Empty;
			if(this.transform.parent.gameObject.GetComponent<GUID>() != null) {
				guid = this.transform.parent.gameObject.GetComponent<GUID>().ID;
				GameSaveData.AddToCheckPointVisits( guid );
			}
			
			HealPlayers();
			OnPlayerPass(collider2D.gameObject.GetComponent<CharacterActor>().characterName);
			
			CheckPointWindow.isOpen = true;
			StartCoroutine ("ShowCheckPointWindow");
		} 
		else if (collider2D.gameObject.tag == "Player")
		{
			//if the guid exists, this this check point is visted
			string guid = string.Empty;
			if(this.transform.parent.gameObject.GetComponent<GUID>() != null) {
				guid = this.transform.parent.gameObject.GetComponent<GUID>().ID;
				GameSaveData.AddToCheckPointVisits( guid );
			}

			isActivated = true;
			
			HealPlayers();
			OnPlayerPass(collider2D.gameObject.GetComponent<CharacterActor>().characterName);
			
			if (animController != null) {
				StartCoroutine (PlayAnims ("ActivateNoFlag", "IdleWithFlag"));
			}


			CheckPointWindow.isOpen = true;
			StartCoroutine ("ShowCheckPointWindow");
		}
	}
	
	void OnPlayerPass (CharacterName name)
	{
		Audio.PlaySoundEffect( "sfx_stage_checkpoint" );
		
		// Random.Range with ints excludes its upper bound, so the index runs from 0 to Length - 1,
		// and a one-clip array always plays its only clip.
		if( checkpointClipNames.ContainsKey(name) ) {
			
			//get the array of clip names for this character
			string [] clipNames = checkpointClipNames[name];
	
			//randomly play one clip
			Audio.PlaySoundEffect(clipNames[ UnityEngine.Random.Range(0, clipNames.Length) ]);
		}
	}
	
	/// <summary>
	/// Plays anim1, waits frame by frame until the controller reports that clip has finished, then
	/// plays anim2.
	/// </summary>
	public IEnumerator PlayAnims (string anim1, string anim2)
	{
		animController.Play (anim1, false, true, false);
		
		while (animController.IsClipPlaying (anim1))
		{
			yield return null;
		}
		
		animController.Play (anim2, false, true, false);
	}
}
