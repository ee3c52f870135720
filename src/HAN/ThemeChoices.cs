/*
 * The design choices made for a sheet. Only the land's theme is chosen per sheet.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct ThemeChoices
	{
		public DesignChoice landTheme;
	}
}
