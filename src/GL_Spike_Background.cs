/*
 * Loads the theme's spike_Background segment prefab from Resources and instantiates it. When that
 * theme has no such prefab it logs a warning and returns null; variant is not used.
 */
using UnityEngine;

public class GL_Spike_Background : TilePiece
{
    public override GameObject Create(Variant variant, Theme theme)
    {
        // Create the obj they want.
        string prefabPath = theme.ToString();
        Object pieceObject = Resources.Load("Prefabs/Environments/" + prefabPath + "/Segments/spike_Background");

        if (pieceObject == null)
        {
            Debug.LogWarning("Could not find " + "Prefabs/Environments/" + prefabPath + "/Segments/spike_Background" + " segment.");
            Debug.LogWarning("Piece will not appear on model.");
            return null;
        }

        // Instantiate model.
        GameObject p = Object.Instantiate(pieceObject) as GameObject;
        // Renaming drops the (Clone) suffix that Instantiate adds.
        p.name = "Spike_Background";

        return p;
    }
}
