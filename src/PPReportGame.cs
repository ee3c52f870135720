/*
 * Report form for one world: a radio mode picks offensive, broken or other, and submit sends that
 * mode's name as the reason, with the message box text, through menuController.record.ReportWorld.
 */
using UnityEngine;

public class PPReportGame : MonoBehaviour {
    public GameObject messageBox;
    public GameObject uiButtonSubmit;
    public GameObject groupContent;
    public GameObject groupThankYou;
    public UILevelDetails menuController;
    public Mode radioMode;

   public enum Mode { offensive, broken, other}

    void Awake () {
        UIEventListener.Get(uiButtonSubmit).onClick += SubmitButtonPressed;
    }

    void Start() {
        // Offensive is the reason until SwitchRadioMode changes it.
        radioMode = Mode.offensive;
        groupThankYou.SetActive(false);
    }
    
    public void SwitchRadioMode(Mode mode) {
        switch (mode) {
            case Mode.offensive:
                radioMode = Mode.offensive;
                break;
            case Mode.broken:
                radioMode = Mode.broken;
                break;
            case Mode.other:
                radioMode = Mode.other;
                break;
        }
    }

    private void SubmitButtonPressed(GameObject sender) {
         Debug.Log("Reason = " + radioMode.ToString());
         Debug.Log("Message = " + messageBox.GetComponentInChildren<UILabel>().text);
         // The enum name is sent as the reason text, so Mode.broken becomes "broken".
         string reason = radioMode.ToString();
         string message = messageBox.GetComponentInChildren<UILabel>().text;
        menuController.record.ReportWorld(reason, message, (reported) => {
            // Only success swaps the form for the thank-you group. On failure the form stays as it
            // was, so it can be sent again.
            if(reported) {
                groupContent.SetActive(false);
                groupThankYou.SetActive(true);
            }
        });
    }
}
