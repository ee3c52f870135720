/*
 * Stand-in for 2D Toolkit's tk2dSpriteCollectionSize: how big a collection's pixels are drawn.
 * It keeps the values it was made from. Only the members the game calls.
 */
public class tk2dSpriteCollectionSize
{
	public float orthoSize;
	public float width;
	public float height;

	public static tk2dSpriteCollectionSize ForResolution(float orthoSize, float width, float height)
	{
		tk2dSpriteCollectionSize size = new tk2dSpriteCollectionSize();
		size.orthoSize = orthoSize;
		size.width = width;
		size.height = height;
		return size;
	}
}
