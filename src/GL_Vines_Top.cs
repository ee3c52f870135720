/*
 * Instantiates the theme's top vine piece without any recolouring, so the variant argument is
 * ignored.
 */
using System;
using UnityEngine;

public class GL_Vines_Top : TilePiece
{
    public GL_Vines_Top()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_top");

        // A theme without a vines_top prefab yields null rather than a piece.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Top";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
