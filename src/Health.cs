/*
 * Tracks hit points for any object, lowering them in TakeDamage, raising them in Restore and
 * clamping them at zero. Damage is ignored while the object is dead or invincible. Otherwise it
 * lowers hit points through the CurrentHitPoints setter, which broadcasts HealthChanged and may
 * broadcast PlayerKilled. It then picks a random healthVariables entry for a hurt animation and
 * sound, and raises OnTakeDamageEvent so listeners such as invincibility and knockback components
 * can react. The Hurting coroutine keeps isHurting true until the hurt clip ends plus
 * removeHurtDelay. Start must run before damage arrives, because it sets isAlive and
 * animationCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that manages an items health.
/// Can be applied to any object that require health.
/// </summary>
public class Health : MonoBehaviour
{
    /// <summary>
    /// Variables affected by taking damage
    /// </summary>
    [SerializeField]
    private HealthVariables[] healthVariables;
    
    /// <summary>
    /// Maximum amount of damage that the player can recieve
    /// </summary>
    [SerializeField]
    private float maximumHitPoints;

    /// <summary>
    /// The current hit points
    /// </summary>
    [SerializeField]
    protected float currentHitPoints;
    
    /// <summary>
    /// Handler for take damage event
    /// </summary>
    public event OnTakeDamageHandler OnTakeDamageEvent;

    /// <summary>
    /// Handler for health change event
    /// </summary>
    public event OnHealthChangeHandler OnHealthChangeEvent;

    /// <summary>
    /// If the player is invincible
    /// </summary>
    [SerializeField]
    private bool isInvincible;
    
    /// <summary>
    /// Delay to remove hurt (invincibility frames) variable
    /// </summary>
    [SerializeField]
    private float removeHurtDelay;
    
    /// <summary>
    /// Name of an object death animation
    /// </summary>
    [SerializeField]
    private string deathAnimation = string.Empty;

    /// <summary>
    /// Should use death animation to use on death
    /// </summary>
    [SerializeField]
    private bool useDeathAnimation;

    /// <summary>
    /// Gets or sets a value indicating whether the player is alive
    /// </summary>
    private bool isAlive;
    
    /// <summary>
    /// Current health variable bieng used
    /// </summary>
    private int healthVarIndex = -1;
    
    /// <summary>
    /// How many healthvariables are avalible
    /// </summary>
    private int animationCount;

    /// <summary>
    /// Is the player in a hurt (invincibility frames state)
    /// </summary>
    private bool isHurting;

    /// <summary>
    /// Animation Controller
    /// </summary>
    private AEAnimationControllerTk2dNew animator;
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        // Looked up in children, so the animator may sit on a child sprite object; Hurting skips
        // the clip when none is found.
        animator = transform.GetComponentInChildren<AEAnimationControllerTk2dNew>();
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        isAlive = true;
        
        MaximumHitPoints = maximumHitPoints; //just in case this has not been initialized!

        // animationCount caps the random index in PlayHurtAnimation and is read only once here, so
        // replacing healthVariables after Start does not change the range.
        animationCount = healthVariables.Length;
        
        // Set before any damage so that the first drop to zero through CurrentHitPoints can
        // broadcast PlayerKilled.
        AllowSwapOnDeath = true;
        
        // Each hurt sound is registered up front so PlayHurtAnimation can later play it by name.
        for (int i = 0; i < healthVariables.Length; i++) {
            Audio.RegisterSoundEffect(healthVariables[i].hurtSoundEffect);
        }
    }
    
    /// <summary>
    /// Set the player's health.
    /// </summary>
    /// <param name="value">Value to set the player's health to.</param>
    public void SetHealth(float value)
    {
        // Goes through the CurrentHitPoints setter, so HealthChanged is broadcast, and a value at
        // or below zero is clamped and may trigger PlayerKilled.
        CurrentHitPoints = value;
    }
    
    
    /// <summary>
    /// Forces health to a certain amount, ignores any listeners
    /// </summary>
    /// <param name="value">Value to set the player's health to.</param>
    public void ForceHealth(float value)
    {
        // Writes the backing field directly, with no broadcast and no clamping, so a negative
        // value stays as given.
        currentHitPoints = value;
    }
    
    /// <summary>
    /// Set the player's maximum health.
    /// </summary>
    /// <param name="value">Maximum number hit points the player can have.</param>
    public void SetMaximumHealth(float value)
    {
        MaximumHitPoints = value;
    }
    
    /// <summary>
    /// Turn on invincibility
    /// </summary>
    public void TurnOnInvincibility()
    {
        isInvincible = true;
    }
    
    /// <summary>
    /// Turn off invincibility
    /// </summary>
    public void TurnOffInvincibility()
    {
        isInvincible = false;
    }
    
    /// <summary>
    /// Handle take damgage, called when hit by something that deals damages.
    /// </summary>
    /// <param name="damageEventArgs">Needed information to show how destructive the player was hit.</param>
    public void TakeDamage(DamageEventArgs damageEventArgs)
    {
        // Dead or invincible objects ignore damage entirely: no hit point change, no animation and
        // no event. isAlive stays false until Start runs, so damage that arrives earlier is
        // dropped as well.
        if (!isAlive || isInvincible) {
            return;
        }

        // The setter clamps at zero and broadcasts. For example, 3 hit points minus 5 damage
        // leaves 0 and may fire PlayerKilled before the death check below.
        CurrentHitPoints -= damageEventArgs.DamageAmount;
        
        PlayHurtAnimation();
        
        // Listeners are raised even on a killing blow, before isAlive is cleared below.
        FireEvent(damageEventArgs);

        // The setter has already clamped the value, so this runs when it is exactly 0. Once
        // isAlive is false, every later TakeDamage returns early.
        if (currentHitPoints <= 0) {
            isAlive = false;
            currentHitPoints = 0;
            
            // Without useDeathAnimation the object stays in the scene and is only marked dead.
            if (useDeathAnimation) {
                Kill();
            }
        }
    }

    /// <summary>
    /// Fires the event.
    /// </summary>
    /// <param name="attackInfoEventArgs">Attack info event arguments.</param>
    private void FireEvent(DamageEventArgs attackInfoEventArgs)
    {
        if (OnTakeDamageEvent != null) {
            OnTakeDamageEvent(this, attackInfoEventArgs);
        }
    }

    /// <summary>
    /// Plays the hurt animation.
    /// Depending on objects variables, should take a hurt animation and sound effect.
    /// If there are multiple, pick one randomly
    /// </summary>
    private void PlayHurtAnimation()
    {
        //sets which healthVariable index to use for audio and animation
        int i = UnityEngine.Random.Range(0, animationCount);
        healthVarIndex = i;
        
        // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
        // animationCount-1; with an empty array it is 0, and this guard keeps it from being used.
        if (healthVariables != null && healthVariables.Length > 0) {
            // Stopping by name restarts the hurt window on repeated hits, so two Hurting
            // coroutines never run and clear isHurting early.
            StopCoroutine("Hurting");
            
            // Unity cannot start a coroutine on an inactive object, so the hurt state is skipped
            // while the object is hidden.
            if (gameObject.activeInHierarchy) {
                StartCoroutine("Hurting", healthVariables[healthVarIndex].hurtAnimation);
            }
                        
            // Entries may leave hurtSoundEffect unset, and the sound is then skipped.
            if (healthVariables[healthVarIndex].hurtSoundEffect != null) {
                Audio.PlaySoundEffect(healthVariables[healthVarIndex].hurtSoundEffect.name);
            }
        }
    }

    /// <summary>
    /// If an object has a hurt animation, call it and play it
    /// </summary>
    /// <param name="animationName">Animation name to play.</param>
    private IEnumerator Hurting(string animationName)
    {
        isHurting = true;
        
        if (animator != null) {
            // Plays from frame 0, so a repeated hit restarts the clip.
            animator.PlayFromFrame(animationName, 0, true);
        
            // Waits one frame at a time until the clip stops, so the hurt window is the clip
            // length plus removeHurtDelay; with no animator it is removeHurtDelay alone.
            while (animator.IsClipPlaying(animationName)) {
                yield return new WaitForEndOfFrame();
            }
        }
        
        yield return new WaitForSeconds(removeHurtDelay);
        
        isHurting = false;
    }
    
    /// <summary>
    /// Kill this instance.
    /// </summary>
    public void Kill()
    {
        // Destroys the whole GameObject, which removes this component along with it.
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Kills the immediatly.
    /// </summary>
    private void KillImmediatly()
    {
        Destroy (gameObject);
    }
    
    //Restore the actor's health (for things like pickups) based on an amount in integers
    /// <summary>
    /// Grab an amount (in integer) the objects health is restored by.
    /// </summary>
    /// <param name="amount">An amount to restore the players health by in an int.</param>
    public void Restore(int amount)
    {
        // Both writes go through the setter, so HealthChanged can be broadcast twice. For example,
        // max 10, current 8 and restore 5 gives 13, which is then set back to 10.
        CurrentHitPoints += amount;
        
        if (currentHitPoints > maximumHitPoints)
            CurrentHitPoints = MaximumHitPoints;
    }
    
    /// <summary>
    /// Gets or sets the maximum hit points.
    /// </summary>
    /// <value>The maximum hit points.</value>
    public float MaximumHitPoints
    {
        get { return maximumHitPoints; }
        protected set { maximumHitPoints = value; }
    }
    
    /// <summary>
    /// Gets or sets the current hit points for an object with health.
    /// </summary>
    /// <value>The current hit points.</value>
    public virtual float CurrentHitPoints
    {
        get { return currentHitPoints; }
        set {
            // Every write stores first, then broadcasts HealthChanged only if the Messenger event
            // table has an entry for it.
            currentHitPoints = value;
            
            if (Messenger.eventTable.ContainsKey("HealthChanged"))
                Messenger.Broadcast("HealthChanged", this);
            
            // Any positive value re-arms AllowSwapOnDeath, so the next drop to zero broadcasts
            // PlayerKilled again.
            if (currentHitPoints > 0)
                AllowSwapOnDeath = true;
            
            // Values at or below zero are clamped to 0 in both branches. Only an active object
            // broadcasts PlayerKilled, passing its GameObject, and only while AllowSwapOnDeath is
            // true.
            if (currentHitPoints <= 0.0f && this.gameObject.activeInHierarchy) {
                currentHitPoints = 0;
                if (AllowSwapOnDeath)
                    Messenger.Broadcast("PlayerKilled", this.gameObject);
            } else if (currentHitPoints <= 0.0f) {
                currentHitPoints = 0;
            }
        }
    }
    
    //Used to force a health change, good for when initializing things.
    public void ForceHealthChange() {
        // Broadcasts unconditionally, unlike the setter, which checks the event table first.
        Messenger.Broadcast("HealthChanged", this);
    }
    
    //Enforce an object is hurt
    ///<summary>
    /// Changes the IsHurting value.
    /// </summary>
    /// <value><c>true</c> if player is in hurting (invincibility frames) state; otherwise, <c>false</c>.</value>
    public bool IsHurting
    {
        get { return isHurting; }
        protected set { isHurting = value; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Health"/> is alive.
    /// </summary>
    /// <value><c>true</c> if player is alive; otherwise, <c>false</c>.</value>
    public bool IsAlive
    {
        get { return isAlive; }
        set { isAlive = value; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Health"/> is invincible.
    /// </summary>
    /// <value><c>true</c> if invincible; otherwise, <c>false</c>.</value>
    public bool IsInvincible
    {
        get { return isInvincible; }
        set { isInvincible = value; }
    }
    
    /// <summary>
    /// Set true in Start and whenever hit points go positive; nothing in Health sets it to false.
    /// </summary>
    public bool AllowSwapOnDeath { get; set; }
}
