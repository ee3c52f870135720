/*
 * How a switch button is pressed in play. Every switch the editor writes is Inspect.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum SwitchButtonPressType
	{
		Inspect = 0
	}
}
