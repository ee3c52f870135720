/*
 * Inspector-set tuning for bounce projectiles. MagicManBounceBullet.InitializeBullet copies these
 * values into each bullet, and MagicManAIActor.Start adds one second to amountOfTimeBeforeDeath to
 * get its bounce attack cooldown.
 */
using UnityEngine;

public class MagicManBounceProjectileAttackProperties : MonoBehaviour
{
    public GameObject   projectileObject;           // Our projectile prefab

    // Generic projectile propterties - paramters
    public float        damage;                     // Damage caused when hit by a projectile
    public float        stunDuration;               // Amount of time the player is stunned for when hit by a projectile
    public Vector2      knockbackVelocity;          // Amount of velocity the player receives with x, y knockback

    public float        startingProjectileSpeed;    // The speed that a magicMan bullet starts with before slowing down
    /// <summary>
    /// MagicManBounceBullet multiplies this by EnhancedTime.DeltaTimeScaled each Update, and
    /// minimumSpeed below is the floor.
    /// </summary>
    public float        negativeAccelerationPerFrame;     // The amount of speed lost each frame 
    public float        minimumSpeed;
    public float        amountOfTimeBeforeDeath;// The amount of time before a bullet disappears after its creation

    public void Start()
    {
    }

}
