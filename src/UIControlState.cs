/*
 * Each state takes one bit so states combine, and no member is 0, which leaves
 * default(UIControlState) unnamed.
 */
using System;

[Flags]
public enum UIControlState
{
	Normal = 1 << 0,
	Highlighted = 1 << 1,
	Disabled = 1 << 2,
	Selected = 1 << 3
}
