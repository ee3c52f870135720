/*
 * Holds an id and an on/off flag for one dot; Toggle flips isActive through Activate and
 * Deactivate, which change only that flag.
 */
using UnityEngine;

public class FeaturedDot : MonoBehaviour {

    public int id;
    public bool isActive;

    void Awake () {
    }
    void Start () {
        
    }
    
    private void Toggle() {
        if(!isActive) {
            Activate();
        }
        else {
            Deactivate();
        }
    }

    private void Activate() {
        isActive = true;
    }

    private void Deactivate() {
        isActive = false;
    }

}
