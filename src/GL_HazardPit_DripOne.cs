/*
 * Instantiates the theme's first hazard liquid drip piece as authored, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_DripOne : TilePiece
{
    public GL_HazardPit_DripOne()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_drip1");

        // Returns null when this theme has no hazard_liquid_drip1 prefab, so callers must handle a
        // missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Drip1";


        return pieceObject;
    }
   
}
