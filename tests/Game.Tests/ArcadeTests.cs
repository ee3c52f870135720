/*
 * The online arcade against the web service stand-in: registering and logging in through the
 * account menus, publishing a local project, finding it by browsing once moderation has made it
 * active, liking and favouriting it, following its maker, recording a play, reporting it and
 * downloading it back into a local project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("ArcadeServer")]
public class ArcadeTests : GameTest
{
	readonly AppStateManager state;

	// The request classes copy Arcade.apiAddress into their url once, when first touched: a test of
	// another class may have touched them before any Arcade component set the Local address.
	static ArcadeTests()
	{
		string root = "http://localhost/v1/" + PPUtil.CalculateMD5Hash("YOUR-API-TOKEN") + "/";
		typeof(ArcadeUser).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "users/");
		typeof(ArcadeWorld).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "worlds/");
		typeof(ArcadePlay).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "plays/");
	}

	public ArcadeTests()
	{
		state = new GameObject("AppStateManager").AddComponent<AppStateManager>();
		state.loggedInUser = new UserRecord();
		new GameObject("Arcade").AddComponent<Arcade>();
	}

	static void Until(Func<bool> done)
	{
		Stopwatch waited = Stopwatch.StartNew();
		while (!done() && waited.Elapsed < TimeSpan.FromSeconds(20))
			Engine.RunFrame();
		Assert.True(done(), "the arcade call did not finish");
	}

	// Runs one of the game's request coroutines and gives what its callback heard.
	T Call<T>(Func<Action<T>, IEnumerator> routine)
	{
		bool done = false;
		T result = default(T);
		state.StartCoroutine(routine(r => { result = r; done = true; }));
		Until(() => done);
		return result;
	}

	static bool Wait(Action<Action<bool>> call)
	{
		bool? result = null;
		call(r => result = r);
		Until(() => result.HasValue);
		return result.Value;
	}

	UserRecord SignIn()
	{
		string id = Guid.NewGuid().ToString("N").Substring(0, 10);
		state.loggedInUser = Call<UserRecord>(cb => ArcadeUser.userRegister("Finn1", "BRAVE " + id, id + "@example.com", "secret", (e, u) => cb(u)));
		return state.loggedInUser;
	}

	// A one-sheet project with the images that publishing sends, saved among the player's own.
	static HANProject NewProject(string title)
	{
		HANProject project = new HANProject(true);
		project.setWorldTitle(title);
		project.CreateSheetFromGrid(new HAN.GlyphGrid(4, 3), HAN.SheetMode.Default);
		project.PositionGlyphSheet(1, 0, 0);
		project.SaveProject();
		project.SaveProjectToMyWorlds();
		string path = Application.persistentDataPath + "/Worlds/" + project.ProjectID();
		File.WriteAllBytes(path + "/Screenshots/thumbnail.png", new byte[] { 1 });
		File.WriteAllBytes(path + "/Screenshots/banner.png", new byte[] { 2 });
		File.WriteAllBytes(path + "/AllSheetThumbnails/thumbnail1.png", new byte[] { 3 });
		return project;
	}

	// Publishes a new project and, as the service's moderators would, makes the world active.
	string PublishActive(string title)
	{
		HANProject project = NewProject(title);
		Assert.True(Call<bool>(cb => ArcadeWorld.PublishProject(project, cb)));
		string[] ids = HANProject.DownloadedWorldIDs();
		string id = ids[ids.Length - 1];
		Moderate(id, "active");
		return id;
	}

	static void Moderate(string worldID, string status)
	{
		using (HttpClient client = new HttpClient())
		{
			string url = "http://127.0.0.1/v1/" + PPUtil.CalculateMD5Hash("YOUR-API-TOKEN") + "/worlds/" + worldID;
			Assert.True(client.PutAsync(url, new StringContent("{\"worldStatus\":\"" + status + "\"}", Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
		}
	}

	WorldRecord FindWorld(string id)
	{
		return Call<WorldRecord>(cb => ArcadeWorld.findOne(id, cb));
	}

	static UIInput Field(string text)
	{
		GameObject go = new GameObject("field");
		UIInput input = go.AddComponent<UIInput>();
		input.label = new GameObject("label").AddComponent<UILabel>();
		input.text = text;
		PPUIFormField form = go.AddComponent<PPUIFormField>();
		form.startingValue = "TYPE HERE";
		form.validIndicator = new GameObject("indicator");
		form.validIndicator.AddComponent<UILabel>();
		return input;
	}

	static UILabel Label(string text)
	{
		UILabel label = new GameObject("label").AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// Inspector-wired fields are set before Awake, as a scene would have them.
	static T Inactive<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void RegisteredPlayerLogsInThroughTheLoginPanel()
	{
		string email = Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
		UserMenu register = Inactive<UserMenu>("RegisterMenu");
		register.registerEmail = Field(email);
		register.registerPassword = Field("secret");
		register.registerPasswordConfirm = Field("secret");
		register.registerError = Label("");
		register.nameSelector = Inactive<PPUserNameSelect>("Names");
		register.nameSelector.name1 = Label("Brave");
		register.nameSelector.name2 = Label("Happy");
		register.nameSelector.name3 = Label("Finn");
		register.nameSelector.userNameFull = Label("Brave Happy Finn");
		register.avatarRegister = Inactive<PPRegister>("Avatars");
		register.gameObject.SetActive(true);
		Assert.True(register.ValidateRegisterStep1());
		register.sendRegister();
		Until(() => state.loggedInUser._id != null);
		string id = state.loggedInUser._id;
		Assert.Equal(email, state.loggedInUser.userEmail);
		Assert.Contains(id, PlayerPrefs.GetString("userData"));

		state.clearUserData();
		UserMenu controller = Inactive<UserMenu>("LoginMenu");
		controller.loginUsername = Field(email);
		controller.loginPassword = Field("secret");
		controller.gameObject.SetActive(true);
		PPLogin login = Inactive<PPLogin>("Login");
		login.menuController = controller.gameObject;
		login.uiButtonClose = new GameObject("close");
		login.uiButtonCreateAccount = new GameObject("create");
		login.uiButtonForgotPassword = new GameObject("forgot");
		login.uiButtonWhyWeNeed = new GameObject("why");
		login.uiButtonSubmit = new GameObject("submit");
		login.gameObject.SetActive(true);
		UICamera.Click(login.uiButtonSubmit);
		Until(() => state.loggedInUser._id != null);
		Assert.Equal(id, AppStateManager.loggedInUserID);
		Assert.Contains(id, PlayerPrefs.GetString("userData"));
	}

	[Fact]
	public void PublishedWorldIsFoundByBrowsingOnlyOnceActive()
	{
		UserRecord maker = SignIn();
		string title = "cave " + Guid.NewGuid().ToString("N").Substring(0, 8);
		HANProject project = NewProject(title);
		Assert.True(Call<bool>(cb => ArcadeWorld.PublishProject(project, cb)));
		string[] ids = HANProject.DownloadedWorldIDs();
		string id = ids[ids.Length - 1];
		Assert.DoesNotContain(project.ProjectID(), HANProject.MyLocalProjectIDs());
		Assert.Equal(title, HANProject.ProjectWithID(id).worldTitle());

		Func<WorldRecord> search = () => Call<WorldRecord>(cb => ArcadeWorld.findAll(cb, ArcadeController.WorldType.Search, title));
		Assert.Equal(0, search().Count);
		Moderate(id, "active");
		WorldRecord found = search();
		Assert.Equal(1, found.Count);
		WorldRecord world = (WorldRecord)found[0];
		Assert.Equal(id, world.worldID);
		Assert.Equal(title.ToUpper(), world.worldTitle);
		Assert.Equal(maker.userName, world._creator.userName);
		Assert.Equal(1, world.worldSheetCount);

		// The browse menu counts the worlds of one to four pages before it opens the list.
		string browse = Arcade.buildBrowseUrl(new Dictionary<string, string> { { "worldSheetCount", "1-5" } });
		Assert.True(Call<int>(cb => ArcadeWorld.getCount(browse, cb)) >= 1);
	}

	[Fact]
	public void LikedAndFavouritedWorldCountsTheLikeAndShowsInThePlayersFavourites()
	{
		SignIn();
		string id = PublishActive("liked");
		UserRecord fan = SignIn();
		WorldRecord world = FindWorld(id);
		Assert.True(Wait(world.Like));
		Assert.True(world.likedIt);
		Assert.Equal(1, FindWorld(id).worldLikeCount);

		Assert.True(Wait(world.Favorite));
		Assert.True(FindWorld(id).favedIt);
		WorldRecord favourites = Call<WorldRecord>(cb => ArcadeWorld.findWorlds("?limit=12&conditions={\"_id\": {\"$in\": " + fan.favorites.ToString() + "}}&comment=GETMYFAVORITES", true, cb));
		Assert.NotNull(favourites);
		Assert.Equal(id, ((WorldRecord)favourites[0]).worldID);
		Assert.Contains(id, PlayerPrefs.GetString("userData"));
	}

	[Fact]
	public void FollowingAPlayerListsEachInTheOtherAndASecondFollowUndoesIt()
	{
		UserRecord maker = SignIn();
		UserRecord me = SignIn();
		Assert.True(Wait(maker.Follow));
		Assert.True(maker.followedIt);
		UserRecord makerOnServer = Call<UserRecord>(cb => ArcadeUser.findOne(maker._id, cb));
		Assert.Contains(me._id, makerOnServer.followers.ToString());
		Assert.Contains(maker._id, PlayerPrefs.GetString("userData"));

		Assert.True(Wait(maker.Follow));
		Assert.False(maker.followedIt);
		makerOnServer = Call<UserRecord>(cb => ArcadeUser.findOne(maker._id, cb));
		Assert.DoesNotContain(me._id, makerOnServer.followers.ToString());
	}

	[Fact]
	public void RecordedPlayCountsForTheWorldAndShowsInThePlayersRecentlyPlayed()
	{
		SignIn();
		string id = PublishActive("played");
		UserRecord player = SignIn();
		PlayRecord play = PlayRecord.Create(0, 5, 0, 0, 0, 0, 0, id, player._id, true);
		Assert.True(Wait(play.Save));
		Assert.Equal(1, Call<int>(cb => ArcadeWorld.playCountForWorld(id, cb)));

		Assert.True(Wait(player.Update));
		WorldRecord recent = Call<WorldRecord>(cb => ArcadeWorld.findWorlds("?limit=12&conditions={\"_id\": {\"$in\": " + player.recentlyPlayed.ToString() + "}}&cache=false&comment=RECENT", true, cb));
		Assert.Equal(1, recent.Count);
		Assert.Equal(id, ((WorldRecord)recent[0]).worldID);
	}

	[Fact]
	public void ReportIsTakenForAPublishedWorldAndRefusedOnceItIsGone()
	{
		SignIn();
		string id = PublishActive("reported");
		WorldRecord world = FindWorld(id);
		Assert.True(Wait(cb => world.ReportWorld("INAPPROPRIATE", "rude words", cb)));
		Assert.True(Call<bool>(cb => ArcadeWorld.DeleteWorld(id, cb)));
		Assert.False(Wait(cb => world.ReportWorld("INAPPROPRIATE", "rude words", cb)));
	}

	[Fact]
	public void DownloadedWorldBecomesAPlayableLocalProject()
	{
		SignIn();
		string id = PublishActive("downloaded");
		// Another device: no local copy of the world.
		Directory.Delete(Application.persistentDataPath + "/Worlds/" + id, true);
		File.Delete(Application.persistentDataPath + "/DownloadedWorlds.txt");
		Assert.False(HANProject.IsWorldAvailableLocally(id));

		WorldRecord world = FindWorld(id);
		Assert.True(Wait(cb => world.downloadDataThenPlay(cb)));
		Assert.True(HANProject.IsWorldAvailableLocally(id));
		HANProject project = HANProject.ProjectWithID(id);
		Assert.Equal("downloaded", project.worldTitle());
		Assert.Equal(1, project.numberOfPositionedSheets());
	}
}
