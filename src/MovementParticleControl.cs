/*
 * Emits ink particles from the child "InkParticles" object while the character moves, and turns
 * the emitter to face the direction of travel. Awake sets up the emitter and starts a coroutine
 * that reads the velocity from Transform2D once per frame. ActivateMovementParticle stops that
 * coroutine again when the toggle is off for this character.
 */
using UnityEngine;
using System.Collections;

public class MovementParticleControl : MonoBehaviour {
	
	[SerializeField] private Transform particleObj;
	private ParticleSystem _particleSystem;
	
	[SerializeField] private bool isActive;
	
	private Transform2D _transform;
	
	// allow turning this off for specific characters
	[SerializeField] private bool allowMovementParticleControl = true;
	
	/// <summary>
	/// Emission starts off, and only UpdateParticle switches it on once it sees a velocity.
	/// </summary>
	private void Awake () {
		_transform = GetComponent<Transform2D>();
		
		particleObj = transform.FindChild("InkParticles");
		if (particleObj != null) {
			_particleSystem = particleObj.GetComponentInChildren<ParticleSystem>();
			_particleSystem.enableEmission = false;
			_particleSystem.renderer.sortingLayerName = "Player";
			_particleSystem.renderer.sortingOrder = 3;
		}
		
		ActivateMovementParticle();
	}

	public void ActivateMovementParticle() {
		if (particleObj != null)
			StartCoroutine("UpdateParticle");
		
		if (particleObj == null || !allowMovementParticleControl) {
			isActive = false;
			if (_particleSystem != null)
				_particleSystem.enableEmission = false;
			StopCoroutine("UpdateParticle");
		}
	}

	private IEnumerator UpdateParticle() {
		while (true) {
			// Any nonzero velocity counts as moving: the emitter is turned to the heading angle,
			// and each new particle's startRotation gets the negative of that angle.
			if (Mathf.Abs(_transform.CurrentVelocity.magnitude) > 0f) {
				isActive = true;
				_particleSystem.enableEmission = true;
				_particleSystem.startRotation = -FindAngleBetweenVectors(_transform.CurrentVelocity) * Mathf.Deg2Rad;
				particleObj.eulerAngles = new Vector3(0f, 0f, FindAngleBetweenVectors(_transform.CurrentVelocity));
			} else {
				isActive = false;
				_particleSystem.enableEmission = false;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Returns the counterclockwise angle in degrees from deltaXY2 (right by default) to deltaXY,
	/// from 0 up to but not including 360; a velocity of (0, -1) gives Atan2 = -π/2, adding 2π
	/// gives 3π/2, so the result is 270.
	/// </summary>
	private float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = new Vector2()) {

		if (deltaXY2 == new Vector2()) {
			deltaXY2 = Vector2.right;
		}

		float fullTurn = 2 * Mathf.PI;
		float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);
		if (angle < 0) {
			angle = angle + fullTurn;
		}
		angle = angle*(180/Mathf.PI);
		return angle;
	}
}
