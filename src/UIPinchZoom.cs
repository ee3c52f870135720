/*
 * Scales its object from FingerGestures pinch events. After a pinch ends, it eases the scale back
 * into the range 1 to zoomScaleMax over timeAnimationLength seconds. Tap events are only logged.
 * The handler records the pinch phase and end time, which Update reads to run the ease and then
 * clear the phase.
 */
using UnityEngine;

public class UIPinchZoom : MonoBehaviour {
	public float zoomScaleMax = 9;
	public int zoomScaleBlocks = 3;
	public int zoomScaleLines = 7;
	/// <summary>
	/// Reference height that converts pinch deltas into scale changes.
	/// </summary>
	public float height = 768;
	
	float timeAnimationLength = 0.25f;//duration of the animation (used for bounce back)
	float timeGesturedEnded;//used for the lerp animation
	ContinuousGesturePhase gesturePhasePinch;
	
	void Awake()
	{
		// Subscribes for the object's whole life; the handler is removed in OnDestroy.
		FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
	}
	
	void OnDestroy()
	{
		FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Eases from the current scale each frame with a growing t, landing on the limit at t = 1
		// and then resetting the phase. Only the scale changes; the position is left as it is.
		if (gesturePhasePinch == ContinuousGesturePhase.Ended) {
			if (gesturePhasePinch == ContinuousGesturePhase.Ended) {
				float animationStopTime = timeGesturedEnded + timeAnimationLength;
				float lerpTime = 1f - (animationStopTime - Time.time) / timeAnimationLength;
				
				if (lerpTime > 1f)
					gesturePhasePinch = ContinuousGesturePhase.None;
				
				//perform the actual pinch zoom on the gameobject
				if (gameObject.transform.localScale.y < 1) {
					float lerpScale = Mathf.Lerp (gameObject.transform.localScale.y, 1, lerpTime);
					gameObject.transform.localScale = new Vector3 (lerpScale,
					                                               lerpScale, gameObject.transform.localScale.z);
				} else if (gameObject.transform.localScale.y > zoomScaleMax) {
					float lerpScale = Mathf.Lerp (gameObject.transform.localScale.y, zoomScaleMax, lerpTime);
					gameObject.transform.localScale = new Vector3 (lerpScale,
					                                               lerpScale, gameObject.transform.localScale.z);
				}
				
			}
		}
	}
	
	void FingerGestures_OnGestureEvent (Gesture gesture)
	{
		if (gesture is TapGesture) {
			Debug.Log ("Tapped: " + ((TapGesture)gesture).Taps);
		}
		
		if (gesture is PinchGesture) {
			PinchGesture pinchGesture = ((PinchGesture)gesture);
			
			gesturePhasePinch = pinchGesture.Phase;
			
			//perform the actual pinch zoom on the gameobject
			float ratioToParent = gameObject.transform.localScale.y / height;
			float deltaPinch = pinchGesture.Delta * ratioToParent;//this should work for any object
			gameObject.transform.localScale += new Vector3 (deltaPinch, deltaPinch, 0);
			
			// The end time starts the ease-back window read by Update.
			if (gesturePhasePinch == ContinuousGesturePhase.Ended) {
				timeGesturedEnded = Time.time;
			}
		}
		
		
	}
}
