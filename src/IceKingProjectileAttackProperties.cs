/*
 * Inspector settings for the Ice King's ice shot: its damage, freeze time and knockback, the shot
 * prefab (a ProjectileAT) with its speed and size, the point it leaves from and the attack clip.
 * Awake builds the IceKingProjectileAttack state for the Actor on the same object and adds it.
 */
using UnityEngine;

public class IceKingProjectileAttackProperties : MonoBehaviour
{
	public float damage;
	/// <summary>
	/// How long a hit enemy stays frozen; it goes out as the hit's stun duration.
	/// </summary>
	public float freezeDuration;
	public float knockback;

	public GameObject standardProjectile;
	public float projectileSpeed;
	public float projectileScale = 1f;

	/// <summary>
	/// Before each shot, its local x is mirrored to the facing side.
	/// </summary>
	public Transform spawnPoint;
	public string attackAnimation = string.Empty;

	public void Awake()
	{
		Actor actor = GetComponent<Actor>();
		actor.AddState(new IceKingProjectileAttack(actor, this));
	}
}
