/*
 * Welcome screen closed by its button: a press scales it down over 0.2 s and runs
 * closeButtonAction, which destroys it, through PPUtility.tweenWait with the same 0.2.
 */
using UnityEngine;

public class WelcomeScreen : MonoBehaviour {
	
	public GameObject closeButton;
	// Use this for initialization
	void Awake () {
		UIEventListener.Get(closeButton).onClick += this.closeButtonPressed;
	}
	
	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void closeButtonAction() {
		Destroy(this.gameObject);
	}
	
	void closeButtonPressed(GameObject sender) {
		PPUtility util = new PPUtility();
		StartCoroutine(util.tweenWait(null, new System.Action(this.closeButtonAction), 0.2f));
		
		TweenScale.Begin(this.gameObject, 0.2f, new Vector3(0.02f,0.02f,0.02f));
	
	}
	
	
}
