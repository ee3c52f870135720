/*
 * Drives panning and zooming of the transform it sits on from FingerGestures events. A one-finger
 * drag pans directly, two touches hand over to a coroutine that pinches and pans each frame with
 * smoothed values, and a tap can zoom onto the last touched sheet. Update runs time-based eases: a
 * bounce back into the pan bounds and zoom range after a gesture ends, and an ease toward
 * targetPanAndZoom after a tap or a programmatic request. FixedUpdate steps a rate-based zoom.
 * Every change is reported as a UIPanZoomChanged message to the page controller object. Start
 * needs the PPEditorController found in Awake.
 */
using UnityEngine;
using System.Collections;

public class UIPanPinchZoom : MonoBehaviour
{
		public float width;
		public float height;
		private float maxSheetWidth;
		private float maxSheetHeight;
		public float sheetScreenMarginX = 50f;
		public float sheetScreenMarginY = 170f;
		private float zoomSheetTolerance;
		private float sheetZoomScale;
		public int minTouchCount = 1;//minimum number of fingers that can touch a draggable object
		private bool adjacentSheetTapZoomEnabled;
		public float zoomScaleMin = 1;
		public float zoomScaleMax = 9;
		public int zoomScaleBlocks = 3;
		public int zoomScaleLines = 7;
		public float zoomCloseTolerance = 0.4f;
		/// <summary>
		/// A tap zooms in to zoomTapScaleSheet when below it and out to zoomTapScaleFar otherwise;
		/// ZoomOutForStaging also uses zoomTapScaleFar.
		/// </summary>
		public float zoomTapScaleClose = 5.4f;
		public float zoomTapScaleSheet = 2.7f;
		public float zoomTapScaleFar = 0.6f;
		private bool singleTapZoomEnabled = true;
		public float zoomDuration = 0.1f;
		public float pinchZoomFactor = 1.5f;
		/// <summary>
		/// When true, drags are damped outside the bounds, the bounce-back pans into them, and
		/// screenPointToScrollViewPoint clamps to half the view size.
		/// </summary>
		public bool restrictPan = true;
		/// <summary>
		/// Cleared when a two-finger gesture starts and set again in Update only once no touches
		/// remain, so lifting after a pinch is not handled as a tap.
		/// </summary>
		public bool shouldProcessTap = true;
		/// <summary>
		/// False while a tap or GoToTargetPanAndZoom target is pending; Update then jumps straight
		/// to the target once the ease window has passed and no touches remain.
		/// </summary>
		private bool tapFinalized = true;
		public bool neverAllowDoubleTap = false;
		/// <summary>
		/// Blocks panning while exactly one touch is down; OnFingerUp clears it.
		/// </summary>
		public bool restrictSingleFingerPan = false;
		/// <summary>
		/// True while HandleTwoFingerGesture owns the touches; the one-finger pan path is skipped
		/// meanwhile.
		/// </summary>
		public bool twoFingerGestureInProgress = false;
		/// <summary>
		/// Set when a tracked finger lifts while two or more touches remain, so the next gesture
		/// event starts a new two-finger pass with a fresh pair.
		/// </summary>
		private bool shouldResetTwoFingerGesture = false;

		public Transform center;
		public Transform fingerOne;
		public Transform fingerTwo;
		/// <summary>
		/// Screen pixels per UI unit, set in Start, e.g. a 1536-pixel-high screen over an
		/// activeHeight of 768 gives 2.
		/// </summary>
		public float coordinateMultiplier;

		/// <summary>
		/// In pixels: when the fingers' |dx|+|dy| is below this, the pinch scale change is damped.
		/// </summary>
		public int gapDistThreshold = 225;
		private Vector2 gestureStartPosition;
		private Transform selfTransform;
		private float timeAnimationLength = 0.45f;//duration of the animation (used for bounce back)
		private float timeGesturedEnded;//used for the lerp animation
		private float timeTapEnded;
		public bool doubleTapEnabled = true;
		private GestureRecognitionState lastGestureState;
		/// <summary>
		/// Holds the target local x, the target local y and, in z, the target uniform scale;
		/// Vector3.zero means no target.
		/// </summary>
		private Vector3 targetPanAndZoom;
		
		//state variables for lerping the zoom over time
		public float lerpTargetScale;
		public float lerpTargetRate;
		private Vector2 lerpTargetSourceLocation;
		/// <summary>
		/// Within this distance of the target, the tap ease snaps each value exactly onto it.
		/// </summary>
		public float lerpSnapThreshold = 0.005f;
		
		//variables for handling scroll to target and snap zoom functionality
		public Vector2 tapPositionCentered;
		private bool hasZoomedToSheet;
		private PPEditorSheet targetSheet;
		private UISprite targetSheetSprite;
		
		public GameObject pageController;
		PPEditorController pageControllerComponent;
		UIScrollView stagingScrollView;
		
		void OnDestroy()
		{
		}
	
		/// <summary>
		/// Pairs with OnEnable so the handler is subscribed only while enabled; clearing the
		/// two-finger flags lets the next two-touch gesture start a fresh pass.
		/// </summary>
		void OnDisable()
		{
				FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
				shouldResetTwoFingerGesture = false;
				twoFingerGestureInProgress = false;
		}

		void OnEnable()
		{
				FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
		}

		void OnFingerUp( FingerUpEvent e )
		{
				// Lifting a finger allows single-finger panning again.
				restrictSingleFingerPan = false;
				
		}                                                                                                                     
		
		void Awake()
		{
				pageController = GameObject.Find ("PageController");

				// pageControllerComponent stays null when the object or component is missing, and
				// Start reads through it.
				if (pageController != null && pageController.GetComponent<PPEditorController>() != null) {
						pageControllerComponent = pageController.GetComponent<PPEditorController>();
				}

				
				// Cached because every pan and zoom step reads and writes this transform.
				selfTransform = transform;
				
		}
	
		void Start()
		{
				// For example, a 2048x1536 screen with activeHeight 768 gives a multiplier of 2,
				// height 768 and width 768*2048/1536 = 1024, so width and height are the screen in
				// UI units.
				coordinateMultiplier = (float) Screen.height / pageControllerComponent.nguiUiRoot.activeHeight;
				height = pageControllerComponent.nguiUiRoot.activeHeight;
				width = height * ((float)Screen.width / (float)Screen.height);
				// Margins subtracted from the view size in UI units.
				maxSheetWidth = width - sheetScreenMarginX;
				maxSheetHeight = height - sheetScreenMarginY;
				
				stagingScrollView = pageControllerComponent.panelStaging.sheetScrollView.GetComponent<UIScrollView>();
		}
		// Update is called once per frame
		void Update ()
		{
				// The event handler only records the state; turning Ended into the start of the
				// bounce window here, and resetting to Ready, makes each gesture end start the
				// window once.
				if (lastGestureState == GestureRecognitionState.Ended) {
						lastGestureState = GestureRecognitionState.Ready;
						timeGesturedEnded = Time.time;
						pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);
				}
				
				// Taps are allowed again only once every finger has lifted.
				if (!shouldProcessTap && Input.touchCount == 0) {
						shouldProcessTap = true;
				}
					
				// The bounce runs while Time.time is within timeAnimationLength of the last
				// gesture end; since that time starts at 0, it also runs at the start of play.
				// lerpTime grows from 0 at the end to 1 when the window closes, e.g. 0.5 at 0.225
				// seconds.
				if (Time.time - (timeGesturedEnded + timeAnimationLength) <= 0) {
		
						float animationStopTime = timeGesturedEnded + timeAnimationLength;
						float lerpTime = 1f - (animationStopTime - Time.time) / timeAnimationLength;
		
						// On the frame the window opens lerpTime is exactly 0; this return leaves
						// all of Update, so the tap ease below also skips that frame.
						if (lerpTime == 0) return;
								
						if (restrictPan)
						{
								Vector4 xyMaxMin = getPositioningBoundaries();
								float xMax = xyMaxMin.x;
								float xMin = xyMaxMin.y;
								// Only the bounce widens the vertical bounds by 135 units each
								// way; drag damping uses the unwidened bounds.
								float yMax = xyMaxMin.z + (135);
								float yMin = xyMaxMin.w - (135);
						
								float lerpX = selfTransform.localPosition.x;
								float lerpY = selfTransform.localPosition.y;
								
								// The position is clamped to a target and then eased toward it
								// from the current position; Mathf.Lerp clamps t, so it lands on
								// the bound at t = 1.
								if (selfTransform.localPosition.x < xMin) {
										lerpX = xMin;
								} else if (selfTransform.localPosition.x > xMax) {
										lerpX = xMax;
								}
								
								if (selfTransform.localPosition.y < yMin) {
										lerpY = yMin;
								} else if (selfTransform.localPosition.y > yMax) {
										lerpY = yMax;
								}
		
								lerpX = Mathf.Lerp (selfTransform.localPosition.x, lerpX, lerpTime);
								lerpY = Mathf.Lerp (selfTransform.localPosition.y, lerpY, lerpTime);
								
								selfTransform.localPosition = new Vector3 (lerpX,
												lerpY,
												selfTransform.localPosition.z);
						}
						
						// Out of the zoom range, the scale eases back to the limit. Position is
						// scaled by the same ratio, which keeps the content point at the view
						// centre there, because that point p sits at the centre when the position
						// is -p*scale.
						if (selfTransform.localScale.y < zoomScaleMin) {
								float lerpScale = Mathf.Lerp (selfTransform.localScale.y, zoomScaleMin, lerpTime);
								Vector3 panOntoScreen = Vector3.Lerp( selfTransform.localPosition, selfTransform.localPosition * (zoomScaleMin / selfTransform.localScale.x), lerpTime);
								selfTransform.localScale = new Vector3 (lerpScale,
										lerpScale, selfTransform.localScale.z);
								selfTransform.localPosition = panOntoScreen;
						} else if (selfTransform.localScale.y > zoomScaleMax) {
								float lerpScale = Mathf.Lerp (selfTransform.localScale.y, zoomScaleMax, lerpTime);
								Vector3 panOntoScreen = Vector3.Lerp( selfTransform.localPosition, selfTransform.localPosition * (zoomScaleMax / selfTransform.localScale.x), lerpTime);
								selfTransform.localScale = new Vector3 (lerpScale,
										lerpScale, selfTransform.localScale.z);
								selfTransform.localPosition = panOntoScreen;
						}
						
						pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);
			
				}
		
				// Eases toward a tap or requested target for timeAnimationLength after
				// timeTapEnded; a zero target means none is pending.
				if (targetPanAndZoom != Vector3.zero && Time.time - (timeTapEnded + timeAnimationLength) <= 0) {
						float animationStopTime = timeTapEnded + timeAnimationLength;
						float lerpTime = 1f - (animationStopTime - Time.time) / timeAnimationLength;
						
						float lerpX = Mathf.Lerp (selfTransform.localPosition.x, targetPanAndZoom.x, lerpTime);
						float lerpY = Mathf.Lerp (selfTransform.localPosition.y, targetPanAndZoom.y, lerpTime);
						float lerpScale = Mathf.Lerp (selfTransform.localScale.x, targetPanAndZoom.z, lerpTime);
						
						// Snapping within lerpSnapThreshold makes each value reach the target
						// exactly instead of approaching it forever.
						if (Mathf.Abs(selfTransform.localPosition.x - targetPanAndZoom.x) <= lerpSnapThreshold) {
								lerpX = targetPanAndZoom.x;
						}
						if (Mathf.Abs(selfTransform.localPosition.y - targetPanAndZoom.y) <= lerpSnapThreshold) {
								lerpY = targetPanAndZoom.y;
						}
						if (Mathf.Abs(selfTransform.localScale.x - targetPanAndZoom.z) <= lerpSnapThreshold) {
								lerpScale = targetPanAndZoom.z;
						}
						
						selfTransform.localPosition = new Vector3 (lerpX, lerpY, selfTransform.localPosition.z);
						selfTransform.localScale = new Vector3 (lerpScale, lerpScale, selfTransform.localScale.z);
						pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);
				}
				//direct zoom and pan if target objects have been lost
				else if (!tapFinalized && FingerGestures.Touches.Count == 0) {
						// This lands the target exactly even if the ease did not finish, but it
						// waits until all fingers are up.
						tapFinalized = true;
						selfTransform.localPosition = new Vector3 (targetPanAndZoom.x, targetPanAndZoom.y, selfTransform.localPosition.z);
						selfTransform.localScale = new Vector3 (targetPanAndZoom.z, targetPanAndZoom.z, selfTransform.localScale.z);
						pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);
				}
		}
		
		/// <summary>
		/// Steps the zoom by lerpTargetRate per second around lerpTargetSourceLocation until the
		/// scale passes lerpTargetScale, then zeroes the rate. For example, 1 to 2 in 0.5 seconds
		/// gives a rate of 2, so each fixed step of 0.02 s adds 0.04.
		/// </summary>
		void FixedUpdate ()
		{
				//check to see if the scale is still less than target
				if ((lerpTargetRate < 0 && selfTransform.localScale.x > lerpTargetScale )||
						(lerpTargetRate > 0 && lerpTargetScale > selfTransform.localScale.x)) {
						zoomDelta_atFingerLocation(lerpTargetRate * Time.deltaTime, lerpTargetSourceLocation);
						pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);
				} else {
						lerpTargetRate = 0;
				}
		}
		
		/// <summary>
		/// Returns (xMax, xMin, yMax, yMin) in that order. Each is half of how far the scaled view
		/// exceeds the view at zoomScaleMin, clamped so max &gt;= 0 &gt;= min. For example, width
		/// 1024, zoomScaleMin 1 and scale 3 give xMax 1024 and xMin -1024; at or below zoomScaleMin
		/// all four are 0.
		/// </summary>
		Vector4 getPositioningBoundaries()
		{
				Vector2 sizeSheet = new Vector2 (width * selfTransform.localScale.x,
						height * selfTransform.localScale.y);
	
				
				float xMax = (sizeSheet.x - width * zoomScaleMin) / 2;
				float xMin = -xMax;
				float yMax = (sizeSheet.y - height * zoomScaleMin) / 2;
				float yMin = -yMax;
				
				//some hack to prevent lots of space on the edge
				xMax = Mathf.Max (0, xMax);
				xMin = Mathf.Min (0, xMin);
				yMax = Mathf.Max (0, yMax);
				yMin = Mathf.Min (0, yMin);
				
				return new Vector4 (xMax, xMin, yMax, yMin);
		}
		
		public void DisableZoomSheetTarget()
		{
				// With no last touched sheet, neither the tap condition nor doubleTapHandler sets
				// a target.
				pageControllerComponent.sheetLastTouched = null;
		}
		
		/// <summary>
		/// Runs as a coroutine per event so the two-finger pass and the tap input block can wait
		/// across frames.
		/// </summary>
		IEnumerator FingerGestures_OnGestureEventHandler (Gesture gesture)
		{
				pageController.SendMessage("UIPanZoomChanged",SendMessageOptions.DontRequireReceiver);

				// Any gesture type reaching Ended starts the bounce-back in Update.
				lastGestureState = gesture.State;
			
				if (lastGestureState == GestureRecognitionState.Started) {
						gestureStartPosition = gesture.Position;
				}
	
				// If two or more touches are down and no pair is tracked, or the tracked pair was
				// lost, the two-finger pass takes over. This event waits for that pass and is not
				// handled further.
				if (shouldResetTwoFingerGesture || !twoFingerGestureInProgress) {
						if (FingerGestures.Touches.Count > 1) {
								shouldResetTwoFingerGesture = false;
								yield return StartCoroutine(HandleTwoFingerGesture());
								yield break;
						}
				}
		
				// Skipped while the staging scroll view is dragging, so a drag there does not also
				// pan the canvas.
				if (gesture is DragGesture && !stagingScrollView.isDragging  && !twoFingerGestureInProgress) {
						
						if (FingerGestures.Touches.Count == 1 && restrictSingleFingerPan) {
								yield break;
						}
						
						if (FingerGestures.Touches.Count >= minTouchCount) {
				
							DragGesture myGesture = (DragGesture)gesture;
							
							// The scale factors cancel, leaving pixels times width/Screen.width,
							// e.g. 10 pixels on a 2048-pixel screen with width 1024 give 5 units.
							float deltaX = myGesture.DeltaMove.x * selfTransform.localScale.x * width / Screen.width / selfTransform.localScale.x;//this should work for any object
							float deltaY = myGesture.DeltaMove.y * selfTransform.localScale.y * height / Screen.height / selfTransform.localScale.y;//this should work for any object
							
							if (restrictPan)
							{
									Vector4 xyMaxMin = getPositioningBoundaries();
									float xMax = xyMaxMin.x;
									float xMin = xyMaxMin.y;
									float yMax = xyMaxMin.z;
									float yMin = xyMaxMin.w;
									
									// Outside the bounds, movement is divided by
									// min(2*position/bound, 4), e.g. xMax 100 at x 150 divides by
									// 3, and the cap keeps it at a quarter speed or more.
									if (selfTransform.localPosition.x < xMin) {
											deltaX = deltaX / Mathf.Min(2 * selfTransform.localPosition.x / xMin, 4f);
									} else if (selfTransform.localPosition.x > xMax) {
											deltaX = deltaX / Mathf.Min(2 * selfTransform.localPosition.x / xMax, 4f);
									}
									if (selfTransform.localPosition.y < yMin) {
											deltaY = deltaY / Mathf.Min(2 * selfTransform.localPosition.y / yMin, 4f);
									} else if (selfTransform.localPosition.y > yMax) {
											deltaY = deltaY / Mathf.Min(2 * selfTransform.localPosition.y / yMax, 4f);
									}
									
							}
	
							selfTransform.localPosition += new Vector3 (deltaX, deltaY, 0.0f);//this should work for any object
							
							// A manual drag cancels any pending tap target.
							targetPanAndZoom = Vector3.zero;
							tapFinalized = true;
							
						}
				}
		
				if (gesture is TapGesture && shouldProcessTap) {
						// Recorded even when no zoom follows; doubleTapHandler centres on this
						// point.
						tapPositionCentered = screenPointToScrollViewPoint(gesture.Position);// convert tap position to scroll view coordinates
				
						// A zoom runs only when Taps is 0, a sheet was last touched, and the
						// canvas for the current editor mode is below
						// PPEditorPanelMap.layoutZoomThreshold.
						if (((TapGesture)gesture).Taps == 0 && pageControllerComponent.sheetLastTouched != null && doubleTapEnabled && singleTapZoomEnabled) {
								//do single tap zoom
								if (pageControllerComponent.editorMode != EditorMode.Design && pageControllerComponent.sheetCanvasScrollView.transform.localScale.x < PPEditorPanelMap.layoutZoomThreshold ||
										pageControllerComponent.editorMode == EditorMode.Design && pageControllerComponent.designCanvasScrollView.transform.localScale.x < PPEditorPanelMap.layoutZoomThreshold) {
						
										pageControllerComponent.buttonAddPressedHide();
										pageControllerComponent.inputBlocker.SetActive(true);
										Debug.Log("Single-tap zoom started.");
										
										if (doubleTapEnabled)
										{
												doubleTapHandler();
										}
									
										// The input blocker stays on for 0.22 seconds while the
										// zoom starts.
										yield return new WaitForSeconds(0.22f);
										pageControllerComponent.inputBlocker.SetActive(false);
								}
						}
				}
		}

		/// <summary>
		/// Tracks the first two touches that are down. Once per frame it turns the change in their
		/// gap into a smoothed scale ratio, zooms about the touches' average position, and pans by
		/// the smoothed movement of their midpoint. It stops when either finger lifts.
		/// </summary>
		IEnumerator HandleTwoFingerGesture()
		{
				// Cancels any tap ease, and blocks taps until every finger has lifted.
				targetPanAndZoom = Vector3.zero;
				tapFinalized = true;
				twoFingerGestureInProgress = true;
				shouldProcessTap = false;
				FingerGestures.Finger finger1 = null;
				FingerGestures.Finger finger2 = null;
				
				int nextFingerIndex = 0;

				for ( int i = nextFingerIndex; i < FingerGestures.Touches.Count; i++ ) {
						if ( FingerGestures.Touches[i].IsDown ) {
								finger1 = FingerGestures.Touches[i];
								nextFingerIndex = i + 1;
								break;
						}
				}

				// Starts after finger1's index so the two fingers differ.
				for ( int i = nextFingerIndex; i < FingerGestures.Touches.Count; i++ ) {
						if ( FingerGestures.Touches[i].IsDown ) {
								finger2 = FingerGestures.Touches[i];
								break;
						}
				}
				
				bool gestureStarted = true;
				float[] scaleBuffer = new float[3]; //ideally would be between 3-7
				Vector2[] positionBuffer = new Vector2[3]; //ideally would be between 3-7
				Vector2 previousPositionAverage = Vector2.zero;
				
				while (true)
				{
						// If two or more touches remain, it flags a reset and exits with
						// twoFingerGestureInProgress still true, so the next event picks a new
						// pair. Otherwise it waits for all fingers to lift before allowing
						// one-finger pans again.
						if (!finger1.IsDown || !finger2.IsDown) {
								while (FingerGestures.Touches.Count > 0) {
										if (FingerGestures.Touches.Count > 1) {
												shouldResetTwoFingerGesture = true;
												yield break;
										}
										
										yield return new WaitForEndOfFrame();
								}
								
								twoFingerGestureInProgress = false;
								yield break;
						}
						
						
						float gapMagnitude = (finger1.Position - finger2.Position).magnitude;
						float prevGapMagnitude = (finger1.PreviousPosition - finger2.PreviousPosition).magnitude;
						Vector2 gap = finger1.Position - finger2.Position;
						
						// The gap ratio this frame, e.g. 200 to 220 pixels gives 1.1.
						float scaleMultiplier = Mathf.Abs(gapMagnitude / prevGapMagnitude);
						
						//hack
						float newX = Mathf.Abs(gap.x);
						float newY = Mathf.Abs(gap.y);
						// Close fingers damp the change by the square of gap/threshold, e.g. a gap
						// of 112.5 with threshold 225 gives 0.25, so 1.1 becomes 1.025.
						if (newX + newY < gapDistThreshold) {
								float scaleDiff = 1 - scaleMultiplier;
								scaleDiff *= Mathf.Pow((newX + newY) / gapDistThreshold, 2);
								scaleMultiplier = 1 - scaleDiff;
						}
						
						//populate to the scale buffer
						if (gestureStarted) {
								// The first frame fills the buffer with the current ratio so the
								// average is not pulled toward zero.
								for (int i=0; i<scaleBuffer.Length; i++) {
										scaleBuffer[i] = scaleMultiplier;
								}
						} else {
								//shift everything down one
								for (int i=scaleBuffer.Length-1; i>0; i--) {
										scaleBuffer[i] = scaleBuffer[i - 1];
								}
								//new values go on top
								scaleBuffer[0] = scaleMultiplier; 
						}
		
						//average out the new scale
						float scaleSum = 0;
						for (int i=0; i<scaleBuffer.Length; i++) {
								scaleSum += scaleBuffer[i];
						}
						// The newest value counts twice over Length+1 entries, e.g. [1.1, 1.0,
						// 1.0] gives (1.1+1.0+1.0+1.1)/4 = 1.05. Storing it back in slot 0 feeds
						// the smoothed value into later frames.
						scaleSum += scaleBuffer[0];
						scaleMultiplier = scaleSum / (scaleBuffer.Length + 1);
						scaleBuffer[0] = scaleMultiplier;
						
						//actual limits
						if ((selfTransform.localScale.x < zoomScaleMin && scaleMultiplier < 1.0f) || 
								(selfTransform.localScale.x > zoomScaleMax && scaleMultiplier > 1.0f))
						{
								// Past a zoom limit only changes back toward the range are kept;
								// the bounce-back in Update returns the scale into range
								// afterwards.
								scaleMultiplier = 1;
								scaleBuffer[0] = scaleMultiplier;
						}
						
						// The zoom pivots on the average of all touches, while the pan below
						// follows only the two tracked fingers.
						Vector2 centerPosition = FingerGestures.Touches.GetAveragePosition();
						zoomMultiplier_atFingerLocation(scaleMultiplier, centerPosition);
						
						if (gestureStarted)
						{
								for(int i=0; i<positionBuffer.Length; i++)
								{
										positionBuffer[i] = (finger1.Position + finger2.Position) / 2;
								}
								
								// Seeding from the previous positions makes the first frame's pan
								// follow the fingers' real movement.
								previousPositionAverage = (finger1.PreviousPosition + finger2.PreviousPosition) / 2;
						} else
						{
								for(int i=positionBuffer.Length - 1; i>0; i--)
								{
										positionBuffer[i] = positionBuffer[i-1];
								}
								
								positionBuffer[0] = (finger1.Position + finger2.Position) / 2;
						}
						
						float posSumX = 0;
						float posSumY = 0;
	
						for(int i=0; i<positionBuffer.Length; i++)
						{
								posSumX += positionBuffer[i].x;
								posSumY += positionBuffer[i].y;
						}
						
						// The midpoint is averaged with the same newest-counted-twice weighting as
						// the scale buffer.
						posSumX += positionBuffer[0].x;
						posSumY += positionBuffer[0].y;
						
						Vector2 positionAverage = new Vector2(posSumX / (positionBuffer.Length+1), posSumY / (positionBuffer.Length+1));
						positionBuffer[0] = positionAverage;
						
						Vector2 deltaMove = positionAverage - previousPositionAverage;
						previousPositionAverage = positionAverage;
						
						//ACTUAL PANNING
						float deltaX = deltaMove.x * selfTransform.localScale.x * width / Screen.width / selfTransform.localScale.x;//this should work for any object
						float deltaY = deltaMove.y * selfTransform.localScale.y * height / Screen.height / selfTransform.localScale.y;//this should work for any object
						
						if (restrictPan)
						{
								Vector4 xyMaxMin = getPositioningBoundaries();
								float xMax = xyMaxMin.x;
								float xMin = xyMaxMin.y;
								float yMax = xyMaxMin.z;
								float yMin = xyMaxMin.w;
								
								if (selfTransform.localPosition.x < xMin) {
										deltaX = deltaX / Mathf.Min(2 * selfTransform.localPosition.x / xMin, 4f);
								} else if (selfTransform.localPosition.x > xMax) {
										deltaX = deltaX / Mathf.Min(2 * selfTransform.localPosition.x / xMax, 4f);
								}
								if (selfTransform.localPosition.y < yMin) {
										deltaY = deltaY / Mathf.Min(2 * selfTransform.localPosition.y / yMin, 4f);
								} else if (selfTransform.localPosition.y > yMax) {
										deltaY = deltaY / Mathf.Min(2 * selfTransform.localPosition.y / yMax, 4f);
								}
								
						}
						
						selfTransform.localPosition += new Vector3 (deltaX, deltaY, 0.0f);//this should work for any object
	
						gestureStarted = false;
						// One step per frame until a finger lifts.
						yield return new WaitForEndOfFrame();
				}
		}
	
		void FingerGestures_OnGestureEvent (Gesture gesture)
		{
				// Each event gets its own coroutine, so several can be running at once.
				StartCoroutine(FingerGestures_OnGestureEventHandler(gesture));
		}
		
		/// <summary>
		/// Adds delta to the x and y scale and shifts the position by the local point times the
		/// scale change, so the content under location stays put. For example, local point (100,
		/// 50) with scale 1 to 1.5 moves the position by (-50, -25).
		/// </summary>
		public void zoomDelta_atFingerLocation (float delta, Vector2 location)
		{
				//transform screen point to scrollview point
				Vector2 scrollPanePos = screenPointToScrollViewPoint (location);
				
				float origScale = selfTransform.localScale.x;
				selfTransform.localScale += new Vector3 (delta, delta, 0.0f);
				
				float currScale = selfTransform.localScale.x;
				
				//need to scale
				Vector2 originalSPP = scrollPanePos * origScale;
				Vector2 currentSPP = scrollPanePos * currScale;
				
				Vector2 movement = currentSPP - originalSPP;
				
				selfTransform.localPosition = new Vector3 (selfTransform.localPosition.x - movement.x,
						selfTransform.localPosition.y - movement.y, selfTransform.localPosition.z);
		}
		
		/// <summary>
		/// Like zoomDelta_atFingerLocation, but it multiplies the scale and sets the z scale to 1.
		/// </summary>
		public void zoomMultiplier_atFingerLocation (float scaleMultiplier, Vector2 location)
		{
				//transform screen point to scrollview point
				Vector2 scrollPanePos = screenPointToScrollViewPoint (location);
				
				float origScale = selfTransform.localScale.x;
				selfTransform.localScale = new Vector3 (origScale * scaleMultiplier, origScale * scaleMultiplier, 1.0f);
				
				float currScale = selfTransform.localScale.x;
				
				//need to scale
				Vector2 originalSPP = scrollPanePos * origScale;
				Vector2 currentSPP = scrollPanePos * currScale;
				
				Vector2 movement = currentSPP - originalSPP;
				
				selfTransform.localPosition = new Vector3 (selfTransform.localPosition.x - movement.x,
						selfTransform.localPosition.y - movement.y, selfTransform.localPosition.z);
		}

		public void zoomToScale_atFingerLocation_inSeconds (float scale, Vector2 location, float seconds)
		{
				// For example, scale 1 to 3 in 0.5 seconds sets a rate of 4 per second for
				// FixedUpdate to apply.
				float difference = scale - selfTransform.localScale.x;
				float rateNeeded = difference / seconds;
		
				lerpTargetScale = scale;
				lerpTargetRate = rateNeeded;
				lerpTargetSourceLocation = location;
		}
		
		public void ZoomOutForStaging()
		{
				timeTapEnded = Time.time;
				// The screen centre is mapped into this transform's local space; a target of
				// -point*zoomTapScaleFar puts that point at the parent's origin at
				// zoomTapScaleFar. tapFinalized is left as it is, so only the timed ease applies.
				Vector3 scrollPanePos = selfTransform.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width/2f,Screen.height/2f,1)));
				targetPanAndZoom = new Vector3(-scrollPanePos.x * zoomTapScaleFar, -scrollPanePos.y * zoomTapScaleFar, zoomTapScaleFar);
		}
		
		public Vector2 screenPointToScrollViewPoint (Vector2 worldPoint)
		{ //for right now, only deals with sheets
				// Converts screen pixels into UI units when the screen width differs from width, takes
				// the offset from the view centre, then undoes this transform's position and
				// scale. For example, multiplier 2, width 1024 and height 768 map (1536, 768) to
				// (256, 0); with position (56, 0) and scale 2 the result is (100, 0).
				if (Screen.width != width) {
						worldPoint = worldPoint / coordinateMultiplier;
				}
				float deltaX = Mathf.Abs (worldPoint.x - width / 2);
				float deltaY = Mathf.Abs (worldPoint.y - height / 2);
		
				// The absolute values with these sign flips give the plain signed offset from the
				// centre.
				if (worldPoint.x < width / 2) {
						deltaX *= -1;
				}
				if (worldPoint.y < height / 2) {
						deltaY *= -1;
				}
				
				//transform point to coordinates to sheet
				deltaX -= selfTransform.localPosition.x;
				deltaY -= selfTransform.localPosition.y;
		
				deltaX *= 1 / selfTransform.localScale.x;
				deltaY *= 1 / selfTransform.localScale.y;
				
				if (restrictPan) {
						if (deltaX > width / 2) {
								deltaX = width / 2;
						} else if (deltaX < -width / 2) {
								deltaX = -width / 2;
						}
						if (deltaY > height / 2) {
								deltaY = height / 2;
						} else if (deltaY < -height / 2) {
								deltaY = -height / 2;
						}
				}
				
				return new Vector2 (deltaX, deltaY);
		}
		
		public void zoomInToShowTools()
		{
				timeTapEnded = Time.time;
				// Targets zoomTapScaleSheet plus 0.05 centred on the screen-centre point, with the
				// same 0.05 added to both position values.
				Vector2 scrollPanePos = screenPointToScrollViewPoint (new Vector2 (Screen.width / 2f, Screen.height / 2f));
				//transform the center point
				targetPanAndZoom = new Vector3(-scrollPanePos.x * zoomTapScaleSheet+0.05f, -scrollPanePos.y * zoomTapScaleSheet+0.05f, zoomTapScaleSheet+0.05f);
		}
		
		public void doubleTapHandler ()
		{
				timeTapEnded = Time.time;
				// With no last touched sheet the target stays zero, so no ease runs.
				targetPanAndZoom = Vector3.zero;
				
				if (pageControllerComponent.sheetLastTouched != null) {
						tapFinalized = false;
						GameObject activeSheet;
						if(pageControllerComponent.editorMode == EditorMode.Edit || 
							pageControllerComponent.editorMode == EditorMode.EditStamp)
						{
							activeSheet = pageControllerComponent.SheetActive;
						} else
						{
							activeSheet = pageControllerComponent.designSheetFocused;
						}
						
						targetSheet = pageControllerComponent.sheetLastTouched.GetComponent<PPEditorSheet>();
						targetSheetSprite = targetSheet.GetComponent<UISprite>();
						
					    int targetSheetWidth = targetSheetSprite.width;
						int targetSheetHeight = targetSheetSprite.height;
					
						// When enabled, tapping a sheet other than the active one at or above the
						// layout threshold keeps the scale and only centres the tapped point.
						if (adjacentSheetTapZoomEnabled && activeSheet != null &&
								pageControllerComponent.sheetLastTouched != activeSheet)
						{
								if (selfTransform.localScale.x >= PPEditorPanelMap.layoutZoomThreshold) {
										targetPanAndZoom = new Vector3 (-tapPositionCentered.x * selfTransform.localScale.x,
										-tapPositionCentered.y * selfTransform.localScale.x, selfTransform.localScale.x);
										return;
								}
						}
				
						//main if/else
						if (selfTransform.localScale.x < zoomTapScaleSheet) {
								targetPanAndZoom = new Vector3 (-tapPositionCentered.x * zoomTapScaleSheet+0.05f,
									-tapPositionCentered.y * zoomTapScaleSheet+0.05f, zoomTapScaleSheet+0.05f);
						} else {
								targetPanAndZoom = new Vector3 (-tapPositionCentered.x * zoomTapScaleFar+0.05f, -tapPositionCentered.y * zoomTapScaleFar+0.05f, zoomTapScaleFar+0.05f);
						}
				}
		}
		
		public void GoToTargetPanAndZoom(Vector3 aTargetPanAndZoom)
		{
				timeTapEnded = Time.time;
				// Setting tapFinalized false makes Update land exactly on the target once the ease
				// window is over and all fingers are up.
				tapFinalized = false;
				targetPanAndZoom = aTargetPanAndZoom;
		}
}
