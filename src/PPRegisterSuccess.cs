/*
 * Success popup: Start copies PPUserMenu's success title and message onto the labels, and
 * dismissing destroys the whole menu controller.
 */
using UnityEngine;

public class PPRegisterSuccess : UIMenuError {
    public GameObject menuController;
    private PPUserMenu menu;

    void Awake() {
        menu = menuController.GetComponent<PPUserMenu>();
        UIEventListener.Get(uiButtonDismiss).onClick += DismissButtonPressed;
    }

    void Start() {
        // A null or empty text leaves the label's own text in place.
        if(menu.successTitle != null && menu.successTitle != string.Empty) {
            title.text = menu.successTitle;
        }

        if(menu.successMessage != null && menu.successMessage != string.Empty) {
            message.text = menu.successMessage;
        }
    }

    private void DismissButtonPressed(GameObject sender) {
        Destroy(menuController);
    }
}
