/*
 * Featured-world carousel. Start picks the slide width from the screen aspect ratio, requests
 * worlds with worldFeatured set to featured, passes them to BuildGridOfWorlds, and resets slide
 * state. Each time the scroll view stops moving, CheckSlide reads the centered thumb. It gives
 * that thumb's world ID to the page controller and its record to the play button, then highlights
 * only the dot whose id matches the slide.
 */
using UnityEngine;

public partial class ArcadeFeaturedWorld : MonoBehaviour {
	
	public GameObject featuredScrollView;
	public GameObject featuredView;
	public GameObject placeholder;
	public GameObject uiButtonPlay;
	public GameObject indicatorDots;
	public GameObject dot;
	public Color dotInactiveColor;
	
	public int narrowWidth = 1024;
	public int wideWidth = 1364;
	
	public int width;
	
	public float sliderSpeed = 2.0f;
	public int slideCount;
	public int visibleSlide;
	public bool slideLimitReached;
	
	public ArcadeController pageController;
	
	void Awake(){
		// If no PageController object exists, the inspector value is kept; Start reads it without
		// a null check.
		if(GameObject.Find("PageController")){
			pageController = GameObject.Find("PageController").GetComponent<ArcadeController>();
		}
		featuredScrollView.GetComponent<UIScrollView>().onStoppedMoving += CheckSlide;
	}
	
	void Start () {
		uiButtonPlay.GetComponent<BoxCollider>().enabled = false;
		// Any ratio other than exactly "4:3" uses the wide width.
		if(pageController.resolutionSpecs.aspectRatio != "4:3"){
			width = wideWidth;
		} else {
			width = narrowWidth;
		}
        GetFeaturedWorlds();
        SetupSlider();
	}
	
	void SetupSlider () {
		visibleSlide = 0;
		slideLimitReached = false;
	}
	
	void GetFeaturedWorlds () {
		StartCoroutine(ArcadeWorld.findWorlds("?conditions={\"worldFeatured\":\"featured\"}", true, 
		              (WorldRecord worlds) => {
			            BuildGridOfWorlds (worlds);
		            }));
	}
	
	void killPlaceholder () {
		Destroy (placeholder);
	}
	
	/// <summary>
	/// Resets every dot to black. CheckSlide calls this before ActivateDot so only one dot stays
	/// highlighted.
	/// </summary>
	void DeactivateDots() {
	  	FeaturedDot[] dots = indicatorDots.GetComponentsInChildren<FeaturedDot>();
		foreach(FeaturedDot dot in dots) {
			dot.gameObject.GetComponent<UISprite>().color = new Color(0, 0, 0);
		}
	}
	
	void ActivateDot(int slideNumber){
		FeaturedDot[] dots = indicatorDots.GetComponentsInChildren<FeaturedDot>();
		foreach(FeaturedDot dot in dots) {
			if(dot.id == slideNumber){
			  	dot.gameObject.GetComponent<UISprite>().color = new Color(200, 200, 200);
			}
		}
	}
	
	void CheckSlide() {
        GameObject child = featuredScrollView.GetComponent<UICenterOnChild>().centeredObject;
        // centeredObject is null while nothing is centered, and then no state changes.
        if(child != null){
		UIArcadeThumbView thumb = child.GetComponent<UIArcadeThumbView>();
		visibleSlide = thumb.slideNumber;
		pageController.SetActiveID(thumb.record.worldID);
		uiButtonPlay.GetComponent<UIButtonPlay>().record = thumb.record;
		DeactivateDots();
		ActivateDot(visibleSlide);
        }
    }
}
