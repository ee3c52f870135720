/*
 * A sheet as drawn: its id, how it was made (SheetMode), its glyph grid and where its top-left
 * cell is placed on the world map (placedOrigin, in cells). The level sheet of the same id is
 * built from it. enumerateAllCaratGlyphs calls back for every cell holding a caret
 * glyph (160 up, 176 down, 192 left, 208 right) with the glyph code and the cell.
 */
using System;

namespace HAN
{
	[Serializable]
	public class GlyphSheet
	{
		public delegate void CaratGlyphCallback(int caret, int column, int row);

		public int id;
		public SheetMode mode;
		public GlyphGrid glyphGrid;
		public GridLocation placedOrigin;

		public GlyphSheet(int sheetID, GlyphGrid glyphGrid, SheetMode mode)
		{
			id = sheetID;
			this.glyphGrid = glyphGrid;
			this.mode = mode;
		}

		public int sheetID()
		{
			return id;
		}

		public GlyphGrid grid()
		{
			return glyphGrid;
		}

		public GridSize size()
		{
			return new GridSize(glyphGrid.columns(), glyphGrid.rows());
		}

		public GridLocation origin()
		{
			return placedOrigin;
		}

		public SheetMode sheetMode()
		{
			return mode;
		}

		public void enumerateAllCaratGlyphs(CaratGlyphCallback callback)
		{
			if (glyphGrid == null)
				return;
			for (int row = 0; row < glyphGrid.rows(); row++)
			{
				for (int column = 0; column < glyphGrid.columns(); column++)
				{
					int glyph = glyphGrid.blockAt(column, row) & GlyphGrid.GlyphBits;
					if (glyph == 160 || glyph == 176 || glyph == 192 || glyph == 208)
						callback(glyph, column, row);
				}
			}
		}
	}
}
