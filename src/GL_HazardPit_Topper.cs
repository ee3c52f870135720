/*
 * Instantiates the theme's hazard liquid top piece from its prefab, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_Topper : TilePiece
{
    public GL_HazardPit_Topper()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_top");

        // Returns null when this theme has no hazard_liquid_top prefab, so callers must handle a
        // missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Topper";


        return pieceObject;
    }

}
