/*
 * The start: GameStart loads GameInit, whose title cards play the logo videos and open the title
 * screen, flagging the tutorial for set-up on a first run only.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	static void Boot()
	{
		Program.RegisterScenes();
		new GameObject("GameStart").AddComponent<GameStart>();
	}

	[Fact]
	public void FirstRunGoesThroughGameInitToTheTitleScreenAndFlagsTheTutorial()
	{
		Boot();
		Engine.Run(1);
		Assert.Equal("GameInit", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<TitleCardsScreen>());
		Engine.Run(60);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType<TitleCardsScreen>());
		Assert.Equal(1, PlayerPrefs.GetInt("Game_Tutorial_Dirty"));
	}

	[Fact]
	public void ALaterRunLeavesTheTutorialAlone()
	{
		PlayerPrefs.SetInt("Game_Tutorial_Played", 1);
		Boot();
		Engine.Run(60);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("Game_Tutorial_Dirty"));
	}
}
