/*
 * Instantiates the theme's right vine piece as authored in its prefab. The variant argument plays
 * no part.
 */
using System;
using UnityEngine;

public class GL_Vines_Right : TilePiece
{
    public GL_Vines_Right()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
       
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_right");

        // Resources.Load gives null when the theme has no vines_right asset, and the method then
        // returns null.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Right";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }


}
