/*
 * Runs a guide menu that slides in from the right, along with its help links. showMenu and
 * hideMenu only set flags. Update then moves the object by slideRate × deltaTime each frame until
 * x reaches 820 (shown) or 1024 (hidden), and stops there. The first four buttons pass a document
 * name and title to showPDF; the other four open web pages through Application.OpenURL.
 */
using UnityEngine;

public class UIMenuGuide : MonoBehaviour {
    
    private AppStateManager appStateManager;
    
    public GameObject buttonGettingStarted;
    public GameObject buttonDrawCapture;
    public GameObject buttonDrawInApp;
    public GameObject buttonSketchGuide;
    public GameObject buttonFAQs;
    public GameObject buttonVideos;
    public GameObject buttonSupport;
    
    public GameObject buttonFloorsStats;
    
    /// <summary>
    /// isActive is the requested state used by toggleMenu; isShowing and isHiding are the motion in
    /// progress, and at most one of them is true at a time.
    /// </summary>
    private bool isActive = false;
    private bool isShowing = false;
    private bool isHiding = false;
    
    
	void Awake() {
	    if (GameObject.Find("AppStateManager")) {
		    appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
	    }
	    
	    UIEventListener.Get(buttonGettingStarted).onClick += buttonGettingStartedPressed;
	    UIEventListener.Get(buttonDrawCapture).onClick += buttonDrawCapturePressed;
	    UIEventListener.Get(buttonDrawInApp).onClick += buttonDrawInAppPressed;
	    UIEventListener.Get(buttonSketchGuide).onClick += buttonSketchGuidePressed;
	    UIEventListener.Get(buttonFAQs).onClick += buttonFAQsPressed;
	    UIEventListener.Get(buttonVideos).onClick += buttonVideosPressed;
	    UIEventListener.Get(buttonSupport).onClick += buttonSupportPressed;
	    UIEventListener.Get(buttonFloorsStats).onClick += buttonFloorsStatsPressed;

    }

    /// <summary>
    /// Slide speed in local units per second. At 1500 and 60 fps a frame moves 25 units, so the
    /// 204-unit trip takes about 9 frames.
    /// </summary>
    public float slideRate = 1500f;

    void Start () {

    }
    
    void Update () {
	    float delta = slideRate * Time.deltaTime;
	    
	    if (isShowing) {
		    float newX = transform.localPosition.x - delta;
		    
		    // Clamps at 820 and stops, so a long frame cannot carry the menu past its shown
		    // position.
		    if (newX < 820) {
			    newX = 820;
			    isShowing = false;
		    }
		    
		    Vector3 newPosition = new Vector3 (newX, transform.localPosition.y, transform.localPosition.z);
	    	
		    transform.localPosition = newPosition;
		    
	    } else if (isHiding) {
		    float newX = transform.localPosition.x + delta;
	    	
		    bool canErase = false;
		    
		    // Clamps at the hidden position of 1024 and stops.
		    if (newX > 1024) {
			    newX = 1024;
			    isHiding = false;
		    }
		    
		    Vector3 newPosition = new Vector3 (newX, transform.localPosition.y, transform.localPosition.z);
    	
		    transform.localPosition = newPosition;
		    
	    }

    }

    /// <summary>
    /// Flips the requested state, so a tap during a slide reverses direction from wherever the menu
    /// currently is.
    /// </summary>
    public void toggleMenu() {
	    if (isActive) {
		    hideMenu ();
	    } else {
		    showMenu ();
	    }
    }

    public void showMenu() {
	    isActive = true;
	    isShowing = true;
	    isHiding = false;
    }

    public void hideMenu() {
	    isActive = false;
	    isHiding = true;
	    isShowing = false;
    }
    
    private void showPDF(string filename, string title) {
    }
    
    private void buttonGettingStartedPressed(GameObject sender) {
	    showPDF("floors_walkthrough_getting_started", "Floors Getting Started");
    }
    
    private void buttonDrawCapturePressed(GameObject sender) {
	    showPDF("floors_walkthrough_capture", "Draw & Capture");
    }
    
    private void buttonDrawInAppPressed(GameObject sender) {
	    showPDF("floors_walkthrough_DIA", "Draw-in-App");
    }
    
    private void buttonSketchGuidePressed(GameObject sender) {
	    showPDF("floors_sketch_guide", "Floors Sketch Guide");
    }
    
    /// <summary>
    /// The remaining buttons leave the app for web pages through Application.OpenURL.
    /// </summary>
    private void buttonFAQsPressed(GameObject sender) {
	    Application.OpenURL("http://studio.example/faq/");
    }
    
    private void buttonVideosPressed(GameObject sender) {
	    Application.OpenURL("http://studio.example/floors-videos");
    }
    
    private void buttonSupportPressed(GameObject sender) {
	    Application.OpenURL("http://support.studio.example");
    }
    
    private void buttonFloorsStatsPressed(GameObject sender) {
	    Application.OpenURL("http://studio.example/floors-stats");
    }
    
}
