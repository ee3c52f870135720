/*
 * The drawn side of a world: its glyph sheets. GlyphSheetCallback is what the project hands back
 * with a glyph sheet taken for modification, to be called with that sheet once the edits are done.
 */
using System;
using System.Collections.Generic;

namespace HAN
{
	[Serializable]
	public class GlyphWorld
	{
		public delegate void GlyphSheetCallback(GlyphSheet glyphSheet);

		public List<GlyphSheet> glyphSheets = new List<GlyphSheet>();
	}
}
