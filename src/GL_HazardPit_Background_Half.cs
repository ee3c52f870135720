/*
 * Instantiates the half-size centre fill piece of a hazard liquid pit for the theme, ignoring the
 * variant.
 */
using System;
using UnityEngine;

public class GL_HazardPit_Background_Half : TilePiece
{
    public GL_HazardPit_Background_Half()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/hazard_liquid_half_tilecenter");

        // Returns null when this theme has no hazard_liquid_half_tilecenter prefab, so callers
        // must handle a missing piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Liquid_Background_Half";


        return pieceObject;
    }

}
