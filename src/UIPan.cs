/*
 * Pans the object it sits on with FingerGestures drag events and, after a drag ends, eases it back
 * inside the pan bounds for its scale over timeAnimationLength seconds. The gesture handler moves
 * the object and records the end phase and time; Update reads that shared phase and time to run
 * the bounce-back and clears the phase once the ease is done.
 */
using UnityEngine;

public class UIPan : MonoBehaviour {
	public float width = 1024;
	public float height = 768;
	public int minTouchCount = 1;//minimum number of fingers that can touch a draggable object
	
	float timeAnimationLength = 0.25f;//duration of the animation (used for bounce back)
	float timeGesturedEnded;//used for the lerp animation
	ContinuousGesturePhase gesturePhasePan;
	GameObject pageController;
	PPEditorController pageControllerComponent;

	/// <summary>
	/// Subscribes for the object's whole life; the handler is removed in OnDestroy.
	/// </summary>
	void Awake()
	{
		FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;

		pageController = GameObject.Find("PageController");
		pageControllerComponent = pageController.GetComponent("CreateEditorController") as PPEditorController;
	}

	void OnDestroy()
	{
		FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Runs only after a drag has ended, and ends itself once lerpTime passes 1.
		if (gesturePhasePan == ContinuousGesturePhase.Ended) {
						if (gesturePhasePan == ContinuousGesturePhase.Ended) {
								float animationStopTime = timeGesturedEnded + timeAnimationLength;
								float lerpTime = 1f - (animationStopTime - Time.time) / timeAnimationLength;
				
								// On the frame lerpTime passes 1 the code below still runs, and
								// Mathf.Lerp clamps t to 1, so the object lands exactly on the
								// bound.
								if (lerpTime > 1f)
										gesturePhasePan = ContinuousGesturePhase.None;
				
								Vector2 sizeSheet = new Vector2 (width * gameObject.transform.localScale.x,
			                                height * gameObject.transform.localScale.y);
				
								// The bound is half of how far the scaled sheet exceeds the view,
								// e.g. width 1024 at scale 2: sheet 2048, xMax 512, xMin -512; at
								// scale 1 both are 0.
								float xMax = Mathf.Max (0f, (sizeSheet.x - width) / 2);
								float xMin = -xMax;
								float yMax = Mathf.Max (0f, (sizeSheet.y - height) / 2);
								float yMin = -yMax;
				
								float lerpX = gameObject.transform.localPosition.x;
								float lerpY = gameObject.transform.localPosition.y;
				
								if (gameObject.transform.localPosition.x < xMin) {
										lerpX = xMin;
								} else if (gameObject.transform.localPosition.x > xMax) {
										lerpX = xMax;
								}
								
								if (gameObject.transform.localPosition.y < yMin) {
										lerpY = yMin;
								} else if (gameObject.transform.localPosition.y > yMax) {
										lerpY = yMax;
								}
				
								// Each frame lerps from the already-moved position with a growing
								// t, so the motion slows near the target and reaches it at t = 1.
								lerpX = Mathf.Lerp (gameObject.transform.localPosition.x, lerpX, lerpTime);
								lerpY = Mathf.Lerp (gameObject.transform.localPosition.y, lerpY, lerpTime);
				
								gameObject.transform.localPosition = new Vector3 (lerpX,
			                                          lerpY,
			                                          gameObject.transform.localPosition.z);
						}
				}
	}
	
	void FingerGestures_OnGestureEvent (Gesture gesture)
	{
		// Acts only on drags whose selection is this object and only while at least minTouchCount
		// fingers are down.
		if (gesture is DragGesture && Input.touchCount >= minTouchCount && gesture.Selection == gameObject) {
			DragGesture DgGesture = (DragGesture)gesture;
			
			gesturePhasePan = DgGesture.Phase;
			
			// The two scale factors cancel, so the move is DeltaMove times width/Screen.width,
			// e.g. 10 pixels on a 2048-pixel screen with width 1024 gives 5 units.
			float deltaX = DgGesture.DeltaMove.x * gameObject.transform.localScale.x;//this should work for any object
			deltaX = deltaX * width / Screen.width / gameObject.transform.localScale.x;//for this Panel's x parent too
			float deltaY = DgGesture.DeltaMove.y * gameObject.transform.localScale.y;//this should work for any object
			deltaY = deltaY * height / Screen.height / gameObject.transform.localScale.y;//for this Panel's y parent too
			gameObject.transform.localPosition += new Vector3 (deltaX, deltaY, 0);//this should work for any object

			// The end time starts the bounce-back window read by Update.
			if (gesturePhasePan == ContinuousGesturePhase.Ended) {
				timeGesturedEnded = Time.time;
			}
		}

		
	}
}
