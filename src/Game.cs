/*
 * Static hub for state and settings that outlive any one scene. TILE_SIZE is the width of one
 * level tile in world units. The create-room flags remember whether play is inside a create room,
 * which project it shows, and which portal the player leaves it through, so the story scene can
 * place the player at that portal when it loads again. Achievements unlock once: the id is stored
 * in PlayerPrefs, queued, and the first queued id gets the AchievementBanner prefab; when the
 * banner's animation reports it done, RemoveFromAchievementQueue drops it and shows the next one.
 * Enemy kills are counted, and ResetData wipes the saved progress.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Game
{
	/// <summary>
	/// 8/3 world units, the tileWidth the level builders lay tiles out with.
	/// </summary>
	public const float TILE_SIZE = 2.6666665f;

	public static bool inCreateRoom = false;
	public static string createProjectID = string.Empty;
	public static bool exitingCreatePortal = false;
	/// <summary>
	/// A portal id written as text; the story start parses it back to an int.
	/// </summary>
	public static string exitPortalID = string.Empty;

	private static int killedEnemies = 0;
	private static List<string> achievementQueue = new List<string>();

	public static void IncreaseKilledEnemies()
	{
		killedEnemies++;
	}

	/// <summary>
	/// Does nothing for an id that is already unlocked, so callers may ask again every time.
	/// </summary>
	public static void UnlockAchievementId(string achievementId)
	{
		string key = "Achievement_" + achievementId;
		if (PlayerPrefs.GetInt(key) == 1)
		{
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.Save();

		achievementQueue.Add(achievementId);
		// Only the head of the queue is on screen; later ids wait for it to finish.
		if (achievementQueue.Count == 1)
		{
			ShowAchievementBanner(achievementId);
		}
	}

	public static void RemoveFromAchievementQueue(string achievementId)
	{
		achievementQueue.Remove(achievementId);
		if (achievementQueue.Count > 0)
		{
			ShowAchievementBanner(achievementQueue[0]);
		}
	}

	private static void ShowAchievementBanner(string achievementId)
	{
		GameObject banner = Object.Instantiate(Resources.Load("Prefabs/GUI/AchievementBanner")) as GameObject;
		AchievementBanner achievementBanner = banner.GetComponent<AchievementBanner>();
		if (achievementBanner != null)
		{
			achievementBanner.achievementID = achievementId;
		}
	}

	public static void ResetData()
	{
		GameSaveData.ResetData();
	}
}
