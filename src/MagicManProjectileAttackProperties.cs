/*
 * Inspector data for a normal volley: the attack instantiates projectileObject, and each bullet
 * copies damage, speed, stun and knockback from here.
 */
using UnityEngine;

public class MagicManProjectileAttackProperties : MonoBehaviour
{
	//prefab of projectile object
	public GameObject projectileObject;

	//Projectile Properties
	public float damage;

	//More Attributes
	public float stunDuration;
	public Vector2 knockbackVelocity;
	public float projectileSpeed;

	// Use this for initialization
	public void Start ()
	{
	}
}
