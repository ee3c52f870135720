/*
 * Creates the one-sided left edge piece and recolours it with the same stroke sprite names that
 * the right edge uses. The loaded prefab goes straight to Instantiate, and its tk2dSprite is
 * recoloured for every theme, Parallax included.
 */
using System;
using UnityEngine;

public class GL_OneSided_LeftEdge : TilePiece
{
    public GL_OneSided_LeftEdge()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        // For a theme named X the path is Prefabs/Environments/X/Segments/oneSidedLeftEdge.
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/oneSidedLeftEdge");
        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "OneSidedLeftEdge";


        // The prefab must carry a tk2dSprite, because every theme reaches the SetSprite switch
        // below.
        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // Color0 to Color5 map to stroke sprites variant0 to variant5. Any other variant keeps the
        // prefab's sprite.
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
