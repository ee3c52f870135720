/*
 * Inspector data for the combo, with one entry per attack kept in parallel lists that the combo
 * state indexes by attack number. Awake builds the FinnMeleeComboAttackC state and registers it
 * with the Actor on the same GameObject. Add and Remove change attackCount and every list
 * together, so all lists stay the same length.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinnMeleeComboAttackProperties : MonoBehaviour {
	
	/// <summary>
	/// Must equal every list's length, because the combo wraps at this count and indexes each list
	/// with the current attack.
	/// </summary>
	public int attackCount;
	public List<float> damage = new List<float>();
	public List<float> stunTime = new List<float>();
	public List<int> frameToDealDamageOn = new List<int>();
	public List<int> frameToEndOn = new List<int>();
	public List<Vector2> knockbackVelocity = new List<Vector2>();
	public List<bool> overrideNormalMovement = new List<bool>();
	public List<Vector2> moveVelocity = new List<Vector2>();
	public List<string> animationName = new List<string>();
	public List<bool> canBePerformedInAir = new List<bool>();
	public List<bool> previousAttackMustHaveHitEnemy = new List<bool>();
	public List<string> audioClipName = new List<string>();
	public float holdTimeToStartChargeAttack;
	public float percentDamageIncreaseLevel4;
	public float percentAttackSpeedIncreaseLevel3;
	public float shakeStrength = 0.125f;
	public float shakeDecay = 0.0625f;
	
	public void Awake() {
		Actor actor = GetComponent<Actor>();
        FinnMeleeComboAttackC attack = new FinnMeleeComboAttackC(actor, this);
        actor.AddState(attack);
	}
	
	/// <summary>
	/// Appends a zeroed, empty, false entry to every list.
	/// </summary>
	public void Add() {
		this.attackCount++;
		damage.Add(0f);
		stunTime.Add(0f);
		frameToDealDamageOn.Add(0);
		frameToEndOn.Add(0);
		knockbackVelocity.Add(Vector2.zero);
		overrideNormalMovement.Add(false);
		moveVelocity.Add(Vector2.zero);
		animationName.Add(string.Empty);
		canBePerformedInAir.Add(false);
		previousAttackMustHaveHitEnemy.Add(false);
		audioClipName.Add(string.Empty);
	}
	
	/// <summary>
	/// Removes the same index from every list; an index outside the lists makes RemoveAt throw
	/// ArgumentOutOfRangeException, after attackCount has already been decremented.
	/// </summary>
	public void Remove(int index) {
		attackCount--;
		damage.RemoveAt(index);
		stunTime.RemoveAt(index);
		frameToDealDamageOn.RemoveAt(index);
		frameToEndOn.RemoveAt(index);
		knockbackVelocity.RemoveAt(index);
		overrideNormalMovement.RemoveAt(index);
		moveVelocity.RemoveAt(index);
		animationName.RemoveAt(index);
		canBePerformedInAir.RemoveAt(index);
		previousAttackMustHaveHitEnemy.RemoveAt(index);
		audioClipName.RemoveAt(index);
	}
	
	/// <summary>
	/// Only an empty audioClipName list is filled, with attackCount empty names; a partly filled
	/// list is left unchanged.
	/// </summary>
	public void Refresh() {
		if (audioClipName.Count == 0) {
			for (int i = 0; i < attackCount; i++) {
				audioClipName.Add(string.Empty);
			}
		}
	}
}
