/*
 * On each enable, shows the play count of the world in menuController.record with a localized
 * label and picks a medal sprite from that count.
 */
using UnityEngine;

public class PPPlayCount : MonoBehaviour {
    public UISprite medal;
    public UILabel plays;
    public UILevelDetails menuController;
    private int playCount;

    void Awake(){
        gameObject.GetComponent<UIWidget>().depth = 20;
    }
    
    void OnEnable () {
        playCount = menuController.record.worldPlayCount;
        plays.text = playCount.ToString() + " " + Language.Get("PLAYS", "CREATE, ACCOUNTS, ARCADE");
        SwitchMedal(playCount);
    }

    private void SwitchMedal(int plays) {
        // The bands are 500–1999 bronze, 2000–4999 silver, 5000–9999 gold, and 10000 or more
        // platinum. For example, 499 plays hides the medal by setting alpha to 0, while 500 shows
        // bronze.
        medal.alpha = 1;
        if(plays > 499 && plays <= 1999) {
            medal.spriteName = "bronze";
        }
        else if(plays > 1999 && plays <= 4999) {
            medal.spriteName = "silver";
        }
        else if(plays > 4999 && plays <= 9999) {
            medal.spriteName = "gold";
        }
        else if(plays > 9999) {
            medal.spriteName = "platinum";
        }
        else {
            medal.alpha = 0;
        }
    }
}
