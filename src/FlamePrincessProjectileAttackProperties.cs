/*
 * Inspector settings for the fireball attack. Awake creates a FlamePrincessProjectileAttack bound
 * to them and adds it to the Actor on the same object, which must exist. FlamePrincessActor also
 * reads the prefab and launch velocity from here for rage fireballs.
 */
using UnityEngine;

public class FlamePrincessProjectileAttackProperties : MonoBehaviour  //This class re initilizes the fireball projecile throw start
{
    public float damage;
    public float damageLevel3 = 0;

    public float stunDuration;
    public Vector2 knockbackVelocity;

    public float launchAngle;
    public Vector2 launchVelocity;

    [Range(0.0f, 100.0f)]
    public float accuracy;
    public float projectileGravity;

    //Visual                       
    public string[] attackAnimation;
    /// <summary>
    /// Indexed together with attackAnimation, so it needs at least as many entries.
    /// </summary>
    public string[] rageAttackAnimation;
    public GameObject standardProjectile;

    public float minimumAttackDelay;

    [Range(0f, 3f)]
    public float holdTimeToCharge;

    /// <summary>
    /// Before each shot, its local x is mirrored to the facing side.
    /// </summary>
    public Transform spawnPoint;

    [HideInInspector]
    public Actor actor;

    public void Awake()
    {
        actor = GetComponent<Actor>();

        FlamePrincessProjectileAttack projectileAttack = new FlamePrincessProjectileAttack(actor, this);
        actor.AddState(projectileAttack);
    }
}
