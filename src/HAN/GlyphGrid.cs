/*
 * The glyphs drawn on a sheet, one block value per cell. A block's low four bits are its edges
 * (1 left, 2 right, 4 top, 8 bottom) and the bits under 4080 its glyph code (16 square, 64 X,
 * 144 plus, 160 to 208 the carets, ...). drawBlock adds a glyph or edges to a cell, or with a
 * negative value takes them away; the stamp calls write or clear whole blocks. Each write reports
 * whether the cell changed, and a cell outside the grid never does. saveData and gridFromBytes
 * write and read the grid as columns, rows and the blocks row by row, all 32-bit integers.
 */
using System;
using System.IO;

namespace HAN
{
	[Serializable]
	public class GlyphGrid
	{
		public const int EdgeBits = 15;
		public const int GlyphBits = 4080;

		public int columnCount;
		public int rowCount;
		public int[] blocks;

		public GlyphGrid(int columns, int rows)
		{
			columnCount = columns;
			rowCount = rows;
			blocks = new int[columns * rows];
		}

		public int columns()
		{
			return columnCount;
		}

		public int rows()
		{
			return rowCount;
		}

		public int blockAt(int column, int row)
		{
			if (!Contains(column, row))
				return 0;
			return blocks[row * columnCount + column];
		}

		public bool drawBlock(int column, int row, int value)
		{
			if (!Contains(column, row))
				return false;
			int old = blocks[row * columnCount + column];
			int block = old;
			if (value >= 0)
			{
				if ((value & GlyphBits) != 0)
					block = (block & ~GlyphBits) | (value & GlyphBits);
				block |= value & EdgeBits;
			}
			else
			{
				int erase = -value;
				if ((erase & GlyphBits) != 0 && (block & GlyphBits) == (erase & GlyphBits))
					block &= ~GlyphBits;
				block &= ~(erase & EdgeBits);
			}
			return SetBlock(column, row, block, old);
		}

		public bool stampInsideBlockAt(int column, int row, int inside)
		{
			if (!Contains(column, row))
				return false;
			int old = blocks[row * columnCount + column];
			return SetBlock(column, row, (old & ~GlyphBits) | (inside & GlyphBits), old);
		}

		public bool stampMode_drawBlockAt(int column, int row, int block)
		{
			if (!Contains(column, row))
				return false;
			return SetBlock(column, row, block, blocks[row * columnCount + column]);
		}

		public bool stampMode_EraseBlockAt(int column, int row)
		{
			return stampMode_drawBlockAt(column, row, 0);
		}

		public void saveData(ref BinaryWriter writer)
		{
			writer.Write(columnCount);
			writer.Write(rowCount);
			for (int i = 0; i < blocks.Length; i++)
			{
				writer.Write(blocks[i]);
			}
			writer.Flush();
		}

		public static GlyphGrid gridFromBytes(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			GlyphGrid grid = new GlyphGrid(reader.ReadInt32(), reader.ReadInt32());
			for (int i = 0; i < grid.blocks.Length; i++)
			{
				grid.blocks[i] = reader.ReadInt32();
			}
			return grid;
		}

		bool Contains(int column, int row)
		{
			return column >= 0 && row >= 0 && column < columnCount && row < rowCount;
		}

		bool SetBlock(int column, int row, int block, int old)
		{
			blocks[row * columnCount + column] = block;
			return block != old;
		}
	}
}
