/*
 * Instantiates the right small cap terrain piece for a theme and recolours its tk2d sprite to one
 * of six colour variants. Both the prefab path and the sprite name are built from the theme enum's
 * name, so each theme's prefab folder and sprite names must follow that pattern.
 */
using UnityEngine;

public class GL_RightSmallCap : TilePiece
{
    public GL_RightSmallCap()
    {
        
    }    
    public override GameObject Create(Variant variant, Theme theme)
    {
        string themeString = theme.ToString();

        // For a theme named X this loads Prefabs/Environments/X/Segments/rightSmallCap, clones it
        // into the scene and then renames the clone.
        GameObject pieceObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Environments/" + themeString + "/Segments/rightSmallCap"));
        pieceObject.name = "RightSmallCap";
        tk2dSprite sprite = pieceObject.GetComponent<tk2dSprite>();

        // Any variant other than Color0 to Color5 matches no case and keeps the prefab's own
        // sprite.
        switch (variant)
        {
            case Variant.Color0:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant0"); break;
            case Variant.Color1:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant1"); break;
            case Variant.Color2:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant2"); break;
            case Variant.Color3:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant3"); break;
            case Variant.Color4:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant4"); break;
            case Variant.Color5:
                sprite.SetSprite(themeString + "_terrain_smallcap_right_variant5"); break;
        }
        return pieceObject;
    }

}
