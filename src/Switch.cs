/*
 * Drives a toggle switch that controls every SwitchBlock sharing its switchID. Activate sets the
 * starting state from startOn or the saved switchesOn list and plays the matching idle clip. It
 * also initializes the matching blocks and gives each one a distinct depth by height. Hit flips
 * the state, updates the save, plays a transition clip and queues the idle clip, then tells the
 * matching blocks to switch. A cooldown blocks further toggles for delayBetweenSwitches seconds.
 * The switch stays registered in ObjectLookup from Awake until it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Switch : MonoBehaviour {

    public int switchID;
    public bool startOn;
    public float delayBetweenSwitches;
    private AEAnimationControllerTk2dNew animController;
    private SwitchBlock[] switchBlocks;
    
    /// <summary>
    /// Stays false until Activate runs, so Hit before Activate does nothing.
    /// </summary>
    public bool CanSwitch { get; protected set; }
    public bool State { get; protected set; }
    
    // Use this for initialization
    public void Awake () {
        animController = GetComponentInChildren<AEAnimationControllerTk2dNew>();
        ObjectLookup.manager.RegisterObject(this);
    }
    
    public void OnDestroy()
    {
        ObjectLookup.manager.UnRegisterObject(this);
    }
    
    public void Activate()
    {
        State = startOn;
        CanSwitch = true;

        // A saved "on" record can only force the state on; without one, startOn decides.
        if (this.GetComponent<GUID>() && GameSaveData.SaveData.switchesOn.Contains(GetComponent<GUID>().ID)) {
          State = true;
        }
        
        if (State && animController != null)
        {
            animController.Play("On", true, true, false);
        }
        else if (!State && animController != null)
        {
            animController.Play("Off", true, true, false);
        }

        // Snapshot of the registered blocks taken at activation; SwitchSwitches reads the list
        // again each time.
        switchBlocks = ObjectLookup.manager.switchBlocks.ToArray();

        var okaySwitchBlocks = new System.Collections.Generic.List<SwitchBlock>();
        for(int i = 0; i < switchBlocks.Length; i++)
        {
            if(switchBlocks[i].SwitchId == switchID)
            {
                switchBlocks[i].Initialize(State);
                okaySwitchBlocks.Add(switchBlocks[i]);
            }
        }

        // sort by height descending.
        okaySwitchBlocks = okaySwitchBlocks.OrderByDescending(go => go.gameObject.transform.localPosition.y).ToList();
        
        // After sorting, the highest block gets z 0, the next 0.05, and so on: blocks at y 4, 2
        // and 0 get z 0, 0.05 and 0.10.
        for (int i = 0; i < okaySwitchBlocks.Count; i++)
        {
            GameObject current = okaySwitchBlocks[i].gameObject;
            
            current.transform.localPosition = new Vector3(current.transform.localPosition.x,
                                                            current.transform.localPosition.y,
                                                            i*0.05f);
        }

    }
    
    public void Hit()
    {
        SwitchState();
    }
    
    void SwitchState()
    {
        if (CanSwitch)
        {
            
            State = !State;
            Audio.PlaySoundEffect("sfx_stage_switchactivate");
            
            if (State)
            {
                // The save keeps only switches that are currently on: the ID is added here and
                // removed when turned off.
                if (this.GetComponent<GUID>()) {
                  GameSaveData.AddToSwitchesOn(this.GetComponent<GUID>().ID);
                }

                if (animController != null)
                {
                    // Plays the transition clip, then queues the idle clip to follow it.
                    animController.Play("ToOn", true, false, true);
                    animController.AddToQueue("On", false, true);
                }
            }
            else
            {
                if (this.GetComponent<GUID>()) {
                  GameSaveData.RemoveFromSwitchesOn(this.GetComponent<GUID>().ID);
                }

                if (animController != null)
                {
                    animController.Play("ToOff", true, false, true);
                    animController.AddToQueue("Off", false, true);
                }
            }
            
            SwitchSwitches();
            // The coroutine clears CanSwitch before its first yield, so a second Hit in the same
            // frame is already ignored.
            StartCoroutine(DelaySwitching());
        }
    }
    
    void SwitchSwitches()
    {
        Audio.PlaySoundEffect("sfx_stage_switchbarricadeturnover");
        
        // The lookup list is read fresh, so blocks registered after Activate are also switched.
        SwitchBlock[] switchBlocks = ObjectLookup.manager.switchBlocks.ToArray();
        for (int i = 0; i < switchBlocks.Length; i++)
        {
            if (switchBlocks[i].SwitchId == switchID)
            {
                switchBlocks[i].SwitchTo(State);
            }
        }
    }
    
    IEnumerator DelaySwitching()
    {
        CanSwitch = false;
        yield return new WaitForSeconds(delayBetweenSwitches);
        CanSwitch = true;
    }
}
