/*
 * Instantiates the theme's left vine piece straight from its prefab. No colour variant is applied
 * to it.
 */
using System;
using UnityEngine;

public class GL_Vines_Left : TilePiece
{
    public GL_Vines_Left()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();
        
        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_left");

        // If the theme has no vines_left prefab, the method returns null before anything is
        // instantiated.
        if (prefab == null)
            return null;
        
        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Left";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
