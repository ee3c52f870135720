/*
 * Registers its tag-in clip with Audio on Awake and stores a character through SetCharacter. On
 * Select it plays a pick sound and broadcasts itself as SwapInNew.
 */
using UnityEngine;

public class HotSwapPortrait : MonoBehaviour {
	public CharacterName characterName;
	public GameObject character;
	public AudioClip tagInSFX;
	
	public void Awake()
	{
		if(tagInSFX != null)
		{
			Audio.RegisterSoundEffect(tagInSFX.name, tagInSFX);
		}
	}
	
	public void SetCharacter( CharacterName name, GameObject characterObject ) {
		characterName = name;
		character = characterObject;
	}
	
	public void Select() {
		Audio.PlaySoundEffect("sfx_gui_charswap_pick");
		Messenger.Broadcast<object>( "SwapInNew", this );
	}
}
