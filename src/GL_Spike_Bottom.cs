/*
 * Loads the theme's spike_Bottom segment prefab from Resources and instantiates it. When that
 * theme has no such prefab it logs a warning and returns null; variant is ignored.
 */
using UnityEngine;

public class GL_Spike_Bottom : TilePiece
{
    public override GameObject Create(Variant variant, Theme theme)
    {
        // Create the obj they want.
        string prefabPath = theme.ToString();
        Object pieceObject = Resources.Load("Prefabs/Environments/" + prefabPath + "/Segments/spike_Bottom");

        if (pieceObject == null)
        {
            Debug.LogWarning("Could not find " + "Prefabs/Environments/" + prefabPath + "/Segments/spike_Bottom" + " segment.");
            Debug.LogWarning("Piece will not appear on model.");
            return null;
        }

        // Instantiate model.
        GameObject p = Object.Instantiate(pieceObject) as GameObject;
        // Renaming replaces the (Clone) name that Instantiate gives.
        p.name = "Spike_Bottom";

        return p;
    }
}
