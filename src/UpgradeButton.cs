/*
 * Buys the next upgrade for one character from a shop button after the player confirms in a
 * pop-up. A click hides the coin display and opens the confirmation window. On confirmation the
 * button checks CanAfford, charges costAmount, raises the character's level, asks
 * parentCharacterUpgrade to refresh and plays a random unlock sound. A decline or a successful
 * purchase restores the coin display. costAmount, the text meshes and parentCharacterUpgrade are
 * assigned from outside and must be set before the button is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Holds the sounds for each character, and one is picked at random per purchase. Marcelene and
    /// FionaCake each hold a single empty entry.
    /// </summary>
    static Dictionary<CharacterName, string[]> unlockSoundNames = new Dictionary<CharacterName, string[]>
    {
        {CharacterName.Finn, new string[]{ "sfx_character_finn_upgradeunlocked1", "sfx_character_finn_upgradeunlocked2" }},
        {CharacterName.Jake, new string[]{ "sfx_character_jake_upgradeunlocked1", "sfx_character_jake_upgradeunlocked2" }},
        {CharacterName.IceKing, new string[]{ "sfx_character_iceking_upgradeunlocked1", "sfx_character_iceking_upgradeunlocked2", "sfx_character_iceking_upgradeunlocked3" }},
        {CharacterName.BMO, new string[]{ "sfx_character_bmo_upgradeunlocked1", "sfx_character_bmo_upgradeunlocked2" }},
        {CharacterName.FlamePrincess, new string[]{ "sfx_character_flameprincess_upgradeunlocked1" }},
        {CharacterName.Marcelene, new string[]{ string.Empty }},
        {CharacterName.FionaCake, new string[]{ string.Empty }},
    };
    
    public tk2dTextMesh unlockedText;
    public tk2dTextMesh lockedTextCurrent;
    public tk2dTextMesh costText;
    public int costAmount;
    public GameObject unlockedGroup;
    public GameObject lockedGroup;
    public GameObject lockedGroupCurrent;
    public CharacterName character;

    public tk2dUIItem uiItem;
    
    [HideInInspector]
    public CharacterUpgrade parentCharacterUpgrade;
    
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler while the button
    /// is active, so disabling and re-enabling it does not stack duplicate purchases.
    /// </summary>
    void OnEnable()
    {
        // Register OnClick event.
        uiItem.OnClick += OnClick;
    }

    void OnDisable()
    {
        // Un-Register OnClick event.
        uiItem.OnClick -= OnClick;
    }

    void OnClick()
    {
        // Remove coin display!
        if(TitleScreenBook.manager != null)
        {
            TitleScreenBook.manager.HideCoinAmount();
        }
        
        // Pop up confirmation box for purchasing this upgrade, before applying it.
        GameObject popUp = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
        // The callback runs later, when the pop-up answers. The texts shown come from
        // lockedTextCurrent and costText as they read now, but costAmount is read when the player
        // confirms.
        popUp.GetComponent<MessagePopUp>().PopUpgradeCharacter(Language.Get("UPGRADE_MY_STUFF", "TITLE, STORY, GAMEPLAY"), lockedTextCurrent.text, costText.text, character, (bool confirmed) => {
            // Confirmed, Upgrade this character!
            if(confirmed)
            {
                // Make sure we can affor it...
                if(Unlocks.CanAfford(costAmount))
                {
                    // Pay the coins.
                    Unlocks.RemoveCoinsFromBank(costAmount);
                    
                    // Increment character level.
                    Unlocks.IncreaseLevelForCharacter(character);
                    
                    // Refresh the list.
                    parentCharacterUpgrade.RefreshUpgradeButtons();
                    
                    // Play unlock sound.
                    PlayUnlockSound(character);
                    
                    // Restore coin display.
                    if(TitleScreenBook.manager != null)
                    {
                        TitleScreenBook.manager.ShowCoinAmount();
                    }
                }
                else
                {
                    // Show not enough coins screen.
                    GameObject popUp2 = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
                    popUp2.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
                }
            }
            else
            {
                // Declined, restore coin display.
                Debug.Log("Cancel Upgrade");
                
                if(TitleScreenBook.manager != null)
                {
                    TitleScreenBook.manager.ShowCoinAmount();
                }
            }
        });
    }

    private void PlayUnlockSound(CharacterName name)
    {
        if(unlockSoundNames.ContainsKey(name))
        {
            string[] soundEffectNames = unlockSoundNames[name];
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
            // Length-1, and a single-entry array always gives index 0.
            Audio.PlaySoundEffect(soundEffectNames[Random.Range(0, soundEffectNames.Length)]);
        }
    }
}
