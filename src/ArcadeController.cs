/*
 * Arcade scene controller. Awake picks low or high resolution atlases, fills the static choice
 * tables used for new games, registers the scene with AppStateManager and wires the back and
 * browse buttons. It may then open level details for a world named in PlayerPrefs or handed back
 * after a finished game. loadWorld passes a WorldRecord to the details menu, which is shown once
 * the record has loaded. launchBrowser spawns a browse menu that grows in from zero scale.
 */
using UnityEngine;
using System.Collections;

public class ArcadeController : PageController {
	
	//Data to track. 
	public WorldRecord currentWorld;
	public enum WorldSize {zeroToFive, fiveToTen, tenToFifteen, fifteenToTwenty}; 
	/// <summary>
	/// Keyed by display label; each entry holds a name and its WorldSize value.
	/// </summary>
	public static Hashtable WorldSizes = new Hashtable() {
		{"0-5 Sheets", new Hashtable() {{"name","0-5 Sheets"}, {"type", WorldSize.zeroToFive}}}, 
		{"5-10 Sheets",new Hashtable() {{"name","5-10 Sheets"}, {"type", WorldSize.fiveToTen}}}, 
		{"10-15 Sheets",new Hashtable() {{"name","10-15 Sheets"}, {"type", WorldSize.tenToFifteen}}}, 
		{"15-20 Sheets",new Hashtable() {{"name","15-20 Sheets"}, {"type", WorldSize.fifteenToTwenty}}}};
	/// <summary>
	/// Static tables outlive scene loads, so Awake adds entries only when their keys are missing;
	/// Hashtable.Add would throw on a repeat visit.
	/// </summary>
	public static Hashtable GameHeroes = new Hashtable();
	public static Hashtable GameThemes = new Hashtable();
	public static Hashtable GameChoices;
	/// <summary>
	/// Offered as the "Pick a username" choice; unlike the other choices it is a plain array, not a
	/// Hashtable.
	/// </summary>
	public static string[] UserNames = new string[]{"Bacon","Baffled","Bamboo","Banana","Bazooka","Befuddlement","Bladder","Blimp","Blubber","Bobbin","Booty","Bowl","Box","Briefs","Britches","Bubbles","Bulbous","Bum","Canine","Cashew","Centipede","Cheese","Chicken","Cilia","Claptrap","Cockamamie","Cougar","Crook","Crunch","Ding","Diphthong","Discombobulate","Doughnut","Duty","Egad","Face","Fallopian","Fat","Feline","Fig","Fillet","Flabbergasted","Flagella","Flagellum","Flannel","Floppy","Follicle","Frippery","Frumpy","Gadabouts","Gash","Gauze","Goon","Graze","Gristle","Guava","Gullet","Haberdashery","Hippo","Hullabaloo","Hunky","Idiopathic","Igloo","Indubitably","Inedible","Inevitable","Irked","Jiggle","Lozenge","Machete","Magma","Manhole","Miscellaneous","Moose","Napkin","Ninja","Noddle","Noodles","Pants","Peduncle","Perpendicular","Persnickety","Pickle","Pony","Pooch","Pop","Poppycock","Pregnant","Pudding","Queer","Rear","Reservoir","Rice","Rubbish","Rummage","Rustic","Sack","Sag","Sandals","Sassafras","Sausage","Scribble","Scruffy","Scrumptious","Shenanigans","Sickle","Sludge","Smashing","Snap","Spatula","Sponge","Spoon","Sprout","Strudel","Termites","Topple","Truffles","Trump","Turd","Turnip","Tweezers","Waddle","Wobble"};
	public UserRecord currentUser;
	public AppStateManager appStateManager;
	public Arcade arcadeSettings;
	public string deviceModel;
	
	// Objects
	public GameObject rootWindow;
	public GameObject mainWindow;
	public GameObject featuredWindow;
	public GameObject buttonBack;
	public GameObject uiButtonBrowse;
	
	public GameObject searchResultsPrefab;
	
	public WorldType worldType;
	public GameObject levelDetailsMenu;
	public GameObject browseMenu;
	public GameObject resultPrefab;
	public GameObject resultPlayerPrefab;
	public string currentActiveID;
	public bool searched;
	public string searchOriginalValue;
	public UILabel searchTerms;
	
	public UIAtlas arcadeAtlas;
	public UIAtlas arcadeAtlas2;
	

	
	public enum WorldType {All, Featured, Search, FeaturedTitle, MostPopular, Testing1, Testing};
	
	public PPResolution resolutionSpecs;
	public bool isLowRes;
	
	void Awake() {
		PPLanguage.updateRootFont();
		resolutionSpecs = GameObject.Find("UI Root").GetComponent<PPResolution>();
		// Example: a scale of 2 selects the plain atlases, while 4 or more selects the @2x ones.
		if (ResolutionAdjust.GetScale() < 4) {
			isLowRes = true;
		} else {
			isLowRes = false;
		}
		Debug.Log("Aspect Ratio = " + resolutionSpecs.aspectRatio);
		if (isLowRes) {
			Debug.Log("LOW resolution!");
			// Setting replacement on these reference atlases redirects every widget that uses them
			// to the loaded atlas.
			arcadeAtlas.replacement = Resources.Load("PP/Atlases/arcade_atlas", typeof(UIAtlas)) as UIAtlas;
			arcadeAtlas2.replacement = Resources.Load("PP/Atlases/arcade2/arcade2", typeof(UIAtlas)) as UIAtlas;
		} else {
			Debug.Log("HIGH resolution!");
			arcadeAtlas.replacement = Resources.Load("PP/Atlases/arcade_atlas@2x", typeof(UIAtlas)) as UIAtlas;
			arcadeAtlas2.replacement = Resources.Load("PP/Atlases/arcade2/arcade2@2x", typeof(UIAtlas)) as UIAtlas;
		}
		// None is skipped, and every other HeroType becomes an entry keyed by its name.
		foreach(HAN.HeroType value in System.Enum.GetValues(typeof(HAN.HeroType))){
			if( value != HAN.HeroType.None && !GameHeroes.ContainsKey(value.ToString()) ){
				GameHeroes.Add(value.ToString(), new Hashtable() {{"name",value.ToString()}, {"type", value}});
			}
		}
		foreach(Theme value in System.Enum.GetValues(typeof(Theme))){
			if( value != Theme.None && !GameThemes.ContainsKey(value.ToString()) ){
				GameThemes.Add(value.ToString(), new Hashtable() {{"name",value.ToString()}, {"type", value}});
			}
		}
		GameChoices = new Hashtable() {{"World Size",WorldSizes}, {"Starting Hero",GameHeroes}, {"Starting Theme",GameThemes}, {"Pick a username",UserNames}};
		searched = false;
		// Only the first search box is used, and its starting text is stored; with none,
		// searchTerms keeps its inspector value.
		ArcadeSearchBox[] searchBox = rootWindow.GetComponentsInChildren<ArcadeSearchBox>();
		if (searchBox.Length > 0) {
			searchTerms = searchBox[0].GetComponentInChildren<UILabel>();
			searchOriginalValue = searchTerms.text;
		}
		RuntimePlatform platform = Application.platform;
		// In the editor a fixed model string is used; on a device the real SystemInfo.deviceModel
		// is used.
		if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor) {
			deviceModel = "iPad4,5";
		} else {
			deviceModel = SystemInfo.deviceModel;
		}
		if (GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			if (appStateManager.getCurrentScene() != SceneName.Arcade) {
				appStateManager.setCurrentScene(SceneName.Arcade);
			}
		}
		// Dereferences appStateManager even when no AppStateManager object was found, so the scene
		// requires one.
		if ( appStateManager.loggedInUser != null) {
		    currentUser = appStateManager.loggedInUser;
		}

		if (buttonBack != null) {
			UIEventListener.Get(buttonBack).onClick += this.BackButtonPressed;
		}
		if (uiButtonBrowse != null) {
			UIEventListener.Get(uiButtonBrowse).onClick += this.BrowseButtonPressed;
		}
		if(PlayerPrefs.HasKey("loadLevel")){
			string level = PlayerPrefs.GetString("loadLevel");
			// The key is deleted and saved before the lookup, so a level request is used once even
			// if the lookup finds nothing.
			PlayerPrefs.DeleteKey("loadLevel");
			PlayerPrefs.Save();
			WorldRecord lookupWorld = new WorldRecord();
			// The lookup answers through a callback, and the details menu opens only when the
			// world is found.
			lookupWorld.Lookup(level, 
				delegate(bool found) {
				if (found) {
					loadWorld(lookupWorld);
				}
			});

		}
		
		if (appStateManager.isTransitionFromGameEnd) {
			loadWorld(appStateManager.transitionFromGameRecord);
		}
	}
	

	public void SetActiveID(string id) {
		currentActiveID = id;
	}
	
	public void PlaySoundForObject(GameObject sender) {
		if (sender.GetComponent<AudioSource>() != null) {
			sender.GetComponent<AudioSource>().Play();
		}
	}
	
	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Passes buttonBack so its AudioSource plays just as for a tap.
			this.BackButtonPressed(buttonBack);	
		}
	}
	
	public void BackButtonPressed(GameObject sender) {
		this.PlaySoundForObject(sender);
		string backToScene = PPSceneTracking.getSceneString(appStateManager.getPreviousScene() );
		// A previous scene of User sends the player to the title screen; any other previous scene
		// is loaded again.
		if (appStateManager.getPreviousScene() != SceneName.User) {
			AppStateManager.LoadingToScene(backToScene, false);
		} else {
			string titleScreen = PPSceneTracking.getSceneString(SceneName.TitleScreen);
			AppStateManager.LoadingToScene(titleScreen, false);
		}
	}
	
	private void BrowseButtonPressed(GameObject sender) {
		this.PlaySoundForObject(sender);
		this.launchBrowser();
	}
	
	public void loadWorld(WorldRecord record) {
		currentWorld = record;
		UILevelDetails menu = levelDetailsMenu.GetComponent<UILevelDetails>();
		menu.record = record;
		// The menu is activated when loadRecord calls back, whatever the loaded flag says.
		menu.loadRecord(
			delegate(bool loaded) {
				levelDetailsMenu.SetActive(true);
			});
	}
	
	public void launchBrowser() {
		GameObject newBrowser = Instantiate(browseMenu) as GameObject;
		ArcadeBrowseMenu browserMenu = newBrowser.GetComponent<ArcadeBrowseMenu>();
		browserMenu.arcadeController = this;
		newBrowser.transform.parent = rootWindow.transform;
		newBrowser.transform.localPosition = new Vector3(0,0,0);
		// Starts at zero scale and tweens to full size over 0.2 s.
		newBrowser.transform.localScale = new Vector3(0,0,0);
		TweenScale.Begin(newBrowser, 0.2f, new Vector3(1,1,1));
	}
	
	void OnDestroy() {
		// Drops the atlas references when the scene object is destroyed.
		this.arcadeAtlas = null;
		this.arcadeAtlas2 = null;
	}
}
