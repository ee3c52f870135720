/*
 * Once enabled, the fix button archives this record. On success the MyProjects scene loads; on
 * failure the details menu switches to report mode.
 */
using UnityEngine;

public class ArcadeDeniedGame : MonoBehaviour {

	public WorldRecord record;
	public HANProject project;
    public GameObject uiButtonFix;
	public UILevelDetails menuController;
	
	void OnEnable() {
        UIEventListener.Get(uiButtonFix).onClick += FixMyGame;
    }
	
	void FixMyGame(GameObject sender){
		record.Archive((bool deleted) => {
			if(deleted){
				AppStateManager.LoadingToScene("MyProjects", false);
			} else {
				menuController.SwitchMenuMode(UILevelDetails.Mode.report);
			}
		});
	}
}
