/*
 * Drives the child Animators as stacked segments of a pillar. The pillar extends one segment per
 * step, holds, retracts in reverse order, holds again, and loops while activated. The grow and
 * contract phases share index, and every step waits speed seconds after the previous one. Start
 * must run before Activate, which does nothing without collected animators.
 */
using UnityEngine;

public class HazardPillarEmitter : MonoBehaviour {
	
	private string animName = "hazard_liquid_ballstack";
	
	public float speed;
	public float startHoldDuration;
	public float endHoldDuration;
	
	private Animator[] animators;
	private int count;
	private int index;
	private bool activated;
	private float startTime;
	private bool growing;
	
	// Use this for initialization
	public void Start () {
		// Every child animator counts as a segment, in hierarchy order; all start hidden so the
		// pillar begins retracted.
		animators = GetComponentsInChildren<Animator>();
		
		if (animators != null) {
			count = animators.Length;
			
			//Turn off
			for (int i = 0; i < animators.Length; i++) {
				animators[i].gameObject.SetActive(false);
			}
		}
	}
	
	void OnEnable()
	{
		ObjectLookup.manager.RegisterObject(this);
	}
	
	void OnDisable()
	{
		ObjectLookup.manager.UnRegisterObject(this);
	}
	
	public void Activate() {
		if (animators != null && animators.Length > 0) {
			activated = true;
			startTime = Time.time;
			growing = true;
		}
	}
	
	public void Deactivate() {
		activated = false;
		
		Reset();
	}
	
	public void Reset() {
		if (animators != null) {
			for (int i = 0; i < animators.Length; i++) {
				animators[i].StopPlayback();
				animators[i].gameObject.SetActive(false);
			}
			
			index = 0;
			growing = true;
		}
	}
	
	// Update is called once per frame
	public void Update () {

		if (activated) {
			Run();
		}
	}
	
	private void Run() {
		
		if ((startTime + speed) < Time.time) {
			if (growing) {
				Grow(); 
			} else {
				Contract();
			}
		}
		
	}
	
	private void Grow() {
		
		
		// With three segments, segments 0, 1 and 2 appear one per step. When index reaches 3 the
		// pillar holds for endHoldDuration, then index drops to 2 so contraction starts from the
		// top.
		if (index != count) {
			Debug.Log("Grow()");
			startTime = Time.time;
			Play(index);
			index++;
		} else if ((startTime + endHoldDuration) < Time.time) {
			startTime = Time.time;
			index--;
			growing = false; 
		}
	}
	
	private void Contract() {
		
		// Contraction rewinds down to segment 0 and leaves index at -1; after startHoldDuration,
		// growth restarts from 0.
		if (index != -1) {
			Debug.Log("Contract()");
			startTime = Time.time;
			Rewind(index);
			index--;
		} else if ((startTime + startHoldDuration) < Time.time) {
			startTime = Time.time;
			index = 0;
			growing = true; 
		}
	}

	private void Play(int index) {
		Debug.Log("Play() " + index);
		
		if (animators != null && animators.Length > 0) {
			animators[index].gameObject.SetActive(true);
			
			animators[index].speed = 1.0f;
			animators[index].Play(animName,0,0f);
		}
	}
	
	private void Rewind(int index) {
		Debug.Log("Rewind() " + index);
		
		if (animators != null && animators.Length > 0) {
			// A negative speed started at normalized time 1 plays the clip backwards, so the
			// segment visibly shrinks instead of vanishing.
			animators[index].speed = -1.0f;
			animators[index].Play(animName,0,1f);
		}
	}
}
