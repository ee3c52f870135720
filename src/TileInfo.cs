/*
 * Stores a tile's classification, variant and theme for other code to read; the tree generator,
 * for one, uses the theme to pick segments. It also tests whether a collider on the HiddenTile
 * layer lies within one tile length in any of the four axis directions. ExecuteInEditMode makes
 * the component run in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileInfo : MonoBehaviour
{
    [SerializeField]
    private TileClassification classification;
    [SerializeField]
    private Variant variant;
    [SerializeField]
    private Theme worldAssociation = Theme.None;

    /// <summary>
    /// Gets or sets the classification of this tile.
    /// </summary>
    public TileClassification Classification
    {
        get
        {
            return this.classification;
        }
        set
        {
            this.classification = value;
        }
    }

    /// <summary>
    /// Gets or sets the world association.
    /// </summary>
    public Theme WorldAssociation
    {
        get
        {
            return this.worldAssociation;
        }
        set
        {
            this.worldAssociation = value;
        }
    }

    /// <summary>
    /// Gets or sets the variant of each tile.
    /// </summary>
    public Variant Variant
    {
        get
        {
            return this.variant;
        }
        set
        {
            this.variant = value;
        }
    }

    public bool HasAdjacentHiddenTile()
    {
        var origin = new Vector2(this.transform.position.x, this.transform.position.y);
        var hasAdjacentHidden = false;

        // Each linecast runs from the transform position out one Game.TILE_SIZE. The mask 1 <<
        // layer index limits hits to the HiddenTile layer, so ordinary tiles and other objects are
        // ignored.
        var cUp = Physics2D.LinecastAll(origin, origin + (Vector2.up * Game.TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
        var cRight = Physics2D.LinecastAll(origin, origin + (Vector2.right * Game.TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
        var cDown = Physics2D.LinecastAll(origin, origin + -(Vector2.up * Game.TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
        var cLeft = Physics2D.LinecastAll(origin, origin + -(Vector2.right * Game.TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));

        // A hit in any one direction is enough; diagonal neighbours are never tested because only
        // the four axis directions are cast.
        if(cUp.Length > 0 || cRight.Length > 0 || cDown.Length > 0 || cLeft.Length > 0)
            hasAdjacentHidden = true;

        return hasAdjacentHidden;
    }
}
