/*
 * A sheet's look: the theme number (a Theme value, 0 for the plain design look) and the colour
 * variant chosen within it.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct DesignChoice
	{
		public uint theme;
		public uint choice;
	}
}
