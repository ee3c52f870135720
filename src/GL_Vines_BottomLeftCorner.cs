/*
 * Instantiates the bottom-left vine corner piece from the theme's prefab. The sprite stays as
 * authored for every variant.
 */
using System;
using UnityEngine;

public class GL_Vines_BottomLeftCorner : TilePiece
{
    public GL_Vines_BottomLeftCorner()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();

        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_bottomLeftCorner");

        // When the theme has no vines_bottomLeftCorner prefab, the result is null.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Bottom_Left_Corner";

        if (theme == Theme.Parallax)
            return pieceObject;

        return pieceObject;
    }

}
