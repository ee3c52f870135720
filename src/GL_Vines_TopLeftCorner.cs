/*
 * Instantiates the top-left vine corner piece from the theme's prefab. No colour variant is
 * applied, so all variants give the same object.
 */
using System;
using UnityEngine;

public class GL_Vines_TopLeftCorner : TilePiece
{
    public GL_Vines_TopLeftCorner()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();        

        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_topLeftCorner");

        // Themes lacking a vines_topLeftCorner prefab return null to the caller.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Top_Left_Corner";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
