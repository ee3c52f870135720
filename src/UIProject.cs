/*
 * A project tile. On click it makes its project the page controller's active ID and instantiates
 * the details dialog prefab, which reads that ID as soon as it wakes. Its character head is set
 * from projectCharacter in Start.
 */
using UnityEngine;

public class UIProject : MonoBehaviour {
	public AppStateManager appStateManager;
	public string projectID;
	public string projectTitle;
	public HAN.HeroType projectCharacter;
	public string projectThumb;
	public MyProjectsController pageController;
	public UIProjectDetails menuController;
	public UICharacterHead characterSwap;

	void Awake() {
		if(GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
	}

	void Start() {
		characterSwap.hero = projectCharacter;
		// The head may have run its own Start already, so it is redrawn with this hero.
		characterSwap.SwitchStartHero(projectCharacter);
		PPLanguage.updateParentFont(gameObject);
	}

	void OnClick() {
		pageController.backToTitle = false;
		// The active ID must be set before Instantiate, because the dialog's Awake reads
		// pageController.currentActiveID straight away.
		pageController.SetActiveID(projectID);
		GameObject details = (GameObject)Instantiate (pageController.projectDetails) as GameObject;
		// fromButton is assigned after the dialog's Awake has already run, so Init cannot use it.
		details.GetComponent<UIProjectDetails>().fromButton = gameObject;
		details.SetActive(true);
		if(GetComponent<AudioSource>()!=null) {
			GetComponent<AudioSource>().Play();
		}
	}

}//class
