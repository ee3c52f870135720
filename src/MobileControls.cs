/*
 * Turns touches on the HUD's directional hitboxes into movement input. Every Update, each touch is
 * raycast from the UI camera. In d-pad mode, a hit on arrowHitBox is read by its offset from the
 * hitbox centre; in slider mode, a hit on sliderHitBox is read by its drag from an anchor point.
 * Both paths raise the arrow Over/Out events, set the ButtonFeedback pressed flags and leave a
 * normalized direction in touch_HitboxDeltaXY. All of it is cleared once the tracked finger ends
 * or disappears. Start loads the saved d-pad and button schemes from PlayerPrefs into Controls and
 * activates the matching layout objects.
 */
using UnityEngine;

public class MobileControls : MonoBehaviour
{

    public GameObject arrowHitBox;
    public GameObject sliderHitBox;
    /// <summary>
    /// Slider deadzones are in screen pixels, because they are compared with Touch.position.
    /// sliderDeadzoneX also serves as the radius a drag must exceed before the direction is
    /// re-measured.
    /// </summary>
    public float sliderDeadzoneY;
    public float sliderDeadzoneX;
    public GameObject dpadControllerDpad;
    public GameObject dpadControllerSlider;
    public GameObject buttonControlsDiag1;
    public GameObject buttonControlsDiag2;
    public GameObject buttonControlsHori1;
    public GameObject buttonControlsHori2;

    private Camera uiCamera;
    private RaycastHit hitInfo;
    private Climber playerClimb;
    private LumpyMovement playerLumps;

    //Joystick stuff
    public float yJoystickDeadzone = 0.15f;
    /// <summary>
    /// Joystick deadzones are in world units, compared with the raycast hit point's offset from
    /// arrowHitBox's position.
    /// </summary>
    public float xJoystickDeadzone = 0.15f;

    [System.NonSerialized] public GameObject upArrow;
    [System.NonSerialized] public GameObject downArrow;
    [System.NonSerialized] public Collider arrowColliderBox;

    [System.NonSerialized] public ButtonFeedback leftArrowFeedback;
    [System.NonSerialized] public ButtonFeedback rightArrowFeedback;
    [System.NonSerialized] public ButtonFeedback upArrowFeedback;
    [System.NonSerialized] public ButtonFeedback downArrowFeedback;

    int joyStickFingerID = -1;
    /// <summary>
    /// Copies of the Touch struct taken on the last frame a finger hit each hitbox. Their phase and
    /// fingerId decide when ProcessTouches resets the input.
    /// </summary>
    Touch arrowTouch;
    Touch sliderTouch;
    /// <summary>
    /// Screen position the slider direction is measured from. It is set when a touch begins on the
    /// slider and moved forward after each drag larger than sliderDeadzoneX.
    /// </summary>
    Vector2 initialTouchPosition;

    /// <summary>
    /// Direction of the current input as a unit vector, or zero when neutral or released. Both
    /// CheckArrow and CheckSliderControls normalize it before returning.
    /// </summary>
    [System.NonSerialized] public Vector2 touch_HitboxDeltaXY = Vector2.zero;

    bool movingRight;
    bool movingLeft;
    bool movingUp;
    bool movingDown;

    Vector3 hitPosition = Vector3.zero;

    //Set the ID of the last finger that touched the arrow hitbox.
    int lastArrowTouchID = -1;
    int lastSliderTouchID = -1;

    /// <summary>
    /// Over events fire on every frame a direction is held, not just once per press, and the Out
    /// events likewise repeat, so subscribers must tolerate repeated calls.
    /// </summary>
    public event System.Action OnLeftArrowOver;
    public event System.Action OnRightArrowOver;
    public event System.Action OnUpArrowOver;
    public event System.Action OnDownArrowOver;
    public event System.Action OnLeftArrowOut;
    public event System.Action OnRightArrowOut;
    public event System.Action OnUpArrowOut;
    public event System.Action OnDownArrowOut;

    // Use this for initialization
    public void Awake()
    {

        //Get our cameras
        uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();

        //Get our collider boxes so we can convert what we check for hermite controls.
        arrowColliderBox = arrowHitBox.GetComponent<Collider>();

        //Set our arrows. Not all levels use this scheme layout, so we have to set them if we aren't going to be using them.
        upArrow = GameObject.Find("UpArrow");
        downArrow = GameObject.Find("DownArrow");

        // GameObject.Find only returns active objects, so all four arrow objects must exist and be
        // active when Awake runs, or GetComponent is called on null.
        leftArrowFeedback = GameObject.Find("Left Arrow").GetComponent<ButtonFeedback>();
        rightArrowFeedback = GameObject.Find("Right Arrow").GetComponent<ButtonFeedback>();
        upArrowFeedback = GameObject.Find("UpArrow").GetComponent<ButtonFeedback>();
        downArrowFeedback = GameObject.Find("DownArrow").GetComponent<ButtonFeedback>();

    }

    // Use this for initialization
    public void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 is treated as "nothing saved" and
        // replaced with the default scheme.
        int buttonControlType = PlayerPrefs.GetInt("Settings_Button_Option");

        //If the player doesn't have a control scheme saved, make it action/jump
        if(buttonControlType == 0)
            buttonControlType = Controls.ACTION_JUMP;

        Controls.buttonControlType = buttonControlType;

        int dpadControlType = PlayerPrefs.GetInt("Settings_Dpad_Option");

        if (dpadControlType == 0)
            dpadControlType = Controls.DPAD;
        
        Controls.dpadControlType = dpadControlType;

        // The Controls statics are filled first because both Update*ControlScheme methods switch
        // on them.
        UpdateDpadControlScheme();
        UpdateButtonControlScheme();
    }

    // Update is called once per frame
    public void Update()
    {
        //process the touch input
        ProcessTouches();
    }

    public void LateUpdate()
    {

    }

    private void ProcessTouches()
    {
        if (Input.touchCount > 0)
        {
            // Every touch is raycast, so if two fingers land on the same hitbox, the later index
            // in Input.touches overwrites arrowTouch or sliderTouch.
            for (int i = 0; i < Input.touchCount; i++)
            {
                CastRays(i);
            }
        }

        //Every time a finger is lifted up, we have to check to see if it was the one up on the dpad, and have to reset any positioning.
        if (arrowTouch.phase == TouchPhase.Canceled ||
            arrowTouch.phase == TouchPhase.Ended ||
            lastArrowTouchID != arrowTouch.fingerId ||
            Input.touchCount == 0 ||
            !IsFingerDown(arrowTouch.fingerId))
        {
            // After a reset, arrowTouch.fingerId is 0 while lastArrowTouchID is -1. This branch
            // therefore runs again every frame, re-raising the Out events, until a finger hits the
            // hitbox. When the finger lifts outside the hitbox, its Ended phase is never copied,
            // so the reset then comes from that finger no longer being down.
            if (Controls.dpadControlType == Controls.DPAD)
            {
                

                if (OnRightArrowOut != null)
                    OnRightArrowOut();
                if (OnLeftArrowOut != null)
                    OnLeftArrowOut();

                if (OnUpArrowOut != null)
                    OnUpArrowOut();
                if (OnDownArrowOut != null)
                    OnDownArrowOut();

                leftArrowFeedback.isPressed = false;
                rightArrowFeedback.isPressed = false;
                upArrowFeedback.isPressed = false;
                downArrowFeedback.isPressed = false;


                touch_HitboxDeltaXY = Vector2.zero;

                lastArrowTouchID = -1;
                // A default Touch replaces the stored copy so a stale Ended or Canceled phase
                // cannot be read again.
                arrowTouch = new Touch();
            }
        }

        if (sliderTouch.phase == TouchPhase.Canceled ||
            sliderTouch.phase == TouchPhase.Ended ||
            lastSliderTouchID != sliderTouch.fingerId ||
            Input.touchCount == 0 ||
            !IsFingerDown(sliderTouch.fingerId))
        {
            // Slider mode also clears the moving flags, since CheckSliderControls keeps them
            // between frames.
            if (Controls.dpadControlType == Controls.SLIDER)
            {
                movingLeft = false;
                movingRight = false;
                movingUp = false;
                movingDown = false;

                if (OnRightArrowOut != null)
                    OnRightArrowOut();
                if (OnLeftArrowOut != null)
                    OnLeftArrowOut();

                if (OnUpArrowOut != null)
                    OnUpArrowOut();
                if (OnDownArrowOut != null)
                    OnDownArrowOut();

                leftArrowFeedback.isPressed = false;
                rightArrowFeedback.isPressed = false;
                upArrowFeedback.isPressed = false;
                downArrowFeedback.isPressed = false;


                touch_HitboxDeltaXY = Vector2.zero;

                lastSliderTouchID = -1;
                sliderTouch = new Touch();
            }
        }

    }

    private bool IsFingerDown(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.fingerId == fingerId && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                return true;
        }
        return false;
    }

    private void CastRays(int i)
    {
        // Touch.position is in screen pixels, which ScreenPointToRay expects; z is unused for the
        // ray origin.
        Ray ray = uiCamera.ScreenPointToRay(new Vector3(Input.touches[i].position.x,
                                                              Input.touches[i].position.y, 0));


        // Only 3D colliders within 100 units of the UI camera are found, so both hitboxes need a
        // 3D collider.
        if (Physics.Raycast(ray, out hitInfo, 100))
        {

            if (Controls.dpadControlType == Controls.DPAD)
            {
                if (hitInfo.collider.gameObject == arrowHitBox)
                {
                    arrowTouch = Input.touches[i];
                    lastArrowTouchID = arrowTouch.fingerId;
                    CheckArrow(hitInfo.point);
                }

            }

            if (Controls.dpadControlType == Controls.SLIDER)
            {
                if (hitInfo.collider.gameObject == sliderHitBox)
                {

                    sliderTouch = Input.touches[i];
                    lastSliderTouchID = sliderTouch.fingerId;

                    // The anchor is only set on the Began frame. A finger that slides onto the
                    // slider after starting elsewhere is measured from whatever anchor was left
                    // before.
                    if (sliderTouch.phase == TouchPhase.Began)
                    {
                        initialTouchPosition = sliderTouch.position;
                    }

                    CheckSliderControls();
                }

            }

        }
    }

    /// <summary>
    /// Horizontal and vertical are judged separately from the hit point's offset to the hitbox
    /// centre. Example with the centre at x = 0, extents.x = 1 and deadzone 0.15: a contact at x =
    /// 0.5 presses right with delta.x 0.5, x = 0.1 is neutral, and x = 1.2 is past the half-width
    /// and releases both.
    /// </summary>
    private void CheckArrow(Vector3 contactPoint)
    {
        if (contactPoint.x > arrowHitBox.transform.position.x)
        {
            // bounds.extents.x is half the collider's world width, so this keeps the right press
            // within the hitbox's right half.
            if (contactPoint.x < arrowHitBox.transform.position.x + arrowColliderBox.bounds.extents.x)
            {
                if (Mathf.Abs(contactPoint.x - arrowHitBox.transform.position.x) > xJoystickDeadzone)
                {

                    if (OnRightArrowOver != null)
                        OnRightArrowOver();
                    if (OnLeftArrowOut != null)
                        OnLeftArrowOut();

                    leftArrowFeedback.isPressed = false;
                    rightArrowFeedback.isPressed = true;
                    touch_HitboxDeltaXY.x = (contactPoint.x - arrowHitBox.transform.position.x);
                }
                else
                {
                    if (OnRightArrowOut != null)
                        OnRightArrowOut();
                    if (OnLeftArrowOut != null)
                        OnLeftArrowOut();

                    leftArrowFeedback.isPressed = false;
                    rightArrowFeedback.isPressed = false;
                    touch_HitboxDeltaXY.x = 0f;
                }
            }
            else
            {
                if (OnRightArrowOut != null)
                    OnRightArrowOut();
                if (OnLeftArrowOut != null)
                    OnLeftArrowOut();

                leftArrowFeedback.isPressed = false;
                rightArrowFeedback.isPressed = false;
                touch_HitboxDeltaXY.x = 0f;
            }
        }
        else
        {
            // Mirror of the right-hand branch: the contact must be inside the left half-width and
            // beyond the deadzone to press left.
            if (contactPoint.x > arrowHitBox.transform.position.x - arrowColliderBox.bounds.extents.x)
            {
                if (Mathf.Abs(contactPoint.x - arrowHitBox.transform.position.x) > xJoystickDeadzone)
                {

                    if (OnRightArrowOut != null)
                        OnRightArrowOut();
                    if (OnLeftArrowOver != null)
                        OnLeftArrowOver();

                    leftArrowFeedback.isPressed = true;
                    rightArrowFeedback.isPressed = false;
                    touch_HitboxDeltaXY.x = (contactPoint.x - arrowHitBox.transform.position.x);
                }
                else
                {
                    if (OnRightArrowOut != null)
                        OnRightArrowOut();
                    if (OnLeftArrowOut != null)
                        OnLeftArrowOut();

                    leftArrowFeedback.isPressed = false;
                    rightArrowFeedback.isPressed = false;
                    touch_HitboxDeltaXY.x = 0f;
                }
            }
            else
            {
                if (OnRightArrowOut != null)
                    OnRightArrowOut();
                if (OnLeftArrowOut != null)
                    OnLeftArrowOut();

                leftArrowFeedback.isPressed = false;
                rightArrowFeedback.isPressed = false;
                touch_HitboxDeltaXY.x = 0f;
            }

        }

        // The vertical axis checks only the deadzone, with no extents bound, so any hit above or
        // below the centre beyond yJoystickDeadzone counts.
        if (contactPoint.y > arrowHitBox.transform.position.y)
        {
            if (Mathf.Abs(contactPoint.y - arrowHitBox.transform.position.y) > yJoystickDeadzone)
            {

                if (OnDownArrowOut != null)
                    OnDownArrowOut();
                if (OnUpArrowOver != null)
                    OnUpArrowOver();

                upArrowFeedback.isPressed = true;
                downArrowFeedback.isPressed = false;
                touch_HitboxDeltaXY.y = (contactPoint.y - arrowHitBox.transform.position.y);
            }
            else
            {
                if (OnDownArrowOut != null)
                    OnDownArrowOut();
                if (OnUpArrowOut != null)
                    OnUpArrowOut();

                upArrowFeedback.isPressed = false;
                downArrowFeedback.isPressed = false;
                touch_HitboxDeltaXY.y = 0f;
            }
        }
        else
        {
            // A contact exactly level with the centre skips this test and falls into the final
            // release branch.
            if (contactPoint.y < arrowHitBox.transform.position.y)
            {
                if (Mathf.Abs(contactPoint.y - arrowHitBox.transform.position.y) > yJoystickDeadzone)
                {
                    if (OnDownArrowOver != null)
                        OnDownArrowOver();
                    if (OnUpArrowOut != null)
                        OnUpArrowOut();

                    upArrowFeedback.isPressed = false;
                    downArrowFeedback.isPressed = true;
                    touch_HitboxDeltaXY.y = (contactPoint.y - arrowHitBox.transform.position.y);
                }
                else
                {
                    if (OnDownArrowOut != null)
                        OnDownArrowOut();
                    if (OnUpArrowOut != null)
                        OnUpArrowOut();

                    upArrowFeedback.isPressed = false;
                    downArrowFeedback.isPressed = false;
                    touch_HitboxDeltaXY.y = 0f;
                }
            }
            else
            {
                if (OnDownArrowOut != null)
                    OnDownArrowOut();
                if (OnUpArrowOut != null)
                    OnUpArrowOut();

                upArrowFeedback.isPressed = false;
                downArrowFeedback.isPressed = false;
                touch_HitboxDeltaXY.y = 0f;
            }
        }

        //normalize our touch_HitBoxDeltaXYs.
        touch_HitboxDeltaXY = touch_HitboxDeltaXY.normalized;
    }

    /// <summary>
    /// The moving flags persist between frames and only change when the touch leaves the deadzone
    /// around the anchor. Example with anchor (100, 100) and both deadzones 20: a touch at (130,
    /// 105) sets movingRight only. Its distance of about 30.4 exceeds 20, so the delta becomes (30,
    /// 5), normalizing to about (0.986, 0.164), and the anchor moves to (130, 105). Holding still
    /// then keeps the right press and the same direction.
    /// </summary>
    private void CheckSliderControls()
    {
        if (sliderTouch.position.x > initialTouchPosition.x + sliderDeadzoneX)
        {
            movingRight = true;
            movingLeft = false;
            movingUp = false;
            movingDown = false;
        }
        else if (sliderTouch.position.x < initialTouchPosition.x - sliderDeadzoneX)
        {
            movingLeft = true;
            movingRight = false;
            movingUp = false;
            movingDown = false;
        }

        // Vertical movement is tested after horizontal, so a diagonal drag can set both
        // movingRight or movingLeft and movingUp or movingDown.
        if (sliderTouch.position.y > initialTouchPosition.y + sliderDeadzoneY)
        {
            movingUp = true;
            movingDown = false;
        }
        else if (sliderTouch.position.y < initialTouchPosition.y - sliderDeadzoneY)
        {
            movingDown = true;
            movingUp = false;
        }

        // Re-anchoring makes the direction follow the latest stretch of the drag rather than the
        // total offset from where the touch began.
        if (Vector2.Distance(sliderTouch.position, initialTouchPosition) > sliderDeadzoneX)
        {
            touch_HitboxDeltaXY.x = (sliderTouch.position.x - initialTouchPosition.x);
            touch_HitboxDeltaXY.y = (sliderTouch.position.y - initialTouchPosition.y);

            initialTouchPosition = sliderTouch.position;
        }

        touch_HitboxDeltaXY = touch_HitboxDeltaXY.normalized;

        if (movingRight)
        {
            if (OnRightArrowOver != null)
                OnRightArrowOver();
            if (OnLeftArrowOut != null)
                OnLeftArrowOut();

            leftArrowFeedback.isPressed = false;
            rightArrowFeedback.isPressed = true;

        }
        else if (movingLeft)
        {
            if (OnRightArrowOut != null)
                OnRightArrowOut();
            if (OnLeftArrowOver != null)
                OnLeftArrowOver();

            leftArrowFeedback.isPressed = true;
            rightArrowFeedback.isPressed = false;
        }

        if (movingUp)
        {

            if (OnDownArrowOut != null)
                OnDownArrowOut();
            if (OnUpArrowOver != null)
                OnUpArrowOver();

            upArrowFeedback.isPressed = true;
            downArrowFeedback.isPressed = false;

        }
        else if (movingDown)
        {

            if (OnDownArrowOver != null)
                OnDownArrowOver();
            if (OnUpArrowOut != null)
                OnUpArrowOut();

            upArrowFeedback.isPressed = false;
            downArrowFeedback.isPressed = true;
        }
    }

    /// <summary>
    /// Held keys (GetKey) call the Down handlers every frame, and release calls the Up handler
    /// once. When several direction keys are held, the last assignment wins: D plus W leaves
    /// touch_HitboxDeltaXY at (0, 1).
    /// </summary>
    void ProcessKeyBoard()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            Controls.manager.OnAButtonUp();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Controls.manager.OnAButtonDown();
        }

        if (Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return))
        {
            Controls.manager.OnBButtonUp();
        }
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            Controls.manager.OnBButtonDown();
        }

        if (Input.GetKey(KeyCode.D))
        {
            touch_HitboxDeltaXY = new Vector2(1f, 0f);
            Controls.manager.OnRightArrowDown();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            Controls.manager.OnRightArrowUp();
        }

        if (Input.GetKey(KeyCode.A))
        {
            touch_HitboxDeltaXY = new Vector2(-1f, 0f);
            Controls.manager.OnLeftArrowDown();
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            Controls.manager.OnLeftArrowUp();
        }

        if (Input.GetKey(KeyCode.W))
        {
            touch_HitboxDeltaXY = new Vector2(0f, 1f);
            Controls.manager.OnUpArrowDown();
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            Controls.manager.OnUpArrowUp();
        }

        if (Input.GetKey(KeyCode.S))
        {
            touch_HitboxDeltaXY = new Vector2(0f, -1f);
            Controls.manager.OnDownArrowDown();
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            Controls.manager.OnDownArrowUp();
        }

        // Start keyboard methodology to change controls due to current data not working in the editor.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Controls.buttonControlType = Controls.ACTION_JUMP;
            UpdateButtonControlScheme();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Controls.buttonControlType = Controls.DIAGONAL_SCHEME;
            UpdateButtonControlScheme();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Controls.buttonControlType = Controls.BRO_GROUND;
            UpdateButtonControlScheme();
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Controls.buttonControlType = Controls.HORIZONTAL_SCHEME;
            UpdateButtonControlScheme();
        }


        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Controls.dpadControlType = Controls.DPAD;
            UpdateDpadControlScheme();
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Controls.dpadControlType = Controls.SLIDER;
            UpdateDpadControlScheme();
        }
    }

    /// <summary>
    /// Activates exactly one of the four layout objects and hands it to
    /// Controls.manager.InitializeButtons. ACTION_JUMP uses Diag1, DIAGONAL_SCHEME uses Diag2,
    /// BRO_GROUND uses Hori1 and HORIZONTAL_SCHEME uses Hori2. Any other value leaves the layouts
    /// unchanged.
    /// </summary>
    public void UpdateButtonControlScheme()
    {
        switch (Controls.buttonControlType)
        {
            case Controls.ACTION_JUMP:
                buttonControlsDiag1.SetActive(true);
                buttonControlsDiag2.SetActive(false);
                buttonControlsHori1.SetActive(false);
                buttonControlsHori2.SetActive(false);

                Controls.manager.InitializeButtons(buttonControlsDiag1);

                break;
            case Controls.DIAGONAL_SCHEME:
                buttonControlsDiag1.SetActive(false);
                buttonControlsDiag2.SetActive(true);
                buttonControlsHori1.SetActive(false);
                buttonControlsHori2.SetActive(false);

                Controls.manager.InitializeButtons(buttonControlsDiag2);

                break;
            case Controls.BRO_GROUND:
                buttonControlsDiag1.SetActive(false);
                buttonControlsDiag2.SetActive(false);
                buttonControlsHori1.SetActive(true);
                buttonControlsHori2.SetActive(false);

                Controls.manager.InitializeButtons(buttonControlsHori1);

                break;
            case Controls.HORIZONTAL_SCHEME:
                buttonControlsDiag1.SetActive(false);
                buttonControlsDiag2.SetActive(false);
                buttonControlsHori1.SetActive(false);
                buttonControlsHori2.SetActive(true);

                Controls.manager.InitializeButtons(buttonControlsHori2);

                break;
        }

    }

    /// <summary>
    /// Sets fixed scales per mode: d-pad puts controls3/controls4 at 1 and CButtons[2]/[3] at 1.2,
    /// while slider uses 1.5 and 0.9. CButtons must hold at least four entries.
    /// </summary>
    private void UpdateHorizontalSize()
    {
        if (Controls.dpadControlType == Controls.DPAD)
        {
            GameHUD.manager.controls3.transform.localScale = new Vector3(1f, 1f, 1f);
            GameHUD.manager.controls4.transform.localScale = new Vector3(1f, 1f, 1f);
            GameHUD.manager.CButtons[2].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            GameHUD.manager.CButtons[3].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        if (Controls.dpadControlType == Controls.SLIDER)
        {
            GameHUD.manager.controls3.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            GameHUD.manager.controls4.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            GameHUD.manager.CButtons[2].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            GameHUD.manager.CButtons[3].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }
    }

    /// <summary>
    /// Shows one directional controller and hides the other, then resizes the related HUD objects.
    /// An unrecognised dpadControlType changes nothing.
    /// </summary>
    public void UpdateDpadControlScheme()
    {
        switch (Controls.dpadControlType)
        {
            case Controls.DPAD:
                dpadControllerDpad.SetActive(true);
                dpadControllerSlider.SetActive(false);

                UpdateHorizontalSize();

                break;
            case Controls.SLIDER:
                dpadControllerDpad.SetActive(false);
                dpadControllerSlider.SetActive(true);

                UpdateHorizontalSize();

                break;
        }

    }

    /// <summary>
    /// Returns the counterclockwise angle from deltaXY2 to deltaXY in degrees, in the range 0 to
    /// under 360. Example with the default reference: (0, 1) gives atan2 of π/2, so 90; (0, -1)
    /// gives -π/2, plus 2π, so 270.
    /// </summary>
    public float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = new Vector2())
    {
        // A zero reference, whether defaulted or passed explicitly, is replaced by Vector2.right.
        if (deltaXY2 == new Vector2())
        {
            deltaXY2 = Vector2.right;
        }

        float angle = 2 * Mathf.PI; //Equals 360. Just didn't want to use Mathf more than once, since it can be a perfomance hit.
        float rotationAmount = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);

        if (rotationAmount < 0)
            rotationAmount += angle;

        rotationAmount *= Mathf.Rad2Deg;

        return rotationAmount;
    }

    public int RoundToNearestDegree(float angleToCheck, float roundToDeg = 45)
    {
        // Snaps to the nearest multiple of roundToDeg. With 45: 100 gives 2.22, which rounds to 2,
        // so 90; 350 gives 7.78, which rounds to 8, so 360, not wrapped to 0. Mathf.Round returns
        // the even integer on an exact .5, so 22.5 becomes 0.
        float result = Mathf.Round(angleToCheck / roundToDeg) * roundToDeg;

        return (int)result;
    }

    public void UpArrowSetActive(bool onOff)
    {
        // Only the renderer is toggled; the object stays active and its collider keeps receiving
        // raycasts.
        upArrow.renderer.enabled = onOff;
    }

    public void DownArrowSetActive(bool onOff)
    {
        downArrow.renderer.enabled = onOff;
    }

    public void UpArrowSetColliderActive(bool onOff)
    {
        // Toggles hit detection independently of visibility, so the arrow can be shown but not
        // pressable, or the reverse.
        upArrow.collider.enabled = onOff;
    }
}
