/*
 * Stand-in for the UniPasteBoard clipboard plug-in: keeps the string last put on the clipboard.
 * Only the members the game calls.
 */
public static class UniPasteBoard
{
	static string clipBoard = "";

	public static void SetClipBoardString(string text)
	{
		clipBoard = text;
	}
}
