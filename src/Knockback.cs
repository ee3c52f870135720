/*
 * Applies knockback and stun whenever the owner's Health reports damage. Fire sets velocity from
 * the damage's horizontal and vertical velocity plus this component's extras, multiplying the
 * horizontal part by AttackDirection, and adds the Stunned and KnockedBack flags. Update clears
 * Stunned once the hit's stun duration has passed; after that, once grounded, it zeroes horizontal
 * velocity and clears KnockedBack. Jump refuses to start while Stunned is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knockback class.
/// Responsible for applying the knockback velocity,
/// also manages the time the player is stunned.
/// </summary>
public class Knockback : MonoBehaviour
{
    /// <summary>
    /// The extra vertical velocity granted to the knockback.
    /// </summary>
    [SerializeField]
    private float extraVerticalVelocity;
    
    /// <summary>
    /// The extra horizontal velocity granted to the knockback.
    /// </summary>
    [SerializeField]
    private float extraHorizontalVelocity;
    
    /// <summary>
    /// The stun duration applied after the knockback.
    /// </summary>
    [SerializeField]
    private float stunDuration;
    
    private float startTime;
    
    private Transform2D mTransform;
    private States mState;
    private Health mHealth;

    public float ExtraHorizontalVelocity {
        get { return extraHorizontalVelocity; }
        set { extraHorizontalVelocity = value; }
    }

    public float ExtraVerticallVelocity {
        get { return extraVerticalVelocity; }
        set { extraVerticalVelocity = value; }
    }

    public void Awake() {
        mTransform = GetComponent<Transform2D>();
        mState = GetComponent<States>();
        mHealth = GetComponent<Health>();
        
        // Subscribed in Awake, so the listener is in place before any damage can be taken.
        mHealth.OnTakeDamageEvent += Fire;
    }

    public void Update() {
        if (mState.CurrentHas(StateFlags.Stunned)) {
            // Strictly greater than, so a stun of 1 starting at time 5 clears on the first frame
            // after 6.
            if (EnhancedTime.TimeAtBeginningOfFrame - startTime > stunDuration) {
                mState.Remove(StateFlags.Stunned);
            }
        }
        else if (mState.CurrentHas(StateFlags.OnGround) && !mState.CurrentHas(StateFlags.Stunned) && mState.CurrentHas(StateFlags.KnockedBack)) {
            mTransform.CurrentVelocity = new Vector2(0.0f, mTransform.CurrentVelocity.y);
            mState.Remove(StateFlags.KnockedBack);
        }
    }

    /// <summary>
    /// Fire the specified sender and eventArgs.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="eventArgs">Event arguments.</param>
    public void Fire(object sender, DamageEventArgs eventArgs) {
        // Each hit overwrites the serialized stunDuration with its own value.
        SetStunDuration(eventArgs.StunDuration);
        // For example, HorizontalVelocity 4, extra 2, direction -1, VerticalVelocity 3 and extra 1
        // give (-6, 4); a direction of 0, as JumpOn sends, gives no horizontal push.
        mTransform.CurrentVelocity = new Vector2(((eventArgs.HorizontalVelocity + extraHorizontalVelocity) * eventArgs.AttackDirection), (eventArgs.VerticalVelocity + extraVerticalVelocity));
        mState.Add(StateFlags.Stunned);
        mState.Add(StateFlags.KnockedBack);
    }
    
    /// <summary>
    /// Sets the stun duration.
    /// </summary>
    /// <param name="duration">Duration.</param>
    public void SetStunDuration(float duration) {
        startTime = EnhancedTime.TimeAtBeginningOfFrame;
        stunDuration = duration;
    }
}
