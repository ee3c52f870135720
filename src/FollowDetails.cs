/*
 * One row of the follow lists: assigning record shows that user's name, read through the
 * USERNAME BANKS sheet, and avatar, and keeps the record for PPMenuFollow.goToUser.
 */
using UnityEngine;

public class FollowDetails : MonoBehaviour
{
	public UILabel userName;
	public UISprite userAvatar;
	private UserRecord userRecord;

	public UserRecord record
	{
		get { return userRecord; }
		set
		{
			userRecord = value;
			userName.text = PPLanguage.multiString(value.userName, "USERNAME BANKS");
			userAvatar.spriteName = PPUtil.avatarSprite(value.userAvatar);
		}
	}
}
