/// <summary>
/// None is 0, so a zeroed Variant reads as None, and the six colours use 1 to 6.
/// </summary>
public enum Variant : byte
{
	None=0,
	Color0=1,
	Color1=2,
	Color2=3,
	Color3=4,
	Color4=5,
	Color5=6
}
