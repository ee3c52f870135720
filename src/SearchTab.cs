/*
 * Runs a side tab that slides open and closed, and drives the arcade search. goSearch compares the
 * search text with the placeholder, builds or reuses one results window, clears old rows, and
 * starts user and world searches that fill the window's two scroll views. The main search box and
 * the results window's box copy text to each other.
 */
using UnityEngine;

public partial class SearchTab : MonoBehaviour {

	public bool isShown;
	public GameObject toggle;
	public float offsetX = 200f;
	public float animationSpeed = .2f;
	public float openedPositionX;
	public float closedPositionX;

	private Vector3 open;
	private Vector3 closed;

	GameObject rootWindow;

	public GameObject searchResultsPrefab;
	public UILabel searchTerms;
	public GameObject resultsWindow;
	public string searchOriginalValue;
	public bool searched;

	public GameObject resultUserPrefab;
	public GameObject resultWorldPrefab;

	public PPResolution resolutionSpecs;

	#region Overrides

	void Awake () {
		rootWindow = GameObject.Find("Window");
		resolutionSpecs = GameObject.Find("UI Root").GetComponent<PPResolution>();
		UIEventListener.Get(toggle).onClick += Toggle;
	}

	void Start () {
		// Screens other than 4:3 open the tab at x 1070 and 4:3 screens at 900; closed sits
		// offsetX further right, e.g. 1070 + 200 = 1270.
		if (resolutionSpecs.aspectRatio != "4:3") {
			openedPositionX = 1070f;
		} else {
			openedPositionX = 900f;
		}
		closedPositionX = openedPositionX + offsetX;
		open = new Vector3(openedPositionX, gameObject.transform.localPosition.y, 0);
		closed = new Vector3(closedPositionX, gameObject.transform.localPosition.y, 0);
		Close();
		searched = false;
		// The first ArcadeSearchBox under Window is the main field. Its starting text is kept so
		// goSearch can tell an untouched box from a real query.
		ArcadeSearchBox[] searches = rootWindow.GetComponentsInChildren<ArcadeSearchBox>();
		searchTerms = searches[0].GetComponentInChildren<UILabel>();
		searchOriginalValue = searchTerms.text;
		isShown = false;
	}

	#endregion

	public void Toggle(GameObject sender) {
		if (sender.GetComponent<AudioSource>()) {
			sender.GetComponent<AudioSource>().Play();
		}

		if (!isShown) {
			Open();
		} else {
			Close();
		}
	}

	void Close() {
		TweenPosition.Begin(gameObject, animationSpeed, closed);
		isShown = false;
	}

	void Open() {
		TweenPosition.Begin(gameObject, animationSpeed, open);
		isShown = true;
	}
	
		/// <summary>
		/// Places one world thumbnail under worldHolder at 0.47 scale at (xPos, yPos). Scale and
		/// position are set after parenting, so they are in the holder's space.
		/// </summary>
		void singleWorld (int i, WorldRecord world, int height, int yPos, GameObject worldPrefab, GameObject worldHolder, int xPos = 0) {
			GameObject newWorld = Instantiate(worldPrefab) as GameObject;
			newWorld.transform.parent = worldHolder.transform;
				newWorld.transform.localScale = new Vector3 (.47f, .47f, 1f);
			newWorld.transform.localPosition = new Vector3(xPos, yPos, 0f);
			UIArcadeThumbView uithumb = newWorld.GetComponent<UIArcadeThumbView>();
			uithumb.record = world;
		}

	public void selectUser (GameObject sender) {

	}

		public void goSearch (GameObject sender = null) {
			Debug.Log("search for: " + searchTerms.text);
			if (searchResultsPrefab == null) {
				return;
			}
			Debug.Log("Still here");
			// The results window is built once, off to the right at x 2000, and reused by later
			// searches.
			if (resultsWindow == null) {
				resultsWindow = Instantiate(searchResultsPrefab) as GameObject;
				resultsWindow.transform.parent = rootWindow.transform;
				resultsWindow.transform.localPosition = new Vector3(2000, 0, 0);
				resultsWindow.transform.localScale = new Vector3(1, 1, 1);
			}
			SearchResultsMenu resultsMenu = resultsWindow.GetComponent<SearchResultsMenu>();
			ArcadeSearchBox searchBoxResults = resultsWindow.GetComponentInChildren<ArcadeSearchBox>();
			UILabel searchLabelResults = searchBoxResults.GetComponentInChildren<UILabel>();

			UILabel sender_searchLabel = searchTerms;
			UILabel holder = searchLabelResults;
			// When sender is rootWindow, the main box is read and copied into the results box. Any
			// other sender, null included, reads the results box and copies it back to the main
			// box.
			if (sender != rootWindow) {
				sender_searchLabel = searchLabelResults;
				holder = searchTerms;
			}
			if (sender_searchLabel.text != searchOriginalValue && sender_searchLabel.text != null) {

				if (!searched) {
					searched = true;

				} else {
					// A repeat search empties every scroll view in the results window before new
					// rows arrive.
					for (int g = 0; g < resultsWindow.GetComponentsInChildren<UIScrollView>().Length; g++) {
						foreach (Transform child in resultsWindow.GetComponentsInChildren<UIScrollView>()[g].gameObject.transform) {
							GameObject.Destroy(child.gameObject);
						}
					}
				}
				holder.text = sender_searchLabel.text;
				if (sender == rootWindow) {
				resultsMenu.show();
				}

				// Users fill scroll view 1 and worlds fill scroll view 0; both requests start at
				// once on this tab.
				StartCoroutine(ArcadeUser.findAll(delegate(UserRecord users)  {
					displayUserList(users, resultUserPrefab, resultsWindow.GetComponentsInChildren<UIScrollView>()[1].gameObject, 83);
				}, sender_searchLabel.text));

				StartCoroutine(ArcadeWorld.findAll(delegate(WorldRecord roulettedWorlds)  {
					displayWorldList(roulettedWorlds, resultWorldPrefab, resultsWindow.GetComponentsInChildren<UIScrollView>()[0].gameObject, 179);
				}, ArcadeController.WorldType.Search, sender_searchLabel.text));
			} else {
				// Searching with the placeholder text removes the results window. A destroyed
				// Unity object compares equal to null, so a later search builds a fresh window.
				Destroy(resultsWindow);
			}
		}
}
