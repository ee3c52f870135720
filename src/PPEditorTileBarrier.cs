/*
 * Editor tile for barriers: breakable, switchable and locked blocks, and the switches that control
 * them. A press either selects the tile for matching in barrier-tool mode or opens a drawer of
 * options. A drawer choice either selects the tile the same way or redefines the block type at the
 * tile's location in the project sheet. SetTarget points a switch at a barrier, turning that
 * barrier into a switchable block first.
 */
using UnityEngine;

public class PPEditorTileBarrier : PPEditorTile {
    /// <summary>
    /// The numbers are fixed because DrawerItemSelected parses the message as an int and casts it;
    /// SetTarget sends "2" for Switchable.
    /// </summary>
    public enum BarrierType
    {
        Destructible = 1,
        Switchable = 2,
        Switch = 3,
        LockedMinor = 4,
        LockedMajor = 5
    }
    
    public BarrierType barrierType;
    public HAN.GridLocation targetLocation;
    
    // Use this for initialization
    new void Start() {
        base.Start();
    }
    
    // Update is called once per frame
    void Update() {
        
    }
    
    private void gameObjectPressed(GameObject sender) {
        if (pageControllerComponent.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool == 
            PPEditorToolsDesign.DesignToolId.Barrier) {
        
            // Show grid with barriers appropriate for matching this barrier
            pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().BarrierSelected(this);
        } else {
            // Show drawer with configuration options for this tile
            pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerBarriers(gameObject);
        }
    }

    /// <summary>
    /// "configure" selects the tile for matching; any other message must parse as an int, or
    /// int.Parse throws. For example "3" makes the tile a switch button. This sheet's config info
    /// is cleared before the sheet is changed and the display rebuilt.
    /// </summary>
    private void DrawerItemSelected(string message) {
        if (message == "configure") {
            pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().BarrierSelected(this);
        } else {
            ConfigObjectManager.ConfigType removeType = ConfigObjectManager.ConfigType.Destructible;
            switch (barrierType) {
                case BarrierType.Destructible:
                    removeType = ConfigObjectManager.ConfigType.Destructible;
                    break;
                case BarrierType.LockedMajor:
                    removeType = ConfigObjectManager.ConfigType.LockedMajor;
                    break;
                case BarrierType.LockedMinor:
                    removeType = ConfigObjectManager.ConfigType.LockedMinor;
                    break;
                case BarrierType.Switch:
                    removeType = ConfigObjectManager.ConfigType.Switch;
                    break;
                case BarrierType.Switchable:
                    removeType = ConfigObjectManager.ConfigType.Switchable;
                    break;
                default:
                    break;
            }
            pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[sheetID].Clear();
            
            barrierType = (BarrierType)int.Parse(message);
            HAN.GridLocation nullLocation = new HAN.GridLocation(-1, -1);
            pageControllerComponent.project.ModifySheetWithID(sheetID, 
                delegate (ref HAN.Sheet targetSheet) {
                if (barrierType == BarrierType.Destructible) {
                    targetSheet.subdefineBlock(HAN.BlockType.Destructible, (int)location.column, (int)location.row);
                
                } else if (barrierType == BarrierType.Switchable) {
                    targetSheet.subdefineBlock(HAN.BlockType.Switchable, (int)location.column, (int)location.row);
                
                } else if (barrierType == BarrierType.Switch) {
                    targetSheet.subdefineSwitchButton((int)location.column, (int)location.row);
                
                } else if (barrierType == BarrierType.LockedMinor) {
                    targetSheet.subdefineBlock(HAN.BlockType.LockedMinor, (int)location.column, (int)location.row);
                
                } else if (barrierType == BarrierType.LockedMajor) {
                    targetSheet.subdefineBlock(HAN.BlockType.LockedMajor, (int)location.column, (int)location.row);
                }
                
                // After the change, finds the first switch whose target is no longer a switchable
                // block and replaces it with an untargeted (-1, -1) switch at the same place. The
                // break leaves the foreach before the changed list is enumerated again, so only
                // one switch is fixed per change.
                foreach (HAN.SwitchButton s in targetSheet.stillFeatures.switchButtons) {
                    HAN.Tile tile = targetSheet.TileAtColumnRow(s.targetLocation.column, s.targetLocation.row);
                    if (!targetSheet.HasSwitchableBlockAt(s.targetLocation.column, s.targetLocation.row))
                    {
                        targetSheet.stillFeatures.switchButtons.Add(new HAN.SwitchButton(s.location.column, 
                            s.location.row, -1, -1, HAN.SwitchButtonPressType.Inspect));
                        targetSheet.stillFeatures.switchButtons.Remove(s);
                         break;
                    }
                }
                }, true);
            
            UpdateDisplay();
        }
    }
    
    /// <summary>
    /// Does nothing when the target is this tile. SendMessage runs synchronously, so the target
    /// becomes a switchable block before every switch at this tile's location is rewritten to point
    /// at it.
    /// </summary>
    public void SetTarget(PPEditorTileBarrier barrier) {
        if (location == barrier.location) {
            return;
        }
        
        if (barrier.barrierType != BarrierType.Switchable) {
            barrier.SendMessage("DrawerItemSelected", ((int)BarrierType.Switchable).ToString());
        }
        
        pageControllerComponent.project.ModifySheetWithID(sheetID,
            delegate (ref HAN.Sheet targetSheet) {
                for (int i = 0; i < targetSheet.stillFeatures.switchButtons.Count; i++) {
                    if (targetSheet.stillFeatures.switchButtons[i].location == location) {
                        HAN.SwitchButton s = targetSheet.stillFeatures.switchButtons[i];
                        targetSheet.stillFeatures.switchButtons[i] = new HAN.SwitchButton (s.location.column, s.location.row, 
                            barrier.location.column, barrier.location.row, HAN.SwitchButtonPressType.Inspect);
                    }
                }
            }, true);
        
        UpdateDisplay();
    }
}
