/*
 * Creates the one-sided right cap piece for a theme. Order matters here: load the prefab, stop
 * with null if it is missing, clone and name it, and only for themes other than Parallax recolour
 * its tk2d sprite to the chosen variant.
 */
using System;
using UnityEngine;

public class GL_OneSided_RightCap : TilePiece
{
    public GL_OneSided_RightCap()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {

        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/oneSidedRightCap");

        // Resources.Load returns null for a path with no asset, so themes lacking this prefab
        // yield null to the caller.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "OneSidedRightCap";

        // Parallax clones are returned untouched, so the variant argument has no effect for that
        // theme.
        if (theme == Theme.Parallax)
            return pieceObject;         

        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // For example, Color4 sets themeString + "_terrain_onesided_cap_right_variant4", and any
        // variant outside the six cases keeps the prefab's sprite.
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_onesided_cap_right_variant5"); break;
        }
        return pieceObject;
    }

}
