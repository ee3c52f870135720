using UnityEngine;
using SimpleJSON;

/// <summary>
/// Shows one user in a results list. Awake finds the child label and sprite and the
/// AppStateManager, and clicked stores the user record as the searched user before loading the User
/// scene.
/// </summary>
public class UIArcadePlayerResult : MonoBehaviour {
	public bool userSet;

	public UISprite avatar;
	public UIButton avatarButton;

	UILabel userName;
	UIButton nameButton;

	AppStateManager appStateManager;
	
	// Use this for initialization
	void Start () {

	}

	void Awake() {
		userName = gameObject.GetComponentInChildren<UILabel>();
		if (avatar == null)
			avatar = gameObject.GetComponentInChildren<UISprite>();
		userSet = false;

		if(appStateManager == null && GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			// Creating any such result clears the manager's current project.
			appStateManager.currentProject = null;
		}
	}

	/// <summary>
	/// Depends on the AppStateManager found in Awake, which stays null when the scene has no object
	/// of that name.
	/// </summary>
	void clicked() {
		appStateManager.searchUser = User;
		Application.LoadLevel("User");
	}
	
	public virtual UserRecord User {
		get;
		set;
	}

	public string Name {
		set {
			userName.text = value;
		}
	}

}
