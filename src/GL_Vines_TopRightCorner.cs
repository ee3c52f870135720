/*
 * Instantiates the top-right vine corner piece from the theme's prefab. The variant argument does
 * not change the result.
 */
using System;
using UnityEngine;

public class GL_Vines_TopRightCorner : TilePiece
{
    public GL_Vines_TopRightCorner()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();

        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_topRightCorner");

        // Themes lacking a vines_topRightCorner prefab return null to the caller.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Top_Right_Corner";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
