/*
 * Fills a world progress panel each time it is enabled, from the loaded project's item totals and
 * the saved progress counts. OnEnable reads the totals, clamps each saved count to its total,
 * writes "got/total" labels, tints finished ones green and computes a completion percentage. It
 * then hides the icon groups the level lacks, counts the visible ones and places each group's
 * parent left to right using slot positions from AdjustIconToSpotOutOfTotal. The sheets group and
 * the completed group are always counted, so at least two slots are used.
 */
using UnityEngine;

public class ArcadeProgressBar : MonoBehaviour 
{
	/// <summary>
	/// Inspector-assigned labels and markers; the code hides and moves the parent of most of these,
	/// so each one is expected to sit under its own icon group object.
	/// </summary>
	public tk2dTextMesh levelDisplayName;
	public tk2dTextMesh coinsCollected;
	public tk2dTextMesh treasureChestsCollected;
	public tk2dTextMesh sheetsVisited;
	public tk2dTextMesh superCoinsCollected;
	public tk2dTextMesh percentComplete;
	public GameObject snailCheckmark;
	public GameObject bossCheckmark;
	public GameObject completedCheckmark;
	public GameObject snailQuestionMark;
	public GameObject bossQuestionMark;
	public tk2dTextMesh userName;
	public tk2dTextMesh totalLikes;

	/// <summary>
	/// Green tint used for a count that has reached its total and for a percentage of 100;
	/// otherwise labels are set back to white, since a re-enabled panel would keep an old tint.
	/// </summary>
	Color completedColor = new Color(0.1f, 1f, 0.27f, 1f);
	Vector3 percentStartPosition;
	Vector3 superCoinsGrandparentStartPosition;
	bool startPositionsSaved = false;
	
	private void OnEnable()
	{
		// Worth one point out of one in the percentage (the final "+ 1" in the denominator), and
		// set only when the save data marks this world completed.
		int completedCheckmarkNumber = 0;
		// Without a loaded project nothing is updated, so the labels keep whatever they showed the
		// last time the panel was enabled.
		if(LevelBuilder.instance.project == null)
		{
			return;
		}
		if(GameSaveData.HasCompletedWorld(LevelBuilder.instance.project.ProjectID()))
		{
			completedCheckmark.SetActive(true);
			completedCheckmarkNumber = 1;
		}
		else
		{
			completedCheckmark.SetActive(false);
		}

		// The title, coin and likes labels are null-checked, so they may be left unassigned; the
		// chest, sheet, super coin and percent labels are used without a check and must be
		// assigned.
		if(levelDisplayName)
		{
			levelDisplayName.text = PPLanguage.multiString(ArcadeGameStart.manager.levelBuilder.project.worldTitle(), "GAME TITLE BANKS").ToUpper();
		}

		if(totalLikes)
		{
			totalLikes.text = (ArcadeGameStart.manager.appStateManager.currentWorld.worldLikeCount).ToString();
		}
	
		int totalBosses = 0;
		int totalTresureChests = ArcadeGameStart.manager.levelBuilder.project.numberOfTreasureChests();
		int totalCoins = ArcadeGameStart.manager.levelBuilder.project.numberOfCoins();
		int totalSuperCoins = ArcadeGameStart.manager.levelBuilder.project.numberOfSuperCoins();
		int totalSheets = ArcadeGameStart.manager.levelBuilder.project.numberOfPositionedSheets();
		int totalSnails = ArcadeGameStart.manager.levelBuilder.project.numberOfWavingSnails();
		int totalCheckpoints = ArcadeGameStart.manager.levelBuilder.project.numberOfCheckpoints();

		// Min clamps saved counts to the level's totals, e.g. 7 saved chests in a level with 5
		// shows "5/5", and the percentage can never count more than the level holds.
		int chestsOpened = Mathf.Min(totalTresureChests, GameSaveData.GetOpenedChestCount());
		int sheetsVisited = Mathf.Min(totalSheets, GameSaveData.GetTotalSheetsVisitedCount());
		int doodleCoinGot = Mathf.Min(totalSuperCoins, GameSaveData.GetDoodleCoinCount());
		int regularCoinsGot = Mathf.Min(totalCoins, GameSaveData.GetRegularCoinCount());
		int snailsGot = Mathf.Min(totalSnails, GameSaveData.GetSnailsCollectedCount());

		if(coinsCollected)
		{
			coinsCollected.text = regularCoinsGot.ToString() + "/" + totalCoins.ToString();
		}
		treasureChestsCollected.text = chestsOpened.ToString() + "/" + totalTresureChests.ToString();
		this.sheetsVisited.text = sheetsVisited.ToString() + "/" + totalSheets.ToString();
		superCoinsCollected.text = doodleCoinGot.ToString() + "/" + totalSuperCoins.ToString();

		// A count equal to its total is finished; with a total of 0 this is also true (0 >= 0),
		// though such groups are hidden further down.
		if(chestsOpened >= totalTresureChests)
		{
			treasureChestsCollected.color = completedColor;
		}
		else
		{
			treasureChestsCollected.color = Color.white;
		}
		if(sheetsVisited >= totalSheets)
		{
			this.sheetsVisited.color = completedColor;
		}
		else
		{
			this.sheetsVisited.color = Color.white;
		}
		if(doodleCoinGot >= totalSuperCoins)
		{
			this.superCoinsCollected.color = completedColor;
		}
		else
		{
			this.superCoinsCollected.color = Color.white;
		}

		// Starts at 2 for the sheets group and the completed group, which are always shown; each
		// optional group that exists adds one slot.
		int numberOfIcons = 2;
		int snailCount = 0;
		int answerFromJsonTotalTasks = 0;
		
		if(totalTresureChests > 0)
		{
			numberOfIcons++;
			treasureChestsCollected.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			// Hides the whole icon group (the label's parent), not only the text.
			treasureChestsCollected.transform.parent.gameObject.SetActive(false);
		}
		if(totalSuperCoins > 0)
		{
			numberOfIcons++;
			superCoinsCollected.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			superCoinsCollected.transform.parent.gameObject.SetActive(false);
		}

		if(totalSnails > 0)
		{
			numberOfIcons++;
			answerFromJsonTotalTasks++;
		}
		else
		{
			snailCheckmark.transform.parent.gameObject.SetActive(false);
		}
		// snailCount is only ever 0 or 1, so snails add at most a single point to the percentage
		// however many the level contains.
		if(snailsGot > 0)
		{
			snailCount++;
			snailCheckmark.SetActive(true);
			snailCheckmark.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			snailCheckmark.SetActive(false);
		}
		if(totalBosses > 0)
		{
			numberOfIcons++;
			answerFromJsonTotalTasks++;
		}
		else
		{
			bossCheckmark.transform.parent.gameObject.SetActive(false);
		}

		// Worked example: 3 of 4 chests, 2 of 5 sheets, 0 of 1 super coin, no snails, world not
		// completed gives 5 / (4 + 5 + 1 + 0 + 1) = 5 / 11, so 45.45 is truncated to 45. The fixed
		// "+ 1" keeps the denominator above zero.
		float answerGot = (float)(
				chestsOpened +
				sheetsVisited +
				doodleCoinGot +
				snailCount +
				completedCheckmarkNumber);
		float totalPossibleAnswers = (float)(
				totalTresureChests +
				totalSheets +
				totalSuperCoins +
				answerFromJsonTotalTasks +
				1);
		
		int answerPercent = (int)((answerGot / totalPossibleAnswers) * 100f);
		// Caps the value at 100 before it is displayed and compared.
		answerPercent = Mathf.Min(100, answerPercent);
		percentComplete.text = answerPercent.ToString() + "%";

		if(answerPercent >= 100)
		{
			percentComplete.color = completedColor;
		}
		else
		{
			percentComplete.color = Color.white;
		}
		
		// Each icon group is moved through the parent of its label or checkmark, matching the
		// objects hidden above.
		Transform trSheets = this.sheetsVisited.transform.parent.gameObject.transform;
		Transform trCompleted = completedCheckmark.transform.parent.gameObject.transform;
		Transform trChests = treasureChestsCollected.transform.parent.gameObject.transform;
		Transform trSuper = superCoinsCollected.transform.parent.gameObject.transform;
		Transform trSnails = snailCheckmark.transform.parent.gameObject.transform;
		Transform trBosses = bossCheckmark.transform.parent.gameObject.transform;
		if(!startPositionsSaved)
		{
			percentStartPosition = percentComplete.gameObject.transform.localPosition;
			superCoinsGrandparentStartPosition = superCoinsCollected.transform.parent.transform.parent.gameObject.transform.localPosition;
			startPositionsSaved = true;
		}
		percentComplete.gameObject.transform.localPosition = percentStartPosition;
		superCoinsCollected.transform.parent.transform.parent.gameObject.transform.localPosition = superCoinsGrandparentStartPosition;
		
		// Slots are given in a fixed left-to-right order: chests, sheets, super coins, snails,
		// bosses, and then the completed checkmark last.
		if(numberOfIcons == 2)
		{
			trSheets.localPosition = AdjustIconToSpotOutOfTotal(this.sheetsVisited.transform.parent.gameObject, 1, numberOfIcons);
			trCompleted.localPosition = AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject, 2, numberOfIcons);
		}
		if(numberOfIcons == 3)
		{
			int spot = 1;
			if(totalTresureChests > 0)
			{
				trChests.localPosition = AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			trSheets.localPosition = AdjustIconToSpotOutOfTotal(this.sheetsVisited.transform.parent.gameObject, spot, numberOfIcons);
			spot++;
			if(totalSuperCoins > 0)
			{
				trSuper.localPosition = AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, numberOfIcons);
			}
			if(totalSnails > 0)
			{
				trSnails.localPosition = AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, numberOfIcons);
			}
			if(totalBosses > 0)
			{
				trBosses.localPosition = AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, numberOfIcons);
			}
			trCompleted.localPosition = AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject, 3, numberOfIcons);
		}
		// With four slots, spot advances after every placed group, so the completed checkmark
		// lands in whatever slot follows the last optional group.
		if(numberOfIcons == 4)
		{
			int spot = 1;
			if(totalTresureChests > 0)
			{
				trChests.localPosition = AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			trSheets.localPosition = AdjustIconToSpotOutOfTotal(this.sheetsVisited.transform.parent.gameObject, spot, numberOfIcons);
			spot++;
			if(totalSuperCoins > 0)
			{
				trSuper.localPosition = AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, numberOfIcons);
				// When super coins take slot 3 of 4, their grandparent is set to x = 0.45 and the
				// percentage label is shifted 0.45 to the left of its current position.
				if(spot == 3)
				{
					superCoinsCollected.transform.parent.transform.parent.gameObject.transform.localPosition = new Vector3(0.45f, 0f, 0f);
					percentComplete.gameObject.transform.localPosition = new Vector3(percentComplete.gameObject.transform.localPosition.x - 0.45f, percentComplete.gameObject.transform.localPosition.y, percentComplete.gameObject.transform.localPosition.z);
				}
				spot++;
			}
			if(totalSnails > 0)
			{
				trSnails.localPosition = AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			if(totalBosses > 0)
			{
				trBosses.localPosition = AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			trCompleted.localPosition = AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject, spot, numberOfIcons);
		}
		// Five slots are only reached when chests, super coins and snails all exist, placing them
		// in order from 1 to 5 with the completed checkmark in slot 5.
		if(numberOfIcons == 5)
		{
			int spot = 1;
			if(totalTresureChests > 0)
			{
				trChests.localPosition = AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			trSheets.localPosition = AdjustIconToSpotOutOfTotal(this.sheetsVisited.transform.parent.gameObject, spot, numberOfIcons);
			spot++;
			if(totalSuperCoins > 0)
			{
				trSuper.localPosition = AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			if(totalSnails > 0)
			{
				trSnails.localPosition = AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			if(totalBosses > 0)
			{
				trBosses.localPosition = AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, numberOfIcons);
				spot++;
			}
			trCompleted.localPosition = AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject, spot, numberOfIcons);
		}
	}
	
	/// <summary>
	/// Looks up a fixed local x position for a slot from the number of visible slots, keeping the
	/// icon's current y and z so that only the horizontal layout changes. For example, total 4 and
	/// spot 2 returns x = -1.5. Totals 2 to 5 are tabled; any other total, or a spot outside its
	/// range, falls through to Vector3.zero.
	/// </summary>
	Vector3 AdjustIconToSpotOutOfTotal(GameObject icon, int spot, int total)
	{
		if(total == 2)
		{
			if(spot == 1)
			{
				return new Vector3(-1.6f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 2)
			{
				return new Vector3(1.6f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		if(total == 3)
		{
			if(spot == 1)
			{
				return new Vector3(-3f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 2)
			{
				return new Vector3(0f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 3)
			{
				return new Vector3(3f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		if(total == 4)
		{
			if(spot == 1)
			{
				return new Vector3(-4.1f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 2)
			{
				return new Vector3(-1.5f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 3)
			{
				return new Vector3(1.5f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 4)
			{
				return new Vector3(4.1f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		if(total == 5)
		{
			if(spot == 1)
			{
				return new Vector3(-4.7f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 2)
			{
				return new Vector3(-2.22f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 3)
			{
				// The five-slot x values are not evenly spaced or centred on zero, unlike the
				// tables for two to four slots.
				return new Vector3(0.5f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 4)
			{
				return new Vector3(2.6f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
			else if(spot == 5)
			{
				return new Vector3(5.2f, icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		if(total == 6)
		{
		}
		return Vector3.zero;
	}
}
