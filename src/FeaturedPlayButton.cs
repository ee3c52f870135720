/*
 * On Awake, caches the ArcadeController from a PageController object when one exists, and routes
 * clicks on this object to PlayButtonPressed.
 */
using UnityEngine;

public class FeaturedPlayButton : MonoBehaviour {

    public ArcadeController pageController;

    void Awake() {
        if(GameObject.Find("PageController")) {
            pageController = GameObject.Find("PageController").GetComponent<ArcadeController>();
        }
        UIEventListener.Get(gameObject).onClick += PlayButtonPressed;
    }

	void Start () {
	
	}

    void PlayButtonPressed(GameObject sender) {
    }
}
