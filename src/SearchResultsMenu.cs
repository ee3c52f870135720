/*
 * Slides the search results panel in and out, and links its exit button, search button and text
 * input to SearchTab.goSearch. Hiding slides the panel off to the right and destroys it when the
 * tween ends. The tween callbacks find their target through UITweener.current.
 */
using UnityEngine;

public class SearchResultsMenu : MonoBehaviour {

	public GameObject searchBar;
	public ArcadeSearchExit exitButton;
	public ArcadeSearchButton searchButton;
	private SearchTab searchTab;

	private GameObject rootWindow;

	public GameObject overlay;

	void Awake () {
		rootWindow = GameObject.Find("Window");
		searchTab = rootWindow.GetComponentInChildren<SearchTab>();
		exitButton = gameObject.GetComponentInChildren<ArcadeSearchExit>();
		searchButton = gameObject.GetComponentInChildren<ArcadeSearchButton>();
		UIEventListener.Get(exitButton.gameObject).onClick += exitSearch;
		EventDelegate.Add(searchButton.gameObject.GetComponent<UIButton>().onClick, searchTab.goSearch);
		EventDelegate.Add(gameObject.GetComponentInChildren<PPUIInput>().onSubmit, searchTab.goSearch);
	}

	public void show () {
		if (overlay != null) {
			overlay.SetActive(true);
		}
		// Slides the panel to its resting spot at x 0 over 0.2 seconds.
		TweenPosition open = TweenPosition.Begin(gameObject, .2f, new Vector3(0, 0, 0));
	}
	public void hide () {
		if (overlay != null) {
			overlay.SetActive(false);
		}
		TweenPosition open = TweenPosition.Begin(gameObject, .2f, new Vector3(1000, 0, 0));
		// goAway destroys the panel once the slide finishes, so each hide ends the panel's life.
		EventDelegate.Add(open.onFinished, goAway);
	}

	void exitSearch (GameObject sender) {
		hide();
	}

	/// <summary>
	/// Moves the running tweener's own object out to x 5000, then embiggen sets its scale back to
	/// 1.
	/// </summary>
	void moveSearch () {
		GameObject activeObject = UITweener.current.gameObject;
		TweenPosition open = TweenPosition.Begin(activeObject, .2f, new Vector3(5000, 0, 0));
		EventDelegate.Add(open.onFinished, embiggen);
	}

	void goAway () {
		GameObject activeObject = UITweener.current.gameObject;
		Destroy(activeObject);
	}

	void embiggen () {
		GameObject activeObject = UITweener.current.gameObject;
		activeObject.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
