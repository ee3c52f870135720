/*
 * Inspector-tuned values for the charged strike. Awake builds the FinnMeleeChargeAttack state from
 * them and registers it with the Actor on the same GameObject, which must be present.
 */
using UnityEngine;

public class FinnMeleeChargeAttackProperties : MonoBehaviour {
	
	public string animationStartName = string.Empty;
	public string animationHoldName = string.Empty;
	public string animationReleaseName = string.Empty;
	/// <summary>
	/// Damage is dealt once, on the first frame between damageOnFrame and endDamageOnFrame
	/// inclusive.
	/// </summary>
	public int damageOnFrame;
	public int endDamageOnFrame = 1;
	public int endOnFrame;
	[Range(0, 100)]
	public float damage;
	public float stunDuration = .5f;
	public Vector2 knockbackVelocity = Vector2.zero;
	[Range(0, 100)]
	public float timeToHitMax;
	[Range(0, 100)]
	public float maximumHoldTime;
	public float meleeRange = 5.0f;
	public float shakeStrength = 0.4f;
	public float shakeDecay = 0.0625f;
	
	public void Awake() {
		Actor actor = GetComponent<Actor>();
		FinnMeleeChargeAttack attack = new FinnMeleeChargeAttack(actor, this);
		actor.AddState(attack);
	}
}
