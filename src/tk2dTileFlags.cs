/*
 * Flip and rotate flags in bits 24 to 26, combinable with OR.
 */
using System;


[Flags]
public enum tk2dTileFlags
{
	None = 0,
	
	FlipX = (0x01 << 24), // flip x axis
	FlipY = (0x02 << 24), // flip y axis
	Rot90 = (0x04 << 24), // rotated 90 degrees cw to original grid
}
