/*
 * Keeps the share URL as the text of urlLabel and copies that text to the clipboard on click.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour 
{
    public UILevelDetails levelDetails;
	public UILabel urlLabel;
	
    public string shareUrl
    {
        get { return urlLabel.text; }
        set { urlLabel.text = value; }
    }

	private void OnClick()
	{
		UniPasteBoard.SetClipBoardString(shareUrl);
	}
}
