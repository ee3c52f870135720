/*
 * Runs a swipeable tutorial slide panel with one indicator dot per slide and a capture button that
 * starts the page controller's capture flow. Awake finds the page controller, wires both buttons,
 * turns off the sheet button, sets the localization keys of the three instruction labels and then
 * builds the dots. Each frame in which the scroll view's horizontal momentum differs from g, the
 * centred slide is read and its dot is highlighted. The FingerGestures object is switched off
 * while this panel is enabled and back on when it is disabled.
 */
using UnityEngine;

public class UISlidePanel : MonoBehaviour {

	public GameObject uiButtonSheet;
	public GameObject uiButtonCapture;
	public GameObject indicatorDots;
	public GameObject scrollView;
	public GameObject dot;
	public PPEditorController pageController;
	public int slideCount;
	public int visibleSlide;
	public bool slideLimitReached;
	public UIScrollView scrollViewComponent;
	public float sliderSpeed = 2f;
	/// <summary>
	/// Compared with the scroll momentum in Update; at its default of 0, CheckSlide runs only while
	/// the scroll view has horizontal momentum.
	/// </summary>
	public float g;
	public UILabel printInstructions1;
	public UILabel printInstructions2;
	public UILabel printInstructions3;
	
	void OnEnable() {
		FingerGestures.Instance.gameObject.SetActive(false);
	}
	
	void OnDisable() {
		FingerGestures.Instance.gameObject.SetActive(true);
	}

	void Awake() {
		if (GameObject.Find("PageController")) {
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}
		UIEventListener.Get(uiButtonSheet).onClick += this.SheetButtonPressed;
		UIEventListener.Get(uiButtonCapture).onClick += this.CaptureButtonPressed;
		if (scrollView != null) {
			scrollViewComponent = scrollView.GetComponent<UIScrollView>();
		}
		// Input and collider are off, but the texture colour is set to opaque white so the button
		// keeps its normal look.
		uiButtonSheet.GetComponent<UIButton>().enabled = false;
		uiButtonSheet.GetComponent<BoxCollider>().enabled = false;
		uiButtonSheet.GetComponent<UITexture>().color = new Color(1,1,1,1);
		
		printInstructions1.GetComponent<NGUILocalizeM2H>().key = "SO_YOUVE_ALREAD_DROID";
		printInstructions2.GetComponent<NGUILocalizeM2H>().key = "NEED_SKETCH_SH_DROID";
		printInstructions3.GetComponent<NGUILocalizeM2H>().key = "SWIPE_TO_THE_NE_DROID";
		
		this.Init();
	}
	
	void Update () {
		// Needs scrollViewComponent, which Awake sets only when scrollView is assigned.
		if (scrollViewComponent.currentMomentum.x != g) {
			this.CheckSlide();
		}
	}
	
	void Init () {
		int dotSpacing = 24;
		
		UISlide[] slides = this.GetComponentsInChildren<UISlide>();
		slideCount = slides.Length;
		for(int i = 0; slides.Length > i; i++) {
			float dotPosition = i * dotSpacing;
			GameObject newDot = Instantiate(dot) as GameObject;
			newDot.transform.parent = indicatorDots.transform;
			newDot.transform.localScale = new Vector3(1, 1, 1);
			newDot.transform.localPosition = new Vector3(dotPosition, 0, 0);
			newDot.GetComponent<FeaturedDot>().id = i;
		}
		
		// Example with 3 slides: dots sit at 0, 24 and 48, totalWidth is 72, and with the
		// container at x 0 it moves to -36, putting the dots at -36, -12 and 12.
		float totalWidth = (float)slides.Length * (float)dotSpacing;
		float newWidth = totalWidth / 2f;
		float midPoint = indicatorDots.transform.localPosition.x;
		float startingPosition = midPoint - newWidth;
		indicatorDots.transform.localPosition = new Vector3(startingPosition, indicatorDots.transform.localPosition.y, 0);
		
		// The dots are found with GetComponentsInChildren on this panel, so indicatorDots must sit
		// under it.
		DeactivateDots();
		ActivateDot(visibleSlide);
		
	}
	
	void OnDestroy() {
	}
	
	void DeactivateDots() {
		FeaturedDot[] dots = base.gameObject.GetComponentsInChildren<FeaturedDot>();
		foreach(FeaturedDot d in dots) {
			d.gameObject.GetComponent<UISprite>().color = new Color(0,0,0);
		}
	}
	
	void ActivateDot(int slideNumber) {
		FeaturedDot[] dots = base.gameObject.GetComponentsInChildren<FeaturedDot>();
		foreach(FeaturedDot d in dots) {
			if (d.id == slideNumber) {
				d.gameObject.GetComponent<UISprite>().color = new Color(200,200,200);
			}
		}
	}
	
	void CheckSlide() {
		// Requires a UICenterOnChild on scrollView, and the centred child must carry a UISlide;
		// while nothing is centred the highlight stays as it was.
		GameObject centered = scrollView.GetComponent<UICenterOnChild>().centeredObject;
		if (centered != null) {
			UISlide slide = centered.GetComponent<UISlide>();
			visibleSlide = slide.ID;
			DeactivateDots();
			ActivateDot(visibleSlide);
		}
	}
	
	void SheetButtonPressed(GameObject sender) {
		Debug.Log("Call the native share sheet");
		
	}
	void CaptureButtonPressed(GameObject sender) {
		// The guided flag is set before the capture call, and destroying the panel afterwards
		// triggers OnDisable, which turns FingerGestures back on.
		pageController.appStateManager.guidedModeCapture = true;
		pageController.uiMenuAddSheet.ButtonCapturePressed(SheetSize.Sheet40x20);
		Destroy(base.gameObject);
	}
	
}
