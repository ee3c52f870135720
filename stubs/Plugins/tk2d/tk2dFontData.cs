/*
 * Stand-in for 2D Toolkit's tk2dFontData: a font that text meshes draw with. No glyphs are kept,
 * since nothing is drawn; the game only passes fonts around.
 */
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
