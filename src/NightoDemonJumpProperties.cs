/*
 * Inspector-set jump settings: launch velocity, jump gravity scale, mid-jump firing flag.
 */
using UnityEngine;

public class NightoDemonJumpProperties : MonoBehaviour
{
	public float jumpVelocity;

	public float jumpGravityScale;

    public bool allowFiringWhileJumping;
}
