/*
 * How a glyph sheet was made and is edited: scanned onto the canvas, a blank custom sheet, a
 * layout-only placeholder, or drawn in the design, edit or stamp tools.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum SheetMode
	{
		Default = 0,
		Canvas,
		CustomBlank,
		LAYOUT_ONLY,
		Design_Mode,
		Edit_Mode,
		Edit_All,
		Stamp
	}
}
