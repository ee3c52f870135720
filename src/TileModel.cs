/*
 * Abstract base class for tile models, whose subclasses implement Build to assemble a tile under
 * the given root for a theme and variant.
 */
using UnityEngine;

public abstract class TileModel 
{
    public abstract GameObject Build(GameObject root, Theme theme, Variant variant);

    public PieceCreator PieceCreator
    {
        get;
        protected set;
    }
    public ColliderBuilder ColliderBuilder
    {      
        get;
        protected set;
    }
    /// <summary>
    /// Each model gets its own PieceCreator and ColliderBuilder, which subclasses can replace
    /// through the protected setters.
    /// </summary>
    public TileModel()
    {
        PieceCreator = new PieceCreator();
        ColliderBuilder = new ColliderBuilder();        
    }

}
