/*
 * Creates the one-sided right edge piece for a theme and recolours it with the one-sided stroke
 * sprite of the chosen variant. The left edge piece uses the same stroke sprite names, so both
 * edges share one set of sprites per theme.
 */
using System;
using UnityEngine;

public class GL_OneSided_RightEdge : TilePiece
{
    public GL_OneSided_RightEdge()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/oneSidedRightEdge");

        // When the theme has no oneSidedRightEdge prefab, the result is null and nothing is
        // instantiated.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "OneSidedRightEdge";

        // The Parallax theme skips recolouring and keeps the sprite set in its prefab.
        if (theme == Theme.Parallax)
            return pieceObject;         

        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // The sprite names here end in the variant number, for example Color1 gives themeString +
        // "_terrain_onesided_stroke_variant1".
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_onesided_stroke_variant5"); break;
        }
        return pieceObject;
    }

}
