/*
 * Fills its label with the localized no-results text and forces the label black; with no label
 * assigned it does nothing.
 */
using UnityEngine;

public class NoResultsMessage : MonoBehaviour 
{
    public UILabel messageLabel;

	private void Start () 
	{
        if (messageLabel != null)
        {
            messageLabel.text = Messages.Tabs.noResults;
            messageLabel.color = new Color(0f, 0f, 0f);
        }
	}
}
