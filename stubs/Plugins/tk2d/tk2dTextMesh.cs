/*
 * Stand-in for 2D Toolkit's tk2dTextMesh: a text label. It keeps its text, font, colour, scale,
 * anchor and layout settings; nothing is drawn, so Commit has nothing to push. Only the members
 * the game calls.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public tk2dFontData font;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public TextAnchor anchor = TextAnchor.LowerLeft;
	public int wordWrapWidth;
	public float Spacing;
	public float LineSpacing;

	public int NumTotalCharacters()
	{
		return text != null ? text.Length : 0;
	}

	public void Commit()
	{
	}
}
