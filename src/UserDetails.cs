/*
 * Shows a user's profile. Assigning record hands the user to the avatar editor, stores it, and
 * refreshes the name, avatar, games-created count and follower counts. The name arrives as
 * space-separated keys and is displayed through PPLanguage.multiString on the "USERNAME BANKS"
 * sheet. PlaysCounter tallies per-tier world counts from play counts, and UserMedal later reads
 * those counts.
 */
using UnityEngine;
using SimpleJSON;
using Language = Prime31.Localization.Language;

public class UserDetails : MonoBehaviour
{

	public UILabel userName;
	public UISprite userAvatar;
	public FollowBox followers;
	public FollowBox following;
	public UserRecord userRecord;
	public AppStateManager appStateManager;
	public CreatedCounter counter;
	public UserController userController;
	public GameObject avatarMenu;

    public int bronzeWorlds;
    public int silverWorlds;
    public int goldWorlds;
    public int platiumWorlds;

    /// <summary>
    /// Minimum play counts for each medal tier, checked from platinum down.
    /// </summary>
    private int bronzeThreshold = 500;
    private int silverThreshold = 2000;
    private int goldThreshold = 10000;
    private int platinumThreshold = 75000;

    public UserRecord record
	{
		get{ return userRecord; }
		set
		{
			avatarMenu.GetComponent<AvatarEditor>().user = value;
			// Must be set before updateValues runs, because updateValues reads userRecord.
			userRecord = value;
			updateValues();
		}
	}

	private string Avatar
	{
		get
		{
			if(userAvatar != null)
				return userAvatar.spriteName;
			return "none";
		}
		set
		{
			if(userAvatar != null)
				userAvatar.spriteName = PPUtil.avatarSprite(value);
		}
	}

	private string UserName
	{
		get
		{
			if(userName != null)
				return userName.text;
			return "none";
		}
		set
		{
			if(userName != null)
				userName.text = PPLanguage.multiString(value, "USERNAME BANKS");
		}
	}

	private void updateValues()
	{
		UserName = userRecord.userName;
		Avatar = userRecord.userAvatar;
		counter.count = userRecord.worldsCreated.ToString() + " " + Language.Get("GAMES_CREATED", "CREATE, ACCOUNTS, ARCADE");
		followers.label = userRecord.followers.Count.ToString();
		following.label = userRecord.follows.Count.ToString();
	}
	
    /// <summary>
    /// Each reply adds one to the highest tier reached. plays &gt; threshold - 1 means at least the
    /// threshold, so 2000 plays count as silver, 1999 as bronze and 499 as none.
    /// </summary>
    private void PlaysCounter(string id)
    {
        StartCoroutine(ArcadeWorld.playCountForWorld(id, (int plays) =>
        {
            if (plays > platinumThreshold - 1)
            {
                platiumWorlds++;
            }
            else if (plays > goldThreshold - 1)
            {
                goldWorlds++;
            }
            else if (plays > silverThreshold - 1)
            {
                silverWorlds++;
            }
            else if (plays > bronzeThreshold - 1)
            {
                bronzeWorlds++;
            }
        }));
    }
}
