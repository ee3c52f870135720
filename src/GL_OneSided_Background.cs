/*
 * Creates the one-sided background piece from the theme's prefab. It returns null when the theme
 * has no such prefab. For themes other than Parallax it then swaps the tk2d sprite to the
 * requested colour variant.
 */
using System;
using UnityEngine;

public class GL_OneSided_Background : TilePiece
{
    public GL_OneSided_Background()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/oneSidedBackground");

        // A missing prefab for this theme ends creation with null before anything is instantiated.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "OneSidedBackground";

        // Parallax returns before the sprite lookup, so its prefab keeps its authored sprite
        // whatever variant was asked for.
        if (theme == Theme.Parallax)
            return pieceObject;         

        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // Each case appends its variant number to themeString + "_terrain_onesided_main_variant".
        // An unlisted variant leaves the sprite unchanged.
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_onesided_main_variant5"); break;
        }
        return pieceObject;
    }

}
