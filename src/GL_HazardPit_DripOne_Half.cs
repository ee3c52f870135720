/*
 * Instantiates the half-size version of the first hazard liquid drip piece, ignoring the variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_DripOne_Half : TilePiece
{
    public GL_HazardPit_DripOne_Half()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_drip1_half");

        // Returns null when this theme has no hazard_liquid_drip1_half prefab, so callers must
        // handle a missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Drip1_Half";


        return pieceObject;
    }

}
