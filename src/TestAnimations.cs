/*
 * Plays or queues one named animation at startup on the controller found on this object or its
 * children.
 */
using UnityEngine;

public class TestAnimations : MonoBehaviour {
	private AEAnimationControllerTk2d animationController;
	public string animation = string.Empty;
	public bool testAddToQ = false;

	public void Awake()
	{
		this.animationController = base.GetComponent<AEAnimationControllerTk2d>();
		if (this.animationController == null)
		{
			// Falls back to the first controller found among the children.
			this.animationController = base.GetComponentInChildren<AEAnimationControllerTk2d>();
		}
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log("Starting animation");
		// testAddToQ picks queueing over immediate play; only immediate play logs whether the clip
		// is playing.
		if( testAddToQ )
		{
			this.animationController.AddToQueue(animation, false, true);
		}
		else
		{
			this.animationController.Play(animation, false, true, false);
			Debug.Log("IS PLAYING: " + (this.animationController.IsClipPlaying(animation)));
		}
	}
}
