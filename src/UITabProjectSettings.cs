/*
 * Shows the open project's title on a tab and, on click, opens a project settings menu over the
 * page controller's main overlay. The title comes from metadata looked up by project ID, or
 * "Untitled" when no project is loaded. The new menu receives this tab's label.
 */
using UnityEngine;

public class UITabProjectSettings : MonoBehaviour {
	//Page Controller and everything it references.
	public PPEditorController pageController;
	public UILabel projectTitle;
	public string projectID;
	public GameObject menu;
	
	void Awake () {
		if (GameObject.Find("PageController")) {
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}
	}
	
	void Start() {
		// Start runs after Awake, so this needs a PageController object in the scene.
		if (pageController.project != null) {
			projectID = pageController.project.ProjectID();
			HANProjectMetaData meta = HANProject.MetaDataForProjectID(projectID);
			projectTitle.text = meta.worldTitle;
		} else {
			projectTitle.text = "Untitled";
		}
	}
	
	void OnClick() {
		pageController.backToTitle = false;
		GameObject thisMenu = Instantiate(menu) as GameObject;
		thisMenu.transform.parent = pageController.overlayMain.transform;
		thisMenu.transform.localScale = new Vector3(1,1,1);
		thisMenu.transform.localPosition = new Vector3(512,-384,0);
		thisMenu.GetComponent<UIMenuProjectSettings>().tabTitle = projectTitle;
	}
}
