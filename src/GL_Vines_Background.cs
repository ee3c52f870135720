/*
 * Instantiates the vine background piece from the theme's vines_background prefab. The variant
 * argument is ignored and the sprite stays as authored.
 */
using System;
using UnityEngine;

public class GL_Vines_Background : TilePiece
{
    public GL_Vines_Background()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();

        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_background");

        // A missing vines_background prefab for the theme makes the result null.
        if (prefab == null)
            return null;        

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);

        pieceObject.name = "Vines_Background";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
