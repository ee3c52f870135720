/*
 * Holds the punch's tuning values and its arm, fist and slap objects. In Awake it caches their
 * sprites and rest local positions, then creates the JakePunchAttack state and registers it with
 * the Actor on the same GameObject. The caching has to come first, because the state's constructor
 * hides these objects, and Enter and EndAttack reset the fist and arm to the cached positions.
 */
using UnityEngine;

public class JakePunchAttackProperties : MonoBehaviour {
	// amount of time to hold the character in place if hit
	public float stunTime = 0.25f;
	
	// shake strength when hit
	public float shakeStrength = 0.125f;

	// shake decay rate
	public float shakeDecay = 0.0625f;

	// delay before punching again
	public float groundPunchDelay = 0.5f;

	// delay for punching again after a punch in midair
	public float aerialPunchDelayBeforePunchAgain = 0.3f;

	// How fast the attack goes out
	public float speedOut;
	
	// How fast the attack comes in
	public float speedIn;
	
	// How far out the attack should go
	public float maximumDistance;
	
	// The string of the attack animation to be played
	public string attackAnimation = string.Empty;
	
	// The string of the attack animation to be played while Jake is in the air
	public string attackAnimationAir = string.Empty;
	
	// How much damage the attack deals to enemies
	public float damage;

	// How much damage the attack deals to enemies at level 3
	public float damageAtLevel3;
	
	/// <summary>
	/// Both delays are in seconds, measured against Time.time from the moment the slap was
	/// validated or performed.
	/// </summary>
	public float delayTurningPunchIntoSlap;
	public float delayTurningSlapIntoPunch;
	
	public AudioClip attackSFX;
	
	// The arm game object
	public GameObject jakeArm;
	
	// The fist game object
	public GameObject jakeFist;
	
	// The slap game object
	public GameObject jakesSlap;
	
	//copy of jakes arm sprite for calulating scale
	[HideInInspector]
	public tk2dSprite jakeArmSprite;

	/// <summary>
	/// The fist sprite's bounds set the size of the punch's hit and terrain box.
	/// </summary>
	[HideInInspector]
	public tk2dSprite jakeFistSprite;
	
	// Jakes fist original position
	[HideInInspector]
	public Vector2 jakeFistStartPosition = Vector2.zero;
	
	// Jakes arm original position
	[HideInInspector]
	public Vector2 jakeArmStartPosition = Vector2.zero;
	
	public void Awake() {
		jakeArmSprite = jakeArm.GetComponent<tk2dSprite>();
		jakeFistSprite = jakeFist.GetComponent<tk2dSprite>();
		// The positions set in the editor are recorded here as rest positions before any punch
		// moves the objects.
		jakeFistStartPosition = jakeFist.transform.localPosition;
		jakeArmStartPosition = jakeArm.transform.localPosition;
		Actor actor = GetComponent<Actor>();
		JakePunchAttack punchAttack = new JakePunchAttack(actor, this);
		actor.AddState(punchAttack);
	}
}
