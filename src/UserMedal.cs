/*
 * Displays one medal tier. OnEnable picks the first child sprite and label and names the sprite
 * after the lowercased tier. Two seconds later it writes the localized tier name and that tier's
 * count from UserDetails.
 */
using UnityEngine;
using System.Collections;
using Language = Prime31.Localization.Language;

public class UserMedal : MonoBehaviour {

	public enum Type
	{
		Bronze,
        Gold,
        Silver,
        Platinum,
	}

	public Type medalType;
    public UISprite medalTexture;
    public UILabel medalCounter;
	public int medalCount;
    public UserDetails userDetails;

	// Use this for initialization
	void OnEnable () 
	{
		// GetComponentInChildren also searches this object itself, so the first match may sit on
		// the medal root.
		medalTexture = gameObject.GetComponentInChildren<UISprite>();
		medalCounter = gameObject.GetComponentInChildren<UILabel>();
		string typeString = medalType.ToString().ToLower();
		medalTexture.spriteName = typeString;
        StartCoroutine(FillCount());
	}

    IEnumerator FillCount()
    {
        // Counts are read once after the delay; increments that arrive later are not shown until
        // the medal is enabled again.
        yield return new WaitForSeconds(2f);
        switch (medalType)
        {
            case Type.Bronze:
                medalCounter.text = Language.Get(medalType.ToString().ToUpper(), "CREATE, ACCOUNTS, ARCADE") + "\n" + userDetails.bronzeWorlds.ToString();
                break;
            case Type.Silver:
                medalCounter.text = Language.Get(medalType.ToString().ToUpper(), "CREATE, ACCOUNTS, ARCADE") + "\n" + userDetails.silverWorlds.ToString();
                break;
            case Type.Gold:
                medalCounter.text = Language.Get(medalType.ToString().ToUpper(), "CREATE, ACCOUNTS, ARCADE") + "\n" + userDetails.goldWorlds.ToString();
                break;
            case Type.Platinum:
                medalCounter.text = Language.Get(medalType.ToString().ToUpper(), "CREATE, ACCOUNTS, ARCADE") + "\n" + userDetails.platiumWorlds.ToString();
                break;
        }
    }
}
