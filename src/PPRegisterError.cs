/*
 * Error popup: Start copies PPUserMenu's error title and message onto the labels, and dismissing
 * destroys the whole menu controller.
 */
using UnityEngine;

public class PPRegisterError : UIMenuError {
    public GameObject menuController;
    private PPUserMenu menu;

    void Awake() {
        menu = menuController.GetComponent<PPUserMenu>();
        UIEventListener.Get(uiButtonDismiss).onClick += DismissButtonPressed;
    }

    void Start() {
        // A null or empty text leaves the label's own text in place.
        if(menu.errorTitle != null && menu.errorTitle != string.Empty) {
            title.text = menu.errorTitle;
        }

        if(menu.errorMessage != null && menu.errorMessage != string.Empty) {
            message.text = menu.errorMessage;
        }
    }

    private void DismissButtonPressed(GameObject sender) {
        Destroy(menuController);
    }
}
