/*
 * Drives multi-step jumping from a designer-set array of JumpVariables, one entry per jump in
 * sequence, each giving velocity, gravity delay, gravity scale, animation and sound. JumpStart
 * picks the next entry, sets the Jumping and InAir states, turns off gravity and the ground check,
 * and sets the vertical velocity; JumpRelease cuts the upward velocity. Update counts elapsed time
 * against the entry's gravity delay to restore the ground check, resets the count on the ground,
 * and picks landing or fall animations from the state flags. Awake must run first so that the
 * component references and the CanJump flag exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Jump Component
/// </summary>
[Serializable()]
public class Jump : MonoBehaviour
{
    /// <summary>
    /// JumpVariables to store all jump animations and sound effects
    /// </summary>
    [SerializeField]
    private JumpVariables[] jumpVariables;
    
    ///<summary>
	/// The fall animation plays in the air, but does only if this isn't left empty and depends on changing height.
	///</summary>
	[SerializeField]
	private string fallAnimation = string.Empty;

    ///<summary>
	/// The fall animation plays in the air, but does only if this isn't left empty and depends on changing height.
	///</summary>
	[SerializeField]
	private string fallNonJumpAnimation = string.Empty;

    ///<summary>
	/// The landing animation, must be not left empty and depends on current state OnGround
	///</summary>
	[SerializeField]
	private string landAnimation = string.Empty;

    ///<summary>
	/// Keep track on which jump the player is on, reset when on ground.
	/// Based on the designer's array size
	///</summary>
	private int currentJumpCount;

    /// <summary>
	/// Component variables
	/// </summary>
	private Transform2D mTransform;
    private Gravity mGravity;
    private States mStates;
    private AEAnimationControllerTk2d animator;
    
    private float elapsedTimeJump;
	private bool continueJump;
    
    private float gravityScale = 1.0f;
    private float velocity;
	
	private float delay;

    /// <summary>
    /// Jump Variables access get + set
    /// </summary>
    /// <value>The jump variables.</value>
    public JumpVariables[] JumpVariables {
        get { return jumpVariables; }
        set { jumpVariables = value; }
    }

    /// <summary>
    /// Current jump count access get + set
    /// </summary>
    /// <value>The current jump count.</value>
    public int CurrentJumpCount {
        get { return currentJumpCount; }
        set { currentJumpCount = value; }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake() {
        mTransform = GetComponent<Transform2D>();
        mGravity = GetComponent<Gravity>();
        mStates = GetComponent<States>();
		animator = GetComponentInChildren<AEAnimationControllerTk2d>();
        
        // Marks the actor as able to jump as soon as this component wakes.
        mStates.Add(StateFlags.CanJump);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start() {
		// Each entry's sound is registered by reference here; JumpStart later plays it by name.
		foreach (JumpVariables jump in jumpVariables) {
            Audio.RegisterSoundEffect(jump.SoundEffect);
        }
    }

    /// <summary>
    /// Starts a jump
    /// </summary>
    public void JumpStart() {
        if (jumpVariables.Length == 0) {
            return;
        }
        
        // A stunned actor cannot jump; Knockback clears Stunned when the stun time runs out.
        if (mStates.CurrentHas(StateFlags.Stunned)) {
            return;
        }
        
        // Standing on the ground while not mid-jump, or climbing, restarts the sequence at the
        // first entry.
        if (mStates.CurrentHas(StateFlags.OnGround) && !mStates.CurrentHas(StateFlags.Jumping)) {
            currentJumpCount = 0;
        }
        
        if (mStates.CurrentHas(StateFlags.Climbing)) {
            currentJumpCount = 0;
        }
        
		// Once the count reaches the array length, further presses do nothing until the count is
		// reset. For example, with two entries a ground jump uses index 0, an air jump index 1,
		// and a third press is ignored.
		if (currentJumpCount < jumpVariables.Length) {
            //Makes sure the current jump count doesn't go out of bounds
            if (currentJumpCount >= jumpVariables.Length) {
                currentJumpCount = 0;
            }

            //Might only be true if all jumping is jump on damage.
            if (mStates.CurrentHas(StateFlags.KnockedBack)) {
                // A knocked-back actor always uses the last entry.
                currentJumpCount = jumpVariables.Length - 1;
            }

            //SHOULD be true if you are in air from falling unexpectedly, will use the first jump velocity
            //If this does not need to be done, you can remove this check
            if (mStates.CurrentHas(StateFlags.InAir) && currentJumpCount <= 0 && jumpVariables.Length > 1) {
                // An actor already in the air with no jump taken, for example after walking off a
                // ledge, starts from the entry at index 1 rather than index 0 when there is one.
                currentJumpCount++;
            }
			
			//Continue jumping until timer is up
			continueJump = true;
			
			// Restarts the gravity delay timer that Update advances.
			elapsedTimeJump = 0f;
			
			//Turns off gravity
            mGravity.DisableGravity();
			
			//Turns off ground check, hopefully checks top of player
			mGravity.DisableGroundCheck();

            //Current states added/removed
            mStates.Add(StateFlags.Jumping);
            mStates.Add(StateFlags.InAir);

            mStates.Remove(StateFlags.Idle);
            mStates.Remove(StateFlags.OnGround);
            // Clearing KnockedBack here keeps Knockback.Update from zeroing horizontal velocity on
            // the next landing.
            mStates.Remove(StateFlags.KnockedBack);

            velocity = jumpVariables[currentJumpCount].Velocity;
            delay = jumpVariables[currentJumpCount].GravityDelay;

            // A GravityScale of zero in the entry is treated as unset and falls back to 1.
            if (jumpVariables[currentJumpCount].GravityScale != 0.0f) {
                gravityScale = jumpVariables[currentJumpCount].GravityScale;
            } else {
                gravityScale = 1.0f;
            }
            
			animator.Play(jumpVariables[currentJumpCount].Animation, true, true);
			Audio.PlaySoundEffect(jumpVariables[currentJumpCount].SoundEffect.name);
			
			//Sets velocity of the jump
			mTransform.CurrentVelocity = new Vector2(mTransform.CurrentVelocity.x, velocity);
			
			// Advanced after use so that the next press takes the following entry.
			currentJumpCount++;
		}
	}
    
    ///<summary>
    /// Releases the jump, but only on first jump.
    /// </summary>
    public void JumpRelease() {
        // Acts only during a jump. It zeroes vertical velocity at once, so a short tap gives a
        // short hop, and it ends the timed phase before the gravity delay runs out.
        if (mStates.CurrentHas(StateFlags.Jumping)) {
            mGravity.EnableGroundCheck();
            mTransform.CurrentVelocity = new Vector3(mTransform.CurrentVelocity.x, 0);
            continueJump = false;
        }
    }
    
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public void Update() {
        //Do nothing if no jump variables are put in!
        if (jumpVariables.Length == 0) {
            return;
        }
        
        //Try not to think of running these who's not active!
        if (mStates.CurrentHas(StateFlags.Stunned)) {
            return;
        }
        
        //Get rid of current jump count if on ground
        if (mStates.CurrentHas(StateFlags.OnGround) && !mStates.CurrentHas(StateFlags.Jumping)) {
            currentJumpCount = 0;
        }

        #region Moving between jumping and landing.
        // Three phases: once the delay has elapsed the ground check returns; before that the timer
        // advances by scaled delta time; and when neither jumping nor climbing, the ground check
        // is forced back on. For example, a delay of 0.2 at 60 fps takes about 12 frames.
        if (continueJump && mStates.CurrentHas(StateFlags.Jumping) && elapsedTimeJump >= delay) {
            mGravity.EnableGroundCheck();
            continueJump = false;
        }
        else if (continueJump && mStates.CurrentHas(StateFlags.Jumping) && elapsedTimeJump < delay) {
            elapsedTimeJump += EnhancedTime.DeltaTimeScaled;
        }
        else if (!mStates.CurrentHas(StateFlags.Jumping) && !mStates.CurrentHas(StateFlags.Climbing)) {
            mGravity.EnableGroundCheck();
            continueJump = false;
        }
        #endregion

        //Landing animation
        if (mStates.CurrentHas(StateFlags.Landed)) {
            // Runs on every frame that Landed is set, replaying the landing clip, or stopping the
            // animator when no landing clip is named.
            if (landAnimation != string.Empty) {
                Debug.Log("Trying to play landing animation");
                animator.Play(landAnimation);
            }
            else {
                Debug.Log("Landing animation was empty");
                animator.Stop();
            }
        }
        
        //Do the falling physics, otherwise don't and set to a normal fall state when done.
        //Cancel attack animation if needed, otherwise just fall normally
        if (mStates.CurrentHas(StateFlags.FallingNonJump) && !mStates.CurrentHas(StateFlags.Falling) && !mStates.CurrentHas(StateFlags.Attacking)
            && !mStates.CurrentHas(StateFlags.Climbing)) {
            // Walking off a ledge plays the first jump's animation when no non-jump fall clip is
            // named.
            if (fallNonJumpAnimation == string.Empty) {
                animator.Play(jumpVariables[0].Animation);
            }
            else {
                animator.Play(fallNonJumpAnimation);
            }
        }
        else if (mStates.CurrentHas(StateFlags.Falling) && !mStates.CurrentHas(StateFlags.Attacking)) {
            //Sprite
            if (fallAnimation == string.Empty) {
                // With no fall clip named, the jump animation is replayed only while it is already
                // playing; otherwise the current frame is left as it is.
                if(animator.IsClipPlaying(jumpVariables[0].Animation)) {
                    animator.Play(jumpVariables[0].Animation);
                }
                else {
                //If the fall animation is left empty, still fall with the jump animation frame, but with the change in height.
                }
            }
            else {
                animator.Play(fallAnimation);
            }

        }
        else {
            //Landing animation covers it.
        }
    }
	#region TempDesignerFunctions
	public void AddNewJump()
	{
		// Rebuilt through a List because arrays cannot grow; the new entry goes at the end.
		List<JumpVariables> arr = new List<JumpVariables>(jumpVariables);
		arr.Add(new JumpVariables());
		jumpVariables = new JumpVariables[arr.Count];
		jumpVariables = arr.ToArray();
	}
	
	public void RemoveJump(int index)
	{
		List<JumpVariables> arr = new List<JumpVariables>(jumpVariables);
		// RemoveAt throws for an index outside the array.
		arr.RemoveAt(index);
		jumpVariables = new JumpVariables[arr.Count];
		jumpVariables = arr.ToArray();
	}
	#endregion
}
