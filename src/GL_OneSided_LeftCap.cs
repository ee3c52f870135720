/*
 * Creates the one-sided left cap piece for a theme and sets its tk2d sprite to the left-cap colour
 * variant. Every theme, Parallax included, goes through the same load, clone and recolour steps.
 */
using System;
using UnityEngine;

public class GL_OneSided_LeftCap : TilePiece
{
    public GL_OneSided_LeftCap()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        // For a theme named X, the prefab is read from
        // Prefabs/Environments/X/Segments/oneSidedLeftCap.
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/oneSidedLeftCap");
        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "OneSidedLeftCap";


        // The sprite lookup runs for all themes, so each theme's oneSidedLeftCap prefab needs a
        // tk2dSprite component.
        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // For example, Color3 selects themeString + "_terrain_onesided_cap_left_variant3", and
        // unlisted variants leave the sprite as authored.
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_left_variant5"); break;
        }
        return pieceObject;
    }

}
