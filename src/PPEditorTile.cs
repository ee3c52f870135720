/*
 * Base class for configurable editor tiles that holds the sheet ID and grid location of a tile.
 * Start looks up the editor controller, and EarlyStart runs that lookup before Unity calls Start.
 * UpdateDisplay redraws after a change: in Design mode it rebuilds only this tile's sheet, turning
 * the configure overlay off for the rebuild and back on if it was on. In other modes it reloads
 * Design mode.
 */
using UnityEngine;

public class PPEditorTile : MonoBehaviour {
    public GameObject pageController;
    protected PPEditorController pageControllerComponent;
    
    public int sheetID;
    public HAN.GridLocation location;
    
    // Use this for initialization
    void Awake() {
        
    }
    
    protected new void Start() {
        if (pageController != null) {
            pageControllerComponent = pageController.GetComponent<PPEditorController>();
        } else {
            Debug.LogError("Tile does not have a reference to the page controller object. \n" +
                           "If you're seeing this message in gameplay, you shouldn't be. \n" + 
                           "This script is meant for editor config.");
        }
    }
    
    public void EarlyStart() {
        Start();
    }
    
    public void UpdateDisplay () {
        if (pageControllerComponent != null) {
            if (pageControllerComponent.editorMode == EditorMode.Design) {
                bool hideConfigOverlay = pageControllerComponent.overlayBottomDesign.isActiveConfigure;
                
                // Whether configure was on is read before it is turned off, so the state can be
                // restored after the rebuild.
                pageControllerComponent.overlayBottomDesign.DeactivateConfigure();
                
                // This can't just iterate through all of the sheets, because if 
                // there are more than one sheet, it destroys the blocks on the second one
                // when it updates the first one.
                pageControllerComponent.editorBuilder.UpdateSheetsWithIds(null, sheetID);
                
                pageControllerComponent.overlayBottomConfig.Hide();
                
                if (hideConfigOverlay) {
                    pageControllerComponent.overlayBottomDesign.ActivateConfigure();
                }
            
            } else {
                pageControllerComponent.ReloadDesignMode();
                
                // Remove the popup carousel to select a new configuration in the editor
                pageControllerComponent.overlayBottomConfig.Hide();            
            }            
        }
    }   
}
