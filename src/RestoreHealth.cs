/*
 * Restores health when the player or an object named "Fist" enters the trigger, but only while the
 * attached Collectable allows pickup. The amount is segementsToRestore segments.
 */
using UnityEngine;

public class RestoreHealth : MonoBehaviour {
    [SerializeField]
    private int segementsToRestore;
    private Collectable collectableScript;
    
	// Use this for initialization
	void Start ()
    {
        collectableScript = GetComponent<Collectable>();
    
	}

    public void OnTriggerEnter2D(Collider2D collider2d)
    {
        if (collider2d.gameObject.tag == "Player" || collider2d.gameObject.name == "Fist")
        {
            if (collectableScript.AbleToBePickedUp)
            {
                // Health is read from the entering collider's own GameObject.
                Health health = collider2d.GetComponent<Health>();
                health.Restore(segementsToRestore);
            }
        }
    }

    
}
