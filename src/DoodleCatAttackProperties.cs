/*
 * Inspector values DoodleCatAttack reads for damage, knockback, stun, dash and delay.
 */
using UnityEngine;

public class DoodleCatAttackProperties : MonoBehaviour 
{
	public float damage;
	public float stunDuration;
	public Vector2 knockbackVelocity;
	public float dashSpeed;
	public float initialAttackDelay;
}
