/*
 * Form panel that moves selection through its PPUIInput fields in child order, and can hide itself
 * when the UserController's mode differs from its menuType.
 */
using UnityEngine;

public class Userform : MonoBehaviour {
	public PageController pageController;
	public GameObject selectorButton;
	public UserController.UserMode menuType;
	public bool isActive;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Hide any user menu that is not our displayed menu.
	void checkMenuState() {
		if (pageController.GetComponent<UserController>().userMode != menuType) {
			this.gameObject.SetActive(false);
			isActive = false;
		}
	}
	
	/// <summary>
	/// Selects the input after thisField in child order; when thisField is last or not a child,
	/// nothing is selected, and thisField itself stays selected.
	/// </summary>
	public void nextInput(PPUIInput thisField) {
		bool doNext = false;
		foreach (PPUIInput input in this.gameObject.GetComponentsInChildren<PPUIInput>()) {
			if (doNext) {
				input.selected = true;
				break;
			}
			if (input == thisField) {
				doNext = true;
			}
		}
	}
	// Update is called once per frame
	void Update () {	
	}
}
