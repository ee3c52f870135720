/*
 * Holds the buzz-saw dash's damage area, damage, stun time, knockback and speed.
 */
using System;
using UnityEngine;

[Serializable]
public class DoodleWizardBuzzSawProperties : MonoBehaviour
{
	public Collider2D buzzSawDamageArea;

	public float damage;

	public float stunDuration;

	public Vector2 knockbackVelocity;

	public float moveSpeed;
}
