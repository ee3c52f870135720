/*
 * Shows a grid cell's two sprites by copying the glyph and glyphLine names onto the UISprites of
 * its "Glyph" and "GlyphLine" children.
 */
using UnityEngine;

public class GlyphCell : MonoBehaviour {
	//X and Y on the grid that this GameObject half should show
	public int floor;
	public Vector2 coordinates;
	
	//References to the two children in the prefab
	public string glyph; //E.G. game_design_puzzle_T_1
	public string glyphLine; //E.G. designTools_puzzle_tutorial_line_1
	private GameObject childGlyph;
	private GameObject childGlyphLine;
	private UISprite childGlyphSprite;
	private UISprite childGlyphLineSprite;
	
	void Awake() {
		childGlyph = gameObject.transform.Find("Glyph").gameObject;
		childGlyphLine = gameObject.transform.Find("GlyphLine").gameObject;
		childGlyphSprite = childGlyph.GetComponent<UISprite>();
		childGlyphLineSprite = childGlyphLine.GetComponent<UISprite>();
		
		updateDisplay();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Awake calls this once; after changing glyph or glyphLine later, call it again so the sprites
	/// update.
	/// </summary>
	public void updateDisplay() {
		childGlyphSprite.spriteName = glyph;
		childGlyphLineSprite.spriteName = glyphLine;
	}
}
