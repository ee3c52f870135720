/*
 * Creates the right cross-hatch terrain piece with a colour-variant sprite. The Parallax theme
 * gets no piece at all, and a theme without this prefab also gives null, so callers must be ready
 * for a null result.
 */
using System;
using UnityEngine;

public class GL_RightCrossHatch : TilePiece
{
    public GL_RightCrossHatch()
    {

    }

    public override GameObject Create(Variant variant, Theme theme)
    {
        // This check comes before any resource load, so Parallax never loads or instantiates this
        // prefab.
        if (theme == Theme.Parallax)
            return null; 

        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/rightCrossHatch");

        // Resources.Load gives null when no asset exists at the path, and returning here keeps
        // Instantiate from being called with nothing.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "RightCrossHatch";
        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // For example, Color2 selects themeString + "_terrain_crosshatch_right_variant2", and
        // variants outside Color0 to Color5 keep the prefab's sprite.
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_crosshatch_right_variant5"); break;
        }
        return pieceObject;
    }

}
