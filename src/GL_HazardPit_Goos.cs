/*
 * Instantiates the theme's hazard liquid goos piece from its prefab, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_Goos : TilePiece
{
    public GL_HazardPit_Goos()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_goos");

        // Returns null when this theme has no hazard_liquid_goos prefab, so callers must handle a
        // missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Goos";


        return pieceObject;
    }

}
