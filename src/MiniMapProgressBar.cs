/*
 * The story map's completion bar for the theme (land) the player is in. GameSaveData calls
 * CheckCompletedStatusForCurrentTheme whenever something new is recorded; it counts, for the
 * campaign's current theme, the chests opened, sheets visited and doodle coins collected plus the
 * theme's snail and boss, against the theme's totals plus those two, and the bar shown at the time
 * (if any) scales its fill to that share and prints it as a whole percentage, e.g. 6 of 8 is 75%.
 * A bar also refreshes itself when it is shown. Outside the campaign nothing is counted.
 */
using UnityEngine;

public class MiniMapProgressBar : MonoBehaviour
{
	public tk2dSprite fill;
	public tk2dTextMesh percentText;

	static MiniMapProgressBar shown;

	void OnEnable()
	{
		shown = this;
		CheckCompletedStatusForCurrentTheme();
	}

	void OnDisable()
	{
		if (shown == this)
		{
			shown = null;
		}
	}

	public static void CheckCompletedStatusForCurrentTheme()
	{
		if (CampaignGameStart.manager == null || shown == null)
		{
			return;
		}

		Theme theme = CampaignGameStart.manager.currentTheme;
		int done = GameSaveData.GetChestsCollectedForTheme(theme)
			+ GameSaveData.GetSheetsDiscoveredForTheme(theme)
			+ GameSaveData.GetDoodleCoinsCollectedForTheme(theme)
			+ (GameSaveData.HasCollectedSnailForTheme(theme) ? 1 : 0)
			+ (GameSaveData.HasDefeatedBossForTheme(theme) ? 1 : 0);
		int total = GameSaveData.GetTotalChestsForTheme(theme)
			+ GameSaveData.GetTotalSheetsForTheme(theme)
			+ GameSaveData.GetTotalDoodleCoinsForTheme(theme)
			+ 2;

		shown.Show(Mathf.Clamp01((float)done / total));
	}

	void Show(float share)
	{
		fill.scale = new Vector3(share, fill.scale.y, fill.scale.z);
		percentText.text = ((int)(share * 100)).ToString() + "%";
		percentText.Commit();
	}
}
