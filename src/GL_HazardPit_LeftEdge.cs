/*
 * Instantiates the theme's left edge piece of a hazard liquid pit, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_LeftEdge : TilePiece
{
    public GL_HazardPit_LeftEdge()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_left");

        // Returns null when this theme has no hazard_liquid_left prefab, so callers must handle a
        // missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_LeftEdge";


        return pieceObject;
    }

}
