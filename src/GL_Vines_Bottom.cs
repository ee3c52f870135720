/*
 * Instantiates the theme's bottom vine piece straight from its prefab. The variant is ignored and
 * no sprite is changed.
 */
using System;
using UnityEngine;

public class GL_Vines_Bottom : TilePiece
{
    public GL_Vines_Bottom()
    {

    }
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();        

        UnityEngine.Object prefab = Resources.Load("Prefabs/Environments/" + themeString + "/Segments/vines_bottom");

        // Themes without a vines_bottom prefab get null instead of an object.
        if (prefab == null)
            return null;

        GameObject pieceObject = (GameObject)GameObject.Instantiate(prefab);
        pieceObject.name = "Vines_Bottom";

        if (theme == Theme.Parallax)
            return pieceObject;         

        return pieceObject;
    }

}
