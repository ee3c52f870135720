/*
 * Holds climbing tuning values, and in Awake builds a Climbing state from them and registers it
 * with the Actor on the same object.
 */
using UnityEngine;

public class ClimbProperties : MonoBehaviour {
	public float climbingSpeed = 7.0f;
	/// <summary>
	/// The Climbing constructor reads this only once; 8 gives a 45-degree step.
	/// </summary>
	public int climbDirections = 8;
	public bool allowChoppyClimbing = true;
	public float movementFrames = 7.0f;
	public float pausedFrames = 4.0f;
	public float latchOnDelay = 0.5f;
	
	public string climbAnimation = "Climb";
	public float vinesAboveCheck_YOffset = 0.5f;
	
	// Use this for initialization
	void Awake () {
		Actor actor = GetComponent<Actor>();
		Climbing vineState = new Climbing(actor, this);
		
		actor.AddState(vineState);
	}
	
}
