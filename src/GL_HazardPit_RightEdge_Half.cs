/*
 * Instantiates the half-size right edge piece of a hazard liquid pit for the theme, ignoring the
 * variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_RightEdge_Half : TilePiece
{
    public GL_HazardPit_RightEdge_Half()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_half_right");

        // Returns null when this theme has no hazard_liquid_half_right prefab, so callers must
        // handle a missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_RightEdge_Half";


        return pieceObject;
    }

}
