/*
 * Inspector-set settings for the ground demon's projectile attack: prefab, hit values, speed and
 * range, delay, burst timing, animation and sound.
 */
using UnityEngine;

public class NightoDemonProjectileAttackProperties : MonoBehaviour
{
	public GameObject projectileObject;

	public float damage;

	public float stunDuration;

    public Vector2 knockbackVelocity;

	public float projectileSpeed;

    public float projectileRange;

    public float attackDelay;

    public bool burstAttack;

    public int numOfBurstProjectiles;

    public float delayBetweenBurstShots;

    public string attackAnimation;

    /// <summary>
    /// Frame of attackAnimation on which the first projectile fires.
    /// </summary>
    public int attackFrame;

    public AudioClip attackClip;
}
