/*
 * The online arcade against the web service stand-in: registering (with an avatar, or refused for
 * a taken e-mail) and logging in through the account menus, the registered player's tabs and
 * publishing, changing the password, refreshing a saved player on a restart, publishing a local
 * project, finding it by browsing once moderation has made it active and on the Browse page,
 * liking and favouriting it, following its maker, recording a play, reporting it and downloading
 * it back into a local project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using Language = Prime31.Localization.Language;

/// <summary>
/// Exercises the game's arcade code against the local web service started by the ArcadeServer
/// collection fixture, one test at a time on a fresh engine. Each test builds the components a
/// scene would hold by hand, and drives requests by running the game's coroutines on the
/// AppStateManager while pumping Engine.RunFrame until a callback answers. SignIn and Register
/// create a new account with a random name and e-mail on each call, so tests sharing the one
/// service never collide. PublishActive publishes a project and then flips the world's status
/// straight on the service, so that searches can find it.
/// </summary>
[Collection("ArcadeServer")]
public class ArcadeTests : GameTest
{
	/// <summary>
	/// The AppStateManager made for this test: it hosts the request coroutines and holds the
	/// signed-in player that the request classes act for.
	/// </summary>
	readonly AppStateManager state;

	// The request classes copy Arcade.apiAddress into their url once, when first touched: a test of
	// another class may have touched them before any Arcade component set the Local address.
	static ArcadeTests()
	{
		string root = "http://localhost/v1/" + PPUtil.CalculateMD5Hash("YOUR-API-TOKEN") + "/";
		// GetField returns null if a url field is renamed or made non-static, and SetValue then
		// throws, failing every test of this class at its first use.
		typeof(ArcadeUser).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "users/");
		typeof(ArcadeWorld).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "worlds/");
		typeof(ArcadePlay).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root + "plays/");
	}

	public ArcadeTests()
	{
		// The player starts as an empty UserRecord, whose null _id the tests read as not yet
		// signed in.
		state = new GameObject("AppStateManager").AddComponent<AppStateManager>();
		state.loggedInUser = new UserRecord();
		new GameObject("Arcade").AddComponent<Arcade>();
	}

	/// <summary>
	/// The condition is checked before every frame, so one that already holds runs no frame. After
	/// 20 seconds of wall-clock time the loop stops and the assert fails the test.
	/// </summary>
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
		// The callback sets result before done, so Until never sees done while result still holds
		// its default.
		state.StartCoroutine(routine(r => { result = r; done = true; }));
		Until(() => done);
		return result;
	}

	/// <summary>
	/// For methods that take a bool callback themselves instead of giving a coroutine, such as
	/// world.Like: the call must start its own work. The nullable tells no answer yet apart from an
	/// answer of false.
	/// </summary>
	static bool Wait(Action<Action<bool>> call)
	{
		bool? result = null;
		call(r => result = r);
		Until(() => result.HasValue);
		return result.Value;
	}

	/// <summary>
	/// Each call signs up a new player and makes it the current one, so two calls in a row switch
	/// which player later requests act for, for example the maker and then the fan.
	/// </summary>
	UserRecord SignIn()
	{
		string id = Guid.NewGuid().ToString("N").Substring(0, 10);
		// The error argument of the callback is dropped; the test relies on the user record alone.
		state.loggedInUser = Call<UserRecord>(cb => ArcadeUser.userRegister("Finn1", "BRAVE " + id, id + "@example.com", "secret", (e, u) => cb(u)));
		return state.loggedInUser;
	}

	// A one-sheet project with the images that publishing sends, saved among the player's own.
	static HANProject NewProject(string title)
	{
		HANProject project = new HANProject(true);
		project.setWorldTitle(title);
		// One 4x3 sheet positioned as sheet 1 gives the worldSheetCount of 1 that the publishing
		// test checks.
		project.CreateSheetFromGrid(new HAN.GlyphGrid(4, 3), HAN.SheetMode.Default);
		project.PositionGlyphSheet(1, 0, 0);
		project.SaveProject();
		project.SaveProjectToMyWorlds();
		// The project's folder among the player's own worlds, named by its ProjectID; the files
		// below go inside it.
		string path = Application.persistentDataPath + "/Worlds/" + project.ProjectID();
		// Publishing sends these three files; the tests never look at their contents.
		File.WriteAllBytes(path + "/Screenshots/thumbnail.png", new byte[] { 1 });
		File.WriteAllBytes(path + "/Screenshots/banner.png", new byte[] { 2 });
		File.WriteAllBytes(path + "/AllSheetThumbnails/thumbnail1.png", new byte[] { 3 });
		return project;
	}

	// Publishes a new project and, as the service's moderators would, makes the world active.
	string PublishActive(string title, HAN.HeroType hero = HAN.HeroType.NONE)
	{
		HANProject project = NewProject(title);
		// The hero chosen here becomes the head shown on the world's Browse tile: NONE shows Finn
		// and Jake shows Jake, as the Browse test checks.
		project.SetStartingCharacter(0, (uint)hero);
		Assert.True(Call<bool>(cb => ArcadeWorld.PublishProject(project, cb)));
		string[] ids = HANProject.DownloadedWorldIDs();
		// The test takes the newest world to be the last id listed.
		string id = ids[ids.Length - 1];
		// Without this the world stays hidden from searches, as
		// PublishedWorldIsFoundByBrowsingOnlyOnceActive shows.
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

	/// <summary>
	/// An input as the menus' forms hold it: a UIInput with a label, plus a PPUIFormField with its
	/// starting value and its valid indicator on the same object.
	/// </summary>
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

	// Fills the registration form as a player would, with a name of its own, and sends it.
	UserMenu Register(string email, PPRegister.Avatar avatar)
	{
		UserMenu register = Inactive<UserMenu>("RegisterMenu");
		register.registerEmail = Field(email);
		register.registerPassword = Field("secret");
		register.registerPasswordConfirm = Field("secret");
		register.registerError = Label("");
		register.registerError.gameObject.SetActive(false);
		register.nameSelector = Inactive<PPUserNameSelect>("Names");
		register.nameSelector.name1 = Label("Brave");
		register.nameSelector.name2 = Label("Happy");
		register.nameSelector.name3 = Label(Guid.NewGuid().ToString("N").Substring(0, 10));
		register.nameSelector.userNameFull = Label("Brave Happy Finn");
		register.avatarRegister = Inactive<PPRegister>("Avatars");
		register.avatarRegister.avatar = avatar;
		register.gameObject.SetActive(true);
		// The form must pass the first step's checks, or sendRegister would be tested on input
		// that the menu refuses.
		Assert.True(register.ValidateRegisterStep1());
		state.loggedInUser = new UserRecord();
		register.sendRegister();
		Until(() => state.loggedInUser._id != null || register.registerError.gameObject.activeSelf);
		return register;
	}

	static string NewEmail()
	{
		return Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
	}

	// Every GameObject a scene would wire into the component, as a plain object of that name.
	static void Wire(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields())
			if (field.FieldType == typeof(GameObject) && field.GetValue(component) == null)
				field.SetValue(component, new GameObject(field.Name));
	}

	[Fact]
	public void PlayersRegisterWithTheAvatarPickedAndATakenEmailShowsTheServicesMessage()
	{
		string email = NewEmail();
		Register(email, PPRegister.Avatar.Jake2);
		Assert.Equal("Jake2", state.loggedInUser.userAvatar);
		// A second new account, read back through findOne, shows that the avatar is kept by the
		// service and not only locally.
		Register(NewEmail(), PPRegister.Avatar.BMO3);
		Assert.Equal("BMO3", Call<UserRecord>(cb => ArcadeUser.findOne(state.loggedInUser._id, cb)).userAvatar);

		// The first e-mail again: the service refuses it, and the menu shows the localized
		// message.
		UserMenu taken = Register(email, PPRegister.Avatar.Finn1);
		Assert.True(taken.registerError.gameObject.activeSelf);
		Assert.Equal(Language.Get("THAT_EMAIL_ADDR", "CREATE, ACCOUNTS, ARCADE"), taken.registerError.text);
	}

	[Fact]
	public void RegisteredPlayerLogsInThroughTheLoginPanel()
	{
		string email = NewEmail();
		Register(email, PPRegister.Avatar.Finn1);
		string id = state.loggedInUser._id;
		Assert.Equal(email, state.loggedInUser.userEmail);
		// Registering also saves the player under the userData pref.
		Assert.Contains(id, PlayerPrefs.GetString("userData"));

		// The saved player is cleared, so the login that follows starts signed out.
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
		// The click on the submit button is the only step that sends the login.
		UICamera.Click(login.uiButtonSubmit);
		Until(() => state.loggedInUser._id != null);
		Assert.Equal(id, AppStateManager.loggedInUserID);
		Assert.Contains(id, PlayerPrefs.GetString("userData"));
	}

	[Fact]
	public void LoginWithAWrongPasswordFindsNoPlayer()
	{
		UserRecord me = SignIn();
		// A wrong password still answers with a record, one that holds no players, so the test
		// counts it rather than checking for null.
		Assert.Equal(0, Call<UserRecord>(cb => ArcadeUser.userLogin(me.userEmail, "wrong", cb)).Count);
	}

	[Fact]
	public void PublishedWorldIsFoundByBrowsingOnlyOnceActive()
	{
		UserRecord maker = SignIn();
		string title = "cave " + Guid.NewGuid().ToString("N").Substring(0, 8);
		HANProject project = NewProject(title);
		Assert.True(Call<bool>(cb => ArcadeWorld.PublishProject(project, cb)));
		// The published world gets an id of its own among the downloaded worlds, while the
		// original project leaves the player's local projects.
		string[] ids = HANProject.DownloadedWorldIDs();
		string id = ids[ids.Length - 1];
		Assert.DoesNotContain(project.ProjectID(), HANProject.MyLocalProjectIDs());
		Assert.Equal(title, HANProject.ProjectWithID(id).worldTitle());

		Func<WorldRecord> search = () => Call<WorldRecord>(cb => ArcadeWorld.findAll(cb, ArcadeController.WorldType.Search, title));
		// Before moderation the search finds nothing, even though the world was published.
		Assert.Equal(0, search().Count);
		Moderate(id, "active");
		WorldRecord found = search();
		Assert.Equal(1, found.Count);
		WorldRecord world = (WorldRecord)found[0];
		Assert.Equal(id, world.worldID);
		// The title comes back in capitals.
		Assert.Equal(title.ToUpper(), world.worldTitle);
		Assert.Equal(maker.userName, world._creator.userName);
		Assert.Equal(1, world.worldSheetCount);

		// The browse menu counts the worlds of one to four pages before it opens the list.
		string browse = Arcade.buildBrowseUrl(new Dictionary<string, string> { { "worldSheetCount", "1-5" } });
		// At least one, not exactly one: worlds from other tests on the same service may also
		// match.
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
		// The world is new, so this like is its only one.
		Assert.Equal(1, FindWorld(id).worldLikeCount);

		Assert.True(Wait(world.Favorite));
		Assert.True(FindWorld(id).favedIt);
		// The fan's favourites list, built from the record's favorites after the Favorite call,
		// and used as the $in condition of the query.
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

		// A second Follow of the same player undoes the first, both locally (followedIt) and in
		// the maker's followers on the service.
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
		// The play is recorded by the signed-in player on the world just published.
		PlayRecord play = PlayRecord.Create(0, 5, 0, 0, 0, 0, 0, id, player._id, true);
		Assert.True(Wait(play.Save));
		Assert.Equal(1, Call<int>(cb => ArcadeWorld.playCountForWorld(id, cb)));

		// Update refreshes the player from the service, which gives the recentlyPlayed list used
		// in the query below.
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
		// After the world is deleted, the same report is refused.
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

		// The world is found on the service alone, as the local copy was removed above.
		WorldRecord world = FindWorld(id);
		Assert.True(Wait(cb => world.downloadDataThenPlay(cb)));
		Assert.True(HANProject.IsWorldAvailableLocally(id));
		HANProject project = HANProject.ProjectWithID(id);
		Assert.Equal("downloaded", project.worldTitle());
		Assert.Equal(1, project.numberOfPositionedSheets());
	}

	[Fact]
	public void RegisteredPlayerGetsTheLoggedInTabsAndMayPublishFromMyProjects()
	{
		SignIn();
		// The scenes are registered and the Arcade level loaded, with one frame for the load,
		// before the tab controller wakes.
		Program.RegisterScenes();
		Application.LoadLevel("Arcade");
		Engine.RunFrame();
		PPTabController tabs = Inactive<PPTabController>("Tabs");
		Wire(tabs);
		// Each tab group that Wire created gets its PPTabGroup before the controller wakes.
		foreach (GameObject group in new[] { tabs.tabsArcadeHomeLoggedIn, tabs.tabsArcadeHomeNotLoggedIn, tabs.tabsUserProfile, tabs.tabsUserDashboard })
			group.AddComponent<PPTabGroup>();
		tabs.gameObject.SetActive(true);
		Engine.RunFrame();
		Assert.True(tabs.tabsArcadeHomeLoggedIn.activeSelf);
		Assert.False(tabs.tabsArcadeHomeNotLoggedIn.activeSelf);

		HANProject project = NewProject("finished");
		// Grasslands land, start and end places and a completed test run are set so the project is
		// ready to publish; the test then checks that the publish button opens the publish menu.
		project.ModifySheetWithID(1, delegate(ref HAN.Sheet sheet) { sheet.themeChoices.landTheme.theme = (byte)Theme.Grasslands; });
		project.SetStartingLocation(new HAN.WorldLocation(1, new HAN.GridLocation(1, 1)));
		project.SetEndingLocation(new HAN.WorldLocation(1, new HAN.GridLocation(2, 1)));
		project.setUserHasCompletedTestingTheWorld();
		project.SaveProject();
		MyProjectsController myProjects = Inactive<MyProjectsController>("PageController");
		myProjects.rootWindow = new GameObject("Window");
		myProjects.currentActiveID = project.ProjectID();
		UIProjectDetails details = Inactive<UIProjectDetails>("ProjectDetails");
		details.pageControllerObject = myProjects.gameObject;
		details.pageController = myProjects;
		Wire(details);
		details.projectThumb.AddComponent<DownloadTexture>();
		details.titleLabel = Label("");
		details.projectSheetCountLabel = Label("");
		details.characterSwap = new GameObject("Head").AddComponent<UISprite>().gameObject.AddComponent<UICharacterHead>();
		details.gameObject.SetActive(true);
		UICamera.Click(details.buttonPublishMenu);
		Assert.Equal(UIProjectDetails.Mode.publish, details.menuMode);
	}

	// The change-password form, asleep, with the account menu and its error frame that it reports to.
	static ChangePassword ChangePasswordForm(string currentPassword, string newPassword)
	{
		PPUserMenu menu = Inactive<PPUserMenu>("UserMenu");
		menu.currentMenuVisible = new GameObject("ChangePasswordFrame");
		PPRegisterError error = Inactive<PPRegisterError>("ErrorFrame");
		menu.errorFrame = error.gameObject;
		error.title = Label("");
		error.message = Label("");
		ChangePassword form = Inactive<ChangePassword>("ChangePassword");
		Wire(form);
		form.menu = menu;
		form.currentPassword = Field(currentPassword);
		form.newPassword = Field(newPassword);
		form.newPasswordConfirm = Field(newPassword);
		return form;
	}

	[Fact]
	public void ChangePasswordTakesOnlyTheCurrentOneAndTheNewOneThenVerifiesInItsPlace()
	{
		UserRecord me = SignIn();
		ChangePassword form = ChangePasswordForm("wrong", "better");
		PPUserMenu menu = form.menu;
		PPRegisterError error = menu.errorFrame.GetComponent<PPRegisterError>();
		PPRegisterSuccess success = Inactive<PPRegisterSuccess>("SuccessFrame");
		success.title = Label("");
		success.message = Label("");
		menu.successFrame = success.gameObject;
		form.gameObject.SetActive(true);
		Func<PPUserMenu.Mode> submit = () =>
		{
			// Each submit sets the details mode first, so the change of mode that Until waits for
			// comes from this click alone.
			menu.menuMode = PPUserMenu.Mode.ResetPasswordDetails;
			UICamera.Click(form.submitButton);
			Until(() => menu.menuMode != PPUserMenu.Mode.ResetPasswordDetails);
			return menu.menuMode;
		};

		// The current password given is wrong, so the service refuses the change and the error
		// frame shows the wrong-password message.
		Assert.Equal(PPUserMenu.Mode.Error, submit());
		Assert.Equal(Messages.ChangePassword.wrong, error.message.text);
		form.currentPassword.text = "secret";
		Assert.Equal(PPUserMenu.Mode.Success, submit());
		// Once changed, the old password no longer verifies and the new one gives back the same
		// player.
		Assert.Null(Call<UserRecord>(cb => ArcadeUser.userVerify(me._id, "secret", cb)));
		Assert.Equal(me._id, Call<UserRecord>(cb => ArcadeUser.userVerify(me._id, "better", cb))._id);
	}

	[Fact]
	public void ChangePasswordRefusesAnEmptyNewOne()
	{
		UserRecord me = SignIn();
		ChangePassword form = ChangePasswordForm("secret", "");
		PPUserMenu menu = form.menu;
		PPRegisterError error = menu.errorFrame.GetComponent<PPRegisterError>();
		form.gameObject.SetActive(true);
		menu.menuMode = PPUserMenu.Mode.ResetPasswordDetails;
		UICamera.Click(form.submitButton);
		Until(() => menu.menuMode != PPUserMenu.Mode.ResetPasswordDetails);
		Assert.Equal(PPUserMenu.Mode.Error, menu.menuMode);
		Assert.Equal(Messages.ChangePassword.blank, error.message.text);
		// The refused change leaves the old password working.
		Assert.Equal(me._id, Call<UserRecord>(cb => ArcadeUser.userVerify(me._id, "secret", cb))._id);
	}

	// A fresh start of the player, in its own process as on a device, so that the request classes
	// take their address when the game first touches them.
	[Fact]
	public void RestartWithASavedPlayerRefreshesItFromTheServiceAtTheLocalAddress()
	{
		UserRecord me = SignIn();
		// Only the _id is saved, so the player's e-mail can only come from the service when the
		// restarted game refreshes it.
		PlayerPrefs.SetString("userData", "{\"_id\": \"" + me._id + "\"}");
		PlayerPrefs.Save();
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" 10")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};
		// The child process uses this test's data folder, so it reads and writes the same
		// PlayerPrefs file.
		start.Environment["GAME_DATA_PATH"] = dataPath;
		using (Process player = Process.Start(start))
		{
			// Standard error is drained in the background while standard output is read to the
			// end, so neither pipe fills and stalls the child.
			player.StandardError.ReadToEndAsync();
			player.StandardOutput.ReadToEnd();
			player.WaitForExit();
		}
		// The saved prefs are unescaped before the e-mail is looked for.
		string saved = Uri.UnescapeDataString(File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
		Assert.Contains(me.userEmail, saved);
	}

	// The Browse page as its scene holds it: pages of tiles in the scrolling window. Gives the tiles
	// that show a world once the search has answered.
	List<UIArcadeThumbView> Browse(string searchUrl)
	{
		state.searchUrl = searchUrl;
		BrowseController browse = Inactive<BrowseController>("PageController");
		Wire(browse);
		browse.mainPanel = new GameObject("Panel").AddComponent<UIPanel>();
		browse.mainWindow.AddComponent<UIScrollView>();
		browse.resolutionSpecs = browse.mainWindow.AddComponent<PPResolution>();
		// maxPages pages of pageLength tiles, each tile with a widget, a title label and a
		// character head, as the scene lays them out.
		for (int page = 0; page < browse.maxPages; page++)
		{
			GameObject records = NGUITools.AddChild(browse.mainWindow);
			records.AddComponent<RecordPage>().pageId = page;
			for (int i = 0; i < browse.pageLength; i++)
			{
				GameObject tile = NGUITools.AddChild(records);
				tile.AddComponent<UIWidget>();
				tile.AddComponent<UIArcadeThumbView>();
				NGUITools.AddChild(tile).AddComponent<UILabel>();
				NGUITools.AddChild(tile).AddComponent<UISprite>().gameObject.AddComponent<UICharacterHead>();
			}
		}
		browse.gameObject.SetActive(true);
		// Until waits for the controller's extraRecords, which are set once the search has
		// answered.
		Until(() => browse.extraRecords != null);
		UIArcadeThumbView[] tiles = browse.mainWindow.GetComponentsInChildren<UIArcadeThumbView>();
		UnityEngine.Object.Destroy(browse.gameObject);
		Engine.RunFrame();
		// A tile counts as shown only if it holds a record and is fully visible, so spare tiles
		// are left out.
		return tiles.Where(t => t.record != null && t.GetComponent<UIWidget>().alpha == 1).ToList();
	}

	[Fact]
	public void BrowsePageLaysOutATileForEachWorldTheSearchFinds()
	{
		UserRecord maker = SignIn();
		// Two worlds by one maker, one with the default hero and one with Jake, so the heads on
		// their tiles differ.
		string[] ids = { PublishActive("browsed"), PublishActive("browsed", HAN.HeroType.Jake) };
		List<UIArcadeThumbView> shown = Browse(Arcade.buildBrowseUrl(new Dictionary<string, string> { { "_creator", maker._id } }));
		Assert.Equal(ids.OrderBy(id => id), shown.Select(t => t.record.worldID).OrderBy(id => id));
		Assert.Equal(new[] { "character_head_finn", "character_head_jake" },
			ids.Select(id => shown.Single(t => t.record.worldID == id).GetComponentInChildren<UISprite>().spriteName));
		// Both tiles sit on one row, at different x positions.
		Assert.Equal(shown[0].transform.localPosition.y, shown[1].transform.localPosition.y);
		Assert.NotEqual(shown[0].transform.localPosition.x, shown[1].transform.localPosition.x);
		Assert.Equal("BROWSED", shown[0].GetComponentInChildren<UILabel>().text);

		// A new player with no worlds gets a Browse page with no tiles shown.
		Assert.Empty(Browse(Arcade.buildBrowseUrl(new Dictionary<string, string> { { "_creator", SignIn()._id } })));
	}
}
