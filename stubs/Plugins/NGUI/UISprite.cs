/*
 * Stand-in for NGUI's UISprite: keeps the name of the atlas sprite it shows. Only the members the
 * game calls.
 */

public class UISprite : UIWidget
{
	public string spriteName;
}
