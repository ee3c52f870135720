/*
 * Places a scroll view horizontally for the screen shape: x is 128 when the UI Root's PPResolution
 * reports 4:3, and 0 otherwise.
 */
using UnityEngine;

public class PPTabScrollView : MonoBehaviour {

public PPResolution resolutionSpecs;
	public NoResultsMessage noResults;

	private UIScrollView scrollView;

	void Awake () {
		resolutionSpecs = GameObject.Find("UI Root").GetComponent<PPResolution>();
		scrollView = GetComponent<UIScrollView>();

	}

	void Start () {

		if(resolutionSpecs.aspectRatio != "4:3"){
			transform.SetLocalX (0);
		} else {
			transform.SetLocalX (128);
		}

	}




}
