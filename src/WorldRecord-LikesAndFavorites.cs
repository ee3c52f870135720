/*
 * The logged-in player's marks on a world: likedIt and favedIt tell whether the player's id is in
 * the world's likes or favorites list. Favorite adds the player to the favorites list, or takes
 * the player out, saves the world, and then has the player's own record file the world the same
 * way, as Like does.
 */
using System;

public partial class WorldRecord
{
	public bool likedIt
	{
		get { return UserRecord.ListHas(j_data["likes"], AppStateManager.loggedInUserID); }
	}

	public bool favedIt
	{
		get { return UserRecord.ListHas(j_data["favorites"], AppStateManager.loggedInUserID); }
	}

	public void Favorite(Action<bool> callback)
	{
		if (AppStateManager.loggedInUserID == null) {
			callback(false);
			return;
		}

		j_data["favorites"] = UserRecord.ListWith(j_data["favorites"], AppStateManager.loggedInUserID, !favedIt);

		this.Save((saveStatus) =>
		{
			if (!saveStatus)
			{
				callback(saveStatus);
				return;
			}

			// The player's list may hold the world already (Like files it too): it follows the world's mark.
			if (UserRecord.ListHas(AppStateManager.loggedInUserRecord.favorites, worldID) == favedIt)
			{
				callback(true);
				return;
			}
			AppStateManager.loggedInUserRecord.Favorite(this.worldID, callback);
		});
	}
}
