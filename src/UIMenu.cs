/*
 * Pops a menu panel in and out: Start collapses menuIndex, enabling scales it from nothing to full
 * over 0.2 s, and the dismiss button destroys the whole menu object.
 */
using UnityEngine;

public class UIMenu : MonoBehaviour {

    public GameObject menuIndex;
    
    public GameObject uiButtonDismiss;
    
    void Awake() {
        UIEventListener.Get(uiButtonDismiss).onClick += Dismiss;
    }
    
    void Start() {
        menuIndex.SetActive(true);
        menuIndex.transform.SetScale(0f, 0f, 0f);
    }
    
    void OnEnable() {
        menuIndex.SetActive(true);
        TweenScale.Begin(menuIndex, 0.2f, new Vector3(1f, 1f, 1f));
    }
    
    void OnDisable() {
        TweenScale.Begin(menuIndex, 0.2f, new Vector3(0f, 0f, 0f));
        menuIndex.SetActive(false);
    }
    
    void Dismiss(GameObject sender) {
        Destroy(gameObject);
    }

}
