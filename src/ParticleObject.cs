/*
 * Deactivates its own object when its effect ends: when the particle system is no longer alive, or
 * when the tk2d animator stops playing its current clip.
 */
using UnityEngine;

public class ParticleObject : MonoBehaviour {

	ParticleSystem particleSys;
	tk2dSpriteAnimator spriteAnimator;
	bool particleOrAnimator = true;

	// Use this for initialization
	void Start () {

		particleSys = GetComponent<ParticleSystem>();
		if(particleSys != null)
		{
			particleOrAnimator = true;
		}

		spriteAnimator = GetComponent<tk2dSpriteAnimator>();
		// When both components are present the animator is used, because it is tested second.
		if(spriteAnimator != null)
		{
			particleOrAnimator = false;
		}
	}

	void OnEnable () {
	}

	void Update()
	{
		if (particleOrAnimator) {
			
			if(!particleSys.IsAlive())
			{
				gameObject.SetActive(false);
			}
		} else {
			if (!spriteAnimator.IsPlaying (spriteAnimator.CurrentClip)) {
				gameObject.SetActive (false);
			}
		}
	}
}
