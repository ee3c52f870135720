/*
 * Holds the tuning values for a jumping slam attack. In Awake it builds three slam states
 * (LemongrabSlam, LemongrabSlamJump, LemongrabSlamMiss) for the AIActor on the same GameObject,
 * passing each the actor and this component, and then registers them with AddState. The public
 * fields are plain data set in the inspector, and nothing in this class reads or changes them
 * after Awake.
 */
using UnityEngine;

/// <summary>
/// Place this script on the actor with the Lemongrab behavior
/// MUST ASSIGN PROPERTIES TO THE IDLE STATE
/// </summary>

public class SlamProperties : MonoBehaviour {
    public float slamDamage;
    public float slamDownSpeed;
    public Vector2 jumpVelocity;        // Which speeds to set the lemongrab's Y and X velocities when he begins jumping
    public float slamDelayAtTopOfJump;  // How long to wait at the apex of the jump before slamming down
    public float apexHeight;            // Specifically the height which defines when the player will exit the hold frames of his air animation to perform the downward slam
    public float slamMissStuckTime;     // How long Lemongrab stays allows stuck with his butt in the ground if he misses
    
    /// <summary>
    /// The eight animation fields are clip names given as strings, and nothing here checks that
    /// they match clips on the actor.
    /// </summary>
    public string jumpIntroAnimation;   // Lemongrab's transformation into a ball as he begins his slam (quick animation before he flies up)
    public string jumpHoldAnimation;    // Lemongrab's ball form in mid-air after he's done slamming down (?)
    public string buttIntroAnimation;   // Lemongrab's transformation into buttform (animation when he's punching down) 
    public string buttHoldAnimation;    // Lemongrab's buttform just before he collides with the ground
    public string buttContactAnimation; // Lemongrab's buttform after he collides with the ground
    public string buttMissAnimation;    // Lemongrab's buttform if he misses the slam and collides with an edge
    public string buttStuckAnimation;   // Lemongrab's buttform when he's stuck in the ground
    public string buttExitAnimation;    // Lemongrab's buttform when he frees himself from being stuck in the ground

    // Use this for initialization
    void Awake() {
        // Create all slam states
		AIActor myActor = GetComponent<AIActor>();
        // Awake needs an AIActor on this GameObject, because GetComponent yields null without one
        // and the AddState calls below would then fail. All three states share the same actor and
        // the same instance of this component.
        LemongrabSlam             idleState = new LemongrabSlam(myActor, this);
        LemongrabSlamJump          slamState = new LemongrabSlamJump(myActor, this);
        LemongrabSlamMiss         stuckState = new LemongrabSlamMiss(myActor, this); 

        // Add states
        myActor.AddState(idleState);
        myActor.AddState(slamState);
        myActor.AddState(stuckState);

        // This script could theoretically be used to create several different lemongrabs who all move differently
    }
}
