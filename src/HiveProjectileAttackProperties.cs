/*
 * Inspector settings for the hive attack: shot pattern, rotating transform, projectile prefab and
 * stats, turn duration and firing frame.
 */
using UnityEngine;

public class HiveProjectileAttackProperties : MonoBehaviour 
{
    public HiveShotPattern hiveShotPattern;
    public Transform objToRotate;
    public GameObject bulletObject;
    public float damage;
    public float stunDuration;
    public Vector2 knockbackVelocity;
    public float projectileSpeed;
    public float projectileRange;
    public float attackDelay;
    public int frameToFireProjectiles;
}
