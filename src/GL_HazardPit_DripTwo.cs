/*
 * Instantiates the theme's second hazard liquid drip piece as authored, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_DripTwo : TilePiece
{
    public GL_HazardPit_DripTwo()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_drip2");

        // Returns null when this theme has no hazard_liquid_drip2 prefab, so callers must handle a
        // missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Drip2";


        return pieceObject;
    }

}
