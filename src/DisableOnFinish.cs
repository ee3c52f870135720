/*
 * Hides a one-shot effect once it ends. That happens when the particle system is no longer alive,
 * or when the tk2d animator's current frame reaches the clip's frame count. It then deactivates
 * the parent object if there is one, and otherwise itself.
 */
using UnityEngine;

public class DisableOnFinish : MonoBehaviour {
	
	tk2dSpriteAnimator animator;
	ParticleSystem partSys;
	bool isParticle;
	
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
		partSys = GetComponent<ParticleSystem>();

		if(partSys != null)
		{
			isParticle = true;
		}
	}

	void OnEnable()
	{

		if(animator !=null)
		{
			animator.SetFrame(0);
			animator.SetFrame(0);
			animator.SetFrame(0);
			animator.PlayFromFrame(0);
		}
	}

	void Update()
	{

		if (isParticle) {
			if(!partSys.IsAlive())
			{
				if(transform.parent != null){
					transform.parent.gameObject.SetActive(false);
				}else{
					gameObject.SetActive(false);
				}
			}
		}

		if(animator != null)
		{
			if(animator.CurrentFrame >= animator.CurrentClip.frames.Length)
			{
				AnimationFinished();
			}
		}
	}

	/// <summary>
	/// Rewinds the animator to frame 0 and stops it before deactivating.
	/// </summary>
	void AnimationFinished()
	{
		animator.SetFrame(0);
		animator.Stop();

		if (transform.parent != null) {
			transform.parent.gameObject.SetActive (false);
		} else {
			gameObject.SetActive (false);
		}

	}

}
