/*
 * A single clickable tab: a click plays its optional sound, asks its PPTabGroup to switch content,
 * then highlights this tab. The sprite depth read in Awake is kept as the resting depth, and
 * Activate and Deactivate move the tab between a raised depth with active color and that resting
 * depth with inactive color.
 */
using UnityEngine;

public class PPTab : MonoBehaviour {

	public int tabPositionZ;

	public enum TabID {MyFriends,GamesInProgress,MyFavorites,MostRecent,MostPopular,MyArcadeWorlds,UserWorlds,RecentlyPlayed,PlayerFavorites};
	[HideInInspector]
	public TabID tabID;
	[HideInInspector]
	public string tabTitle;
	[HideInInspector]
	public string requestURL;
	[HideInInspector]
	public Color tabActiveColor;
	[HideInInspector]
	public Color tabInactiveColor;

	[HideInInspector]
	public bool isActive;
	public bool isFirstTab;

	[HideInInspector]
	public UILabel tabLabel;
	[HideInInspector]
	public PPTabGroup tabGroup;

	void Awake () {
		tabLabel = gameObject.GetComponentInChildren<UILabel>();
		// Only the MyArcadeWorlds tab replaces its label text, through Language.Get.
		if(tabID == TabID.MyArcadeWorlds){
			tabLabel.text = Language.Get("MY_GAMES", "CREATE, ACCOUNTS, ARCADE");
		}
		tabActiveColor = new Color(200, 200, 200, 1);
		tabInactiveColor = new Color(0.69f, 0.69f, 0.69f, 1);
		// This is saved before Init so Deactivate can put the sprite back at its scene depth after
		// Activate has raised it to 10.
		tabPositionZ = GetComponent<UISprite>().depth;
		Init();
	}

	void Init () {
		// At start, the tab marked isFirstTab is the one shown as active.
		if (isFirstTab) Activate();
		else Deactivate();
	}

	void OnClick () {
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
		// The group recolors and re-depths every tab here, so Activate must come after this call
		// or its highlight would be overwritten.
		tabGroup.SwitchTabs(tabID);
		Activate();
	}

	void Activate () {
		UISprite tabSprite = GetComponent<UISprite>();
		UILabel tabText = GetComponentInChildren<UILabel>();
		tabSprite.color = tabActiveColor;
		tabText.color = tabActiveColor;
		tabSprite.depth = 10;
		tabText.depth = 12;
		isActive = true;
	}

	void Deactivate () {
		// Unlike Activate, this recolors every child sprite and leaves the label depth unchanged.
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites){
			sprite.color = tabInactiveColor;
		}
		gameObject.GetComponent<UISprite>().depth = tabPositionZ;
		isActive = false;
	}



}
