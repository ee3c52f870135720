/*
 * Carries one hit's data from the attacker to a ReactToDamage handler: the source object, the
 * knockback velocities, the damage amount, the direction, the stun time, and the primary and
 * secondary damage types.
 */
using UnityEngine;

public class DamageEventArgs : System.EventArgs
{

    /// <summary>
    /// The comments mark which types the player is immune to or cannot inflict on itself.
    /// CupcakeReactToDamage treats only Freeze specially.
    /// </summary>
    public enum DamageTypes
    {
        // All characters - nobody is immune
        Normal,
        // Main Attack - player can't be damaged by own
        Melee,
        // Charge Attack - player can't be damaged by own
        ChargedMelee,
        // Bounce Attack - player can't be damaged by own
        BounceDamage,
        // Explosion, Including player blow attack, thrown eggs - player can't be damaged by own
        Explosion,
        // Invincibility - player can't be damaged by own
        Invincibility,
        // Ice, freezer, cold - player immune
        Freeze,
        // Fire, flames - player immune
        Fire,
        // Lava, magma, melt - player immune
        Lava,
        // Projectiles, bullets, things thrown by enemies - player can't be damaged by own
        Projectile,
        // Life or Death things - player immune
        Crush

    }


    public DamageEventArgs() { }
    /// <summary>
    /// Copies all eight properties one by one. Object is a reference, so both instances point at
    /// the same source GameObject.
    /// </summary>
    public DamageEventArgs(DamageEventArgs copiedArgs)
    {
        this.Object = copiedArgs.Object;
        this.HorizontalVelocity = copiedArgs.HorizontalVelocity;
        this.VerticalVelocity = copiedArgs.VerticalVelocity;
        this.DamageAmount = copiedArgs.DamageAmount;
        this.AttackDirection = copiedArgs.AttackDirection;
        this.StunDuration = copiedArgs.StunDuration;
        this.DamageType = copiedArgs.DamageType;
        this.SecondaryDamageType = copiedArgs.SecondaryDamageType;
    }


    public GameObject Object
    {
        get;
        set;
    }

    public float HorizontalVelocity
    {
        get;
        set;
    }

    public float VerticalVelocity
    {
        get;
        set;
    }

    public float DamageAmount
    {
        get;
        set;
    }

    public float AttackDirection
    {
        get;
        set;
    }

    /// <summary>
    /// CupcakeReactToDamage treats 0 as no stun: a running stun timer is left alone, and with none
    /// running the timer ends at once.
    /// </summary>
    public float StunDuration
    {
        get;
        set;
    }

    /// <summary>
    /// A Freeze value here makes the cupcake stop, show its ice block and lose its attack until the
    /// stun ends.
    /// </summary>
    public DamageTypes DamageType
    {
        get;
        set;
    }

    public DamageTypes SecondaryDamageType
    {
        get;
        set;
    }
}
