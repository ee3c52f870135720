/*
 * Base for pieces that build a tile GameObject from a variant and a theme.
 */
using UnityEngine;

public abstract class TilePiece
{
    public abstract GameObject Create(Variant variant, Theme theme);
}
