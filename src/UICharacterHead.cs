/*
 * Shows a character head on an NGUI UISprite. Start applies the hero set before it runs,
 * SwitchStartHero maps a hero type to a sprite name, and SwitchCharacterString turns a character
 * name string, as found on world records, into a hero type. Unknown values in either method fall
 * back to Finn.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICharacterHead : MonoBehaviour {
    public HAN.HeroType hero;

    UISprite spriteHead;

    void Awake() {
        spriteHead = gameObject.GetComponent<UISprite>();
    }
    
    void Start() {
		SwitchStartHero(hero);
	}

	public void SwitchStartHero(HAN.HeroType hero) {
        // Fetches the sprite here too, so a call that arrives before this object's Awake still has
        // it.
        if (spriteHead == null)
        {
            spriteHead = gameObject.GetComponent<UISprite>();
        }

		switch(hero) {
			// NONE shows Finn's head, the same as the default.
			case HAN.HeroType.NONE:
            	spriteHead.spriteName = "character_head_finn";
				break;
			case HAN.HeroType.BMO:
            	spriteHead.spriteName = "character_head_bmo";
				break;
			case HAN.HeroType.Finn:
            	spriteHead.spriteName = "character_head_finn";
				break;
			// Fiona uses the combined fiona_cake sprite.
			case HAN.HeroType.Fiona:
            	spriteHead.spriteName = "character_head_fiona_cake";
				break;
			case HAN.HeroType.FlamePrincess:
				spriteHead.spriteName = "character_head_flame_princess";
				break;
			case HAN.HeroType.IceKing:
				spriteHead.spriteName = "character_head_ice_king";
				break;
			case HAN.HeroType.Jake:
				spriteHead.spriteName = "character_head_jake";
				break;
			case HAN.HeroType.Marceline:
				spriteHead.spriteName = "character_head_marceline";
				break;
			default:
				spriteHead.spriteName = "character_head_finn";
				break;
		}
	}

	public static HAN.HeroType SwitchCharacterString(string characterString) {
		// Matching is exact and case-sensitive, so "finn", null and "Marceline" all fall to the
		// default Finn. Marceline is reached only through a hero value set elsewhere.
		switch(characterString) {
			case "NONE":
				return HAN.HeroType.NONE;
			case "Finn":
				return HAN.HeroType.Finn;
			case "Jake":
				return HAN.HeroType.Jake;
			case "IceKing":
				return HAN.HeroType.IceKing;
			case "FlamePrincess":
				return HAN.HeroType.FlamePrincess;
			case "BMO":
				return HAN.HeroType.BMO;
			case "Fiona":
				return HAN.HeroType.Fiona;
			default:
				return HAN.HeroType.Finn;
		}
	}
}
