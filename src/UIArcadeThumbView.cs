using UnityEngine;
using System;
using SimpleJSON;

/// <summary>
/// Thumbnail tile for one world record on arcade, user or browse pages. Awake looks up the
/// PageController object and takes the level-details panel from whichever controller it carries.
/// Start, which Reload reruns after the record changes, fills the banner or thumbnail texture and
/// the labels. OnClick hands the record to the details panel and shows the panel once loadRecord
/// calls back.
/// </summary>
public class UIArcadeThumbView : MonoBehaviour {
	
	public WorldRecord record;
	
	public ArcadeController arcadeController;
	
    public FeaturedPlayButton featuredPlayButton;
	
	public int slideNumber;
	public bool isFeaturedWorld;
	
	public UILevelDetails levelDetailsController;
	public GameObject levelDetails;
	public DownloadTexture background;

	public int thumbID;
	public float thumbPosX;

    public GameObject inReviewOverlay;
    public GameObject deniedOverlay;
	
	void Awake() {
		GameObject pageControllerObj = GameObject.Find("PageController");
		
		if (pageControllerObj == null)
			return;
		
		arcadeController = pageControllerObj.GetComponent<ArcadeController>();
		// This runs only when the page has no ArcadeController and no panel was assigned in the
		// inspector. User pages take the panel from UserController, browse pages from
		// BrowseController's projectDetails.
		if (arcadeController == null && levelDetailsController == null)
		{
			if (pageControllerObj.GetComponent<UserController>())
			{
				levelDetailsController = pageControllerObj.GetComponent<UserController>().levelDetails;
				levelDetails = levelDetailsController.gameObject;
			}
			else if (pageControllerObj.GetComponent<BrowseController>())
			{
				levelDetailsController = pageControllerObj.GetComponent<BrowseController>().projectDetails.GetComponent<UILevelDetails>();
				levelDetails = levelDetailsController.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Lets a tile reused for another record refresh its texture and labels.
	/// </summary>
	public void Reload() {
		Start();
	}
	
	// Use this for initialization
	void Start () {
		PPLanguage.updateParentFont(gameObject);

		if(record == null) {
			return;
		}
		
		// Featured tiles use the banner and expect at least two child labels: the first gets the
		// title and the second the creator name. Enclosing double quotes are trimmed from the
		// name, so "\"abc\"" shows as abc.
		if (isFeaturedWorld)
		{
			if (background != null)
			{
				background.url = record.worldBanner;
				background.enabled = true;
			}
			
			UILabel[] labels = GetComponentsInChildren<UILabel>();
			
			labels[0].gameObject.GetComponent<UILabel>().text = PPLanguage.multiString(record.worldTitle, "GAME TITLE BANKS");
			labels[1].gameObject.GetComponent<UILabel>().text = PPLanguage.multiString(record.worldCreatorName.Trim(new char[] {'\"'}), "USERNAME BANKS");
		}
		else{
			if(record.worldThumb != null && background != null)
			{
				background.url = record.worldThumb;
				background.enabled = true;
			}

			GetComponentInChildren<UILabel>().text = PPLanguage.multiString(record.worldTitle, "GAME TITLE BANKS");


			// Character strings with no match fall back to Finn. The head is redrawn here, as its own
			// Start may have run before this record was set.
			UICharacterHead head = GetComponentInChildren<UICharacterHead>();
			head.hero = UICharacterHead.SwitchCharacterString(record.worldCharacter);
			head.SwitchStartHero(head.hero);
		}

	}

	void OnClick() {
		
		if (GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Play();
		}
		
		if(record == null)
		{
			return;	
		}

		// On arcade pages the panel is fetched lazily from levelDetailsMenu on the first click.
		if(levelDetailsController == null)
		{
			levelDetails = arcadeController.levelDetailsMenu;
			levelDetailsController = levelDetails.GetComponent<UILevelDetails>();
		}


		if(arcadeController != null)
			arcadeController.currentWorld = record;


		levelDetailsController.record = record;
		// The panel is activated only in the callback, after loading finishes; the loaded flag is
		// not checked.
		levelDetailsController.loadRecord((loaded)=>
		{
			levelDetails.SetActive(true);
		});

	}

}
