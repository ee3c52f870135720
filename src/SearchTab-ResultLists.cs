/*
 * Fills the search results window: displayUserList puts one player row per found user under the
 * holder, and displayWorldList one world thumbnail per found world (through singleWorld), each
 * list running downward by the given row height. A failed search (null) adds nothing.
 */
using UnityEngine;

public partial class SearchTab
{
	void displayUserList(UserRecord users, GameObject userPrefab, GameObject userHolder, int height)
	{
		if (users == null)
		{
			return;
		}
		for (int i = 0; i < users.Count; i++)
		{
			UserRecord user = (UserRecord)users[i];
			GameObject newUser = Instantiate(userPrefab) as GameObject;
			newUser.transform.parent = userHolder.transform;
			newUser.transform.localScale = new Vector3(1f, 1f, 1f);
			newUser.transform.localPosition = new Vector3(0f, -i * height, 0f);
			UIArcadePlayerResult result = newUser.GetComponent<UIArcadePlayerResult>();
			result.User = user;
			result.Name = PPLanguage.multiString(user.userName, "USERNAME BANKS");
			result.avatar.spriteName = PPUtil.avatarSprite(user.userAvatar);
			result.userSet = true;
		}
	}

	void displayWorldList(WorldRecord worlds, GameObject worldPrefab, GameObject worldHolder, int height)
	{
		if (worlds == null)
		{
			return;
		}
		for (int i = 0; i < worlds.Count; i++)
		{
			singleWorld(i, (WorldRecord)worlds[i], height, -i * height, worldPrefab, worldHolder);
		}
	}
}
