/// <summary>
/// Byte-backed tile category in which Terrain, value 0, is the default.
/// </summary>
public enum TileType : byte
{
	Terrain=0,
	Hazard=1,
	Interactable=2
}
