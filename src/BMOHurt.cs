/*
 * Keeps the inherited hurt behaviour and swaps its hurt-clip list for three BMO hurt sounds.
 */
using UnityEngine;

public class BMOHurt : JakeHurt {

    public BMOHurt(Actor actor, Vector2 extraKnockback) : base(actor, extraKnockback) {
        hurtClipNames = new string[] { "sfx_character_bmo_hurt1",
                                       "sfx_character_bmo_hurt2",
                                       "sfx_character_bmo_hurt3" };
    }
}
