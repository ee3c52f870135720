/*
 * Loads theme-specific tile prefabs from Resources, places them where existing tiles stand, and
 * keeps each created object in a list so RemoveCurrentTheme can destroy the whole set. ChangeTheme
 * routes terrain tiles to SetTerrainTheme and hazard tiles to SetHazardTheme. Each of these builds
 * a Resources path from the requested theme and classification, instantiates the prefab at the
 * given position and records it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemeGuide : ScriptableObject
{
    [SerializeField]
    private Variant variant;
    [SerializeField]
    private Theme theme = Theme.None;
    [SerializeField]
    private List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Selects the appropriate prefab for the theme change requested.
    /// </summary>
    /// <param name="theme">Theme to change to.</param>
    /// <param name="classification">Classification of object.</param>
    /// <param name="type">Type to change to.</param>
    /// <param name="position">Position of object being replaced.</param>
    public void ChangeTheme(Theme theme, Variant variant, TileClassification classification, TileType type, Vector3 position)
    {
        // Tile types other than Terrain and Hazard fall through the switch and create nothing.
        switch(type)
        {
            case TileType.Terrain:
                this.SetTerrainTheme(theme, variant, classification, position);
                break;
            case TileType.Hazard:
                this.SetHazardTheme(theme, classification, position);
                break;
        }
    }

    /// <summary>
    /// Removes current rendered theme.
    /// </summary>
    public void RemoveCurrentTheme()
    {
        // Destroy takes effect at the end of the frame, so these objects still exist for the rest
        // of the current frame.
        for(int i = 0; i < this.objects.Count; i++)
            GameObject.Destroy(this.objects[i]);
    }

    /// <summary>
    /// Changes the type of a terrain tile.
    /// </summary>
    /// <param name="theme">Theme to change to.</param>
    /// <param name="classification">Terrain tile classification.</param>
    /// <param name="position">Position of tile being replaced.</param>
    private void SetTerrainTheme(Theme theme, Variant variant, TileClassification classification, Vector3 position)
    {
        // The byte cast puts the variant into the path as its number, while theme and
        // classification appear by enum name; for example, a variant value of 3 gives the folder
        // "3".
        var path = "Prefabs/Environments/" + theme + "/Terrain/" + (byte)variant + "/" + classification;

        var tile = Object.Instantiate(Resources.Load(path)) as GameObject;
        tile.transform.position = position;

        // Only objects recorded here are destroyed by RemoveCurrentTheme; tiles created any other
        // way are untouched by it.
        this.objects.Add(tile);
    }

    /// <summary>
    /// Changes the type of a hazard tile.
    /// </summary>
    /// <param name="theme">Theme to change to.</param>
    /// <param name="classification">Hazard tile classification.</param>
    /// <param name="position">Position of tile being replaced.</param>
    private void SetHazardTheme(Theme theme, TileClassification classification, Vector3 position)
    {
        // Hazard paths have no variant folder, so every variant of a theme shares one prefab per
        // classification.
        var path = "Prefabs/Environments/" + theme + "/Hazards/" + classification;

        var tile = Object.Instantiate(Resources.Load(path)) as GameObject;
        tile.transform.position = position;

        this.objects.Add(tile);
    }
}
