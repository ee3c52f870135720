/*
 * Keeps a per-frame state for seven on-screen controls, the four arrows and the A, B and C
 * buttons, in a static table that game code reads through static query methods. HUD touch events
 * write each control as Pressed or Released. PreUpdate and PostUpdate bracket a frame, so an event
 * that arrives between them is marked Deferred and shows up on the next frame instead of being
 * missed halfway through. PostUpdate then moves Pressed to Held and Released to Unpressed. A query
 * can consume a press so that only one reader acts on it. Awake must run before any query, because
 * it builds the table and binds the events.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only one instance is expected. Awake overwrites the static manager and the static state table,
/// so a second instance would replace the first one's state.
/// </summary>
public class Controls : MonoBehaviour {

	//Public static manager for access
	public static Controls manager;

	//Control configs
	public static int dpadControlType = DPAD;
	public static int buttonControlType = ACTION_JUMP;

	// Values of dpadControlType and buttonControlType, as saved in the Settings_*_Option prefs.
	public const int DPAD = 1;
	public const int SLIDER = 2;
	public const int ACTION_JUMP = 1;
	public const int DIAGONAL_SCHEME = 2;
	public const int BRO_GROUND = 3;
	public const int HORIZONTAL_SCHEME = 4;

	//Control state dictionary
	public static Dictionary<ControlButton, ButtonState[]> controlStates;

	//Public UI button references for event bindings
	public static tk2dUIItem aButton;
	/// <summary>
	/// These are static, so they outlive any one instance. EnableAllControls and DisableAllControls
	/// touch them only when they are non-null.
	/// </summary>
	public static tk2dUIItem bButton;
	public static tk2dUIItem cButton;
	/// <summary>
	/// This is the source of the arrow Over/Out events. Awake takes it from the HUD's controls UI,
	/// so GameHUD.manager must already exist.
	/// </summary>
	public static MobileControls mobileControls;

	//Button state control
	private static bool updateStarted = false;

	//Gamepad control state
	private bool gamepadIsEnabled;
	private bool gamepadIsActiveDUp;
	private bool gamepadIsActiveDDown;
	private bool gamepadIsActiveDLeft;
	private bool gamepadIsActiveDRight;
	private bool gamepadIsActiveHorizontal;
	private bool gamepadIsActiveVertical;
	private bool gamepadIsActiveA;
	private bool gamepadIsActiveB;
	private bool gamepadIsActiveC;
	
	//Exposed gamepad control channel
	public Vector2 gamepadMovementVector;
	
	void Update () {
		
	}
	
	//Initializer
	public void Awake () {
		//Mark instance reference available
		manager = this;
		
		//Declare list of button states
		controlStates = new Dictionary<ControlButton, ButtonState[]>();
		
		//In order of [State, ConStatus]
		controlStates.Add(ControlButton.AButton, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		// Slot 0 holds the press state (Unpressed, Pressed, Held or Released) and slot 1 holds the
		// consumption state (NotConsumed, Consumed or Deferred). Every control starts idle and
		// unconsumed. Only these seven keys are added, and every reader except ConsumeControlState
		// indexes the table directly.
		controlStates.Add(ControlButton.BButton, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		controlStates.Add(ControlButton.CButton, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		controlStates.Add(ControlButton.DPadLeft, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		controlStates.Add(ControlButton.DPadRight, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		controlStates.Add(ControlButton.DPadUp, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );
		controlStates.Add(ControlButton.DPadDown, new ButtonState[] { ButtonState.Unpressed, ButtonState.NotConsumed } );

		
		// EnableAllControls, which runs next, binds the arrow events through this reference, so it
		// has to be set first.
		mobileControls = GameHUD.manager.controlsUI.GetComponent<MobileControls>();
		
		// Enable controls (event binding)
		EnableAllControls();
		
		//Initializes new button references and initially enables them
		InitializeButtons();
		
		//Initializes button config event references
		SubscribeAllButtonConfigEvents();
	}
	
	//destructor
	public void OnDestroy () {
        // Removes the handlers so that the HUD objects, which are held in statics, no longer call
        // into this destroyed instance.
        DisableAllControls();
	}
	
	//Initializes new button references and initially enables them
	public void InitializeButtons (GameObject controlObj = null) {
		
		//If config object target specified, override with default active control group
		if (controlObj != null) {
			
			// Each named child is searched including its inactive descendants, and the first
			// tk2dUIItem found is used. If a child named A Button, B Button or C Button is
			// missing, FindChild returns null and the following call fails on it.
			Transform baseObj;
			
			//Grab config prefab button objects via ref
			baseObj = controlObj.transform.FindChild("A Button");
			aButton = baseObj.GetComponentsInChildren<tk2dUIItem>(true)[0];
			baseObj = controlObj.transform.FindChild("B Button");
			bButton = baseObj.GetComponentsInChildren<tk2dUIItem>(true)[0];
			baseObj = controlObj.transform.FindChild("C Button");	
			cButton = baseObj.GetComponentsInChildren<tk2dUIItem>(true)[0];
		
		//Otherwise grab from hud
		} else {

			// Without a config object, the current face buttons come from the HUD.
			// GetComponentInChildren without an argument skips inactive children.
			aButton = GameHUD.manager.GetCurrentAButton().GetComponentInChildren<tk2dUIItem>();
			bButton = GameHUD.manager.GetCurrentBButton().GetComponentInChildren<tk2dUIItem>();
			cButton = GameHUD.manager.GetCurrentCButton().GetComponentInChildren<tk2dUIItem>();

		}
		
	}
	
	
	//Subscribe to all config button down/up events
	public void SubscribeAllButtonConfigEvents () {
		
		// Binds the same six handlers to the A, B and C buttons of each of the four preview
		// layouts, so whichever layout is pressed feeds the one shared state table.
		// DisableAllControls does not remove these bindings.
		Transform cObj;
		
		//Button Controls Diagonal 1 Preview
		cObj = mobileControls.buttonControlsDiag1.transform;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnAButtonDown;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnAButtonUp;		
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnBButtonDown;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnBButtonUp;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnCButtonDown;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnCButtonUp;
		
		//Button Controls Diagonal 2 Preview
		cObj = mobileControls.buttonControlsDiag2.transform;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnAButtonDown;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnAButtonUp;		
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnBButtonDown;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnBButtonUp;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnCButtonDown;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnCButtonUp;
		
		//Button Controls Horizontal 1 Preview
		cObj = mobileControls.buttonControlsHori1.transform;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnAButtonDown;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnAButtonUp;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnBButtonDown;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnBButtonUp;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnCButtonDown;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnCButtonUp;
		
		//Button Controls Horizontal 2 Preview
		cObj = mobileControls.buttonControlsHori2.transform;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnAButtonDown;
		cObj.FindChild("A Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnAButtonUp;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnBButtonDown;
		cObj.FindChild("B Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnBButtonUp;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnDown += OnCButtonDown;
		cObj.FindChild("C Button").GetComponentInChildren<tk2dUIItem>().OnUp += OnCButtonUp;
	}
	
	//Button event binding
	public void EnableAllControls () {
		//Dpad button up/down events
		if (mobileControls) {
			// Over maps to the down handler and Out to the up handler: entering an arrow counts as
			// a press and leaving it counts as a release. Calling this method twice adds every
			// handler twice; each handler only assigns fixed states, so the second call just
			// repeats the same writes.
			mobileControls.OnLeftArrowOver += OnLeftArrowDown;
			mobileControls.OnLeftArrowOut += OnLeftArrowUp;		
			mobileControls.OnRightArrowOver += OnRightArrowDown;
			mobileControls.OnRightArrowOut += OnRightArrowUp;
			
			mobileControls.OnUpArrowOver += OnUpArrowDown;
			mobileControls.OnUpArrowOut += OnUpArrowUp;		
			mobileControls.OnDownArrowOver += OnDownArrowDown;
			mobileControls.OnDownArrowOut += OnDownArrowUp;
		}
		
		//Button up/down events
		if (aButton) {
			// Each face button is bound only if it is already assigned. Awake calls this method
			// before InitializeButtons sets these statics.
			aButton.OnDown += OnAButtonDown;
			aButton.OnUp += OnAButtonUp;
		}

		if (bButton) {
			bButton.OnDown += OnBButtonDown;
			bButton.OnUp += OnBButtonUp;
		}
		
		if (cButton) {
			cButton.OnDown += OnCButtonDown;
			cButton.OnUp += OnCButtonUp;
		}
		
		gamepadIsEnabled = true;
	}
	
	public void DisableAllControls () {
		//Dpad button up/down events
		if (mobileControls) {
			// Mirrors EnableAllControls. Removing a handler that was never added leaves a C# event
			// unchanged.
			mobileControls.OnLeftArrowOver -= OnLeftArrowDown;
			mobileControls.OnLeftArrowOut -= OnLeftArrowUp;		
			mobileControls.OnRightArrowOver -= OnRightArrowDown;
			mobileControls.OnRightArrowOut -= OnRightArrowUp;
			
			mobileControls.OnUpArrowOver -= OnUpArrowDown;
			mobileControls.OnUpArrowOut -= OnUpArrowUp;		
			mobileControls.OnDownArrowOver -= OnDownArrowDown;
			mobileControls.OnDownArrowOut -= OnDownArrowUp;
		}
		
		//Button up/down events
		if (aButton) {
			aButton.OnDown -= OnAButtonDown;
			aButton.OnUp -= OnAButtonUp;
		}
		
		if (bButton) {
			bButton.OnDown -= OnBButtonDown;
			bButton.OnUp -= OnBButtonUp;
		}
		
		if (cButton) {
			cButton.OnDown -= OnCButtonDown;
			cButton.OnUp -= OnCButtonUp;
		}
		
		gamepadIsEnabled = false;
	}
	
	//PreUpdate called to setup update mode
	public static void PreUpdate () {
		// From here until PostUpdate, every HUD event marks its control Deferred instead of
		// NotConsumed.
		updateStarted = true;
	}
	
	//Consumes all inputs this frame
	public static void ConsumeAll () {
		
		// Marks every control Consumed, so ButtonPressed, ButtonHeld, ButtonReleased and
		// ButtonUnpressed all return false afterwards. PostUpdate clears the flag only for
		// controls in the Pressed state; Held, Released and Unpressed controls stay consumed until
		// the next HUD event for that control.
		ConsumeControlState(ControlButton.AButton);
		ConsumeControlState(ControlButton.BButton);
		ConsumeControlState(ControlButton.CButton);
		ConsumeControlState(ControlButton.DPadDown);
		ConsumeControlState(ControlButton.DPadLeft);
		ConsumeControlState(ControlButton.DPadRight);
		ConsumeControlState(ControlButton.DPadUp);
		
	}
	
	//PostUpdate stops update mode and resets button states
	public static void PostUpdate () {

		//Update all inputs current state if not changed this frame
		//AButton
		if (controlStates[ControlButton.AButton][1] != ButtonState.Deferred) {
			// A Deferred control keeps its state for one more frame: only the flag is cleared, so
			// the state the event wrote becomes readable next frame. Otherwise Pressed moves to
			// Held and its flag is cleared, while Released moves to Unpressed and its flag is
			// kept. For example, a press of A before PreUpdate gives [Pressed, NotConsumed].
			// ButtonPressed then returns true and consumes it, and PostUpdate makes it [Held,
			// NotConsumed]. A press during the update instead gives [Pressed, Deferred].
			// ButtonPressed returns false that frame, and PostUpdate makes it [Pressed,
			// NotConsumed].
			if (controlStates[ControlButton.AButton][0] == ButtonState.Pressed) {
				controlStates[ControlButton.AButton][0] = ButtonState.Held;
				controlStates[ControlButton.AButton][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.AButton][0] == ButtonState.Released) {
				controlStates[ControlButton.AButton][0] = ButtonState.Unpressed;
			}
		} else {
			// Clearing Deferred here is the step that hands the mid-frame event to the next
			// frame's readers.
			controlStates[ControlButton.AButton][1] = ButtonState.NotConsumed;
		}

		//BButton
		if (controlStates[ControlButton.BButton][1] != ButtonState.Deferred) {
			// B is aged the same way as A. Each control is handled on its own, so the order of
			// these blocks does not matter.
			if (controlStates[ControlButton.BButton][0] == ButtonState.Pressed) {
				controlStates[ControlButton.BButton][0] = ButtonState.Held;
				controlStates[ControlButton.BButton][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.BButton][0] == ButtonState.Released) {
				controlStates[ControlButton.BButton][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.BButton][1] = ButtonState.NotConsumed;
		}
		
		//CButton
		if (controlStates[ControlButton.CButton][1] != ButtonState.Deferred) {
			if (controlStates[ControlButton.CButton][0] == ButtonState.Pressed) {
				controlStates[ControlButton.CButton][0] = ButtonState.Held;
				controlStates[ControlButton.CButton][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.CButton][0] == ButtonState.Released) {
				controlStates[ControlButton.CButton][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.CButton][1] = ButtonState.NotConsumed;
		}
		
		//DUp
		if (controlStates[ControlButton.DPadUp][1] != ButtonState.Deferred) {
			// Held and Unpressed are resting states, and no branch here changes them.
			if (controlStates[ControlButton.DPadUp][0] == ButtonState.Pressed) {
				controlStates[ControlButton.DPadUp][0] = ButtonState.Held;
				controlStates[ControlButton.DPadUp][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.DPadUp][0] == ButtonState.Released) {
				controlStates[ControlButton.DPadUp][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.DPadUp][1] = ButtonState.NotConsumed;
		}
		
		//DDown
		if (controlStates[ControlButton.DPadDown][1] != ButtonState.Deferred) {
			if (controlStates[ControlButton.DPadDown][0] == ButtonState.Pressed) {
				controlStates[ControlButton.DPadDown][0] = ButtonState.Held;
				controlStates[ControlButton.DPadDown][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.DPadDown][0] == ButtonState.Released) {
				controlStates[ControlButton.DPadDown][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.DPadDown][1] = ButtonState.NotConsumed;
		}
		
		//DLeft
		if (controlStates[ControlButton.DPadLeft][1] != ButtonState.Deferred) {
			if (controlStates[ControlButton.DPadLeft][0] == ButtonState.Pressed) {
				controlStates[ControlButton.DPadLeft][0] = ButtonState.Held;
				controlStates[ControlButton.DPadLeft][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.DPadLeft][0] == ButtonState.Released) {
				controlStates[ControlButton.DPadLeft][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.DPadLeft][1] = ButtonState.NotConsumed;
		}
		
		//DRight
		if (controlStates[ControlButton.DPadRight][1] != ButtonState.Deferred) {
			if (controlStates[ControlButton.DPadRight][0] == ButtonState.Pressed) {
				controlStates[ControlButton.DPadRight][0] = ButtonState.Held;
				controlStates[ControlButton.DPadRight][1] = ButtonState.NotConsumed;
			} else if (controlStates[ControlButton.DPadRight][0] == ButtonState.Released) {
				controlStates[ControlButton.DPadRight][0] = ButtonState.Unpressed;
			}
		} else {
			controlStates[ControlButton.DPadRight][1] = ButtonState.NotConsumed;
		}
		
		//Stop PreUpdate
		updateStarted = false;
	}
	
	//Consume input for control state frame
	public static void ConsumeControlState (ControlButton button) {
		// Unknown keys are ignored here, unlike in the query methods.
		if (controlStates.ContainsKey(button)) {
			controlStates[button][1] = ButtonState.Consumed;
		}
	}
	
	public static bool ButtonHeld (ControlButton button, bool consumeInput = false) {
		// Returns true only from the frame after the press, once PostUpdate has moved Pressed to
		// Held, and only while the control is unconsumed. It never consumes, whatever the
		// argument.
		if (controlStates[button][1] == ButtonState.NotConsumed && controlStates[button][0] == ButtonState.Held) {
			return true;
		}
		return false;
	}
	public static bool IsButtonActivate(ControlButton button) {
		// Ignores the consumption flag, so it still reports a control as down after another reader
		// has consumed it.
		if (controlStates[button][0] == ButtonState.Pressed || controlStates[button][0] == ButtonState.Held) {
			return true;
		}

		return false;
		
	}
	public static bool ButtonPressed (ControlButton button, bool consumeInput = true) {
		// A press is seen once. By default the first caller that gets true consumes it, and later
		// callers in the same frame get false. Passing false lets the next caller see the press as
		// well.
		if (controlStates[button][1] == ButtonState.NotConsumed && controlStates[button][0] == ButtonState.Pressed) {
			if (consumeInput) {
				ConsumeControlState(button);
			}
			return true;
		}
		return false;
	}

	public static bool ButtonReleased (ControlButton button, bool consumeInput = true) {
		// The same one-shot rule applies to the release frame. Released lasts only until the next
		// PostUpdate turns it into Unpressed.
		if (controlStates[button][1] == ButtonState.NotConsumed && controlStates[button][0] == ButtonState.Released) {
			if (consumeInput) {
				ConsumeControlState(button);
			}
			return true;
		}
		return false;
	}

	public static bool ButtonUnpressed (ControlButton button, bool consumeInput = true) {
		// Never consumes, whatever the argument.
		if (controlStates[button][1] == ButtonState.NotConsumed && controlStates[button][0] == ButtonState.Unpressed) {
			return true;
		}
		return false;
	}
	
	
	/*  Event handlers - used to cleanly control button behavior from hud */
	
	//Dpad control event binding
	public void OnLeftArrowDown () {
		// Slot 0 takes the new state at once, and slot 1 decides when readers may see it.
		controlStates[ControlButton.DPadLeft][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			// During an update, readers this frame see a flag other than NotConsumed and ignore
			// the event until PostUpdate clears Deferred.
			controlStates[ControlButton.DPadLeft][1] = ButtonState.Deferred;
		} else {
			// Outside an update, the event is readable at once, and any earlier consumption is
			// cleared.
			controlStates[ControlButton.DPadLeft][1] = ButtonState.NotConsumed;
		}
	}
	public void OnLeftArrowUp () {
		// Events overwrite each other. If a down and an up both arrive in one update window, the
		// state ends as [Released, Deferred], then becomes [Released, NotConsumed], so readers
		// never see Pressed for that touch.
		controlStates[ControlButton.DPadLeft][0] = ButtonState.Released;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadLeft][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadLeft][1] = ButtonState.NotConsumed;
		}
	}

	/// <summary>
	/// The right, up and down arrows below use the same Deferred rule as the left arrow.
	/// </summary>
	public void OnRightArrowDown () {
		controlStates[ControlButton.DPadRight][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadRight][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadRight][1] = ButtonState.NotConsumed;
		}
	}
	public void OnRightArrowUp () {
		controlStates[ControlButton.DPadRight][0] = ButtonState.Released;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadRight][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadRight][1] = ButtonState.NotConsumed;
		}
	}
	
	public void OnUpArrowDown () {
		controlStates[ControlButton.DPadUp][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadUp][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadUp][1] = ButtonState.NotConsumed;
		}
	}
	public void OnUpArrowUp () {
		controlStates[ControlButton.DPadUp][0] = ButtonState.Released;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadUp][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadUp][1] = ButtonState.NotConsumed;
		}
	}
	
	public void OnDownArrowDown () {
		controlStates[ControlButton.DPadDown][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadDown][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadDown][1] = ButtonState.NotConsumed;
		}
	}
	public void OnDownArrowUp () {
		controlStates[ControlButton.DPadDown][0] = ButtonState.Released;
		
		if (updateStarted) {
			controlStates[ControlButton.DPadDown][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.DPadDown][1] = ButtonState.NotConsumed;
		}
	}
	
	
	//Face button event binding
	public void OnAButtonUp () {
		
		// Written without checking the previous state, so a release is recorded as Released even
		// if no press was recorded.
		controlStates[ControlButton.AButton][0] = ButtonState.Released;

		if (updateStarted) {
			controlStates[ControlButton.AButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.AButton][1] = ButtonState.NotConsumed;
		}
		
	}
	
	public void OnAButtonDown () {

		// Face buttons follow the same Deferred rule as the arrows.
		controlStates[ControlButton.AButton][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.AButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.AButton][1] = ButtonState.NotConsumed;
		}

	}
	
	public void OnBButtonUp () {
		
		controlStates[ControlButton.BButton][0] = ButtonState.Released;
			
		if (updateStarted) {
			controlStates[ControlButton.BButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.BButton][1] = ButtonState.NotConsumed;
		}
	}
	
	public void OnBButtonDown () {
		
		controlStates[ControlButton.BButton][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.BButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.BButton][1] = ButtonState.NotConsumed;
		}
	}
	
	public void OnCButtonUp () {
		
		controlStates[ControlButton.CButton][0] = ButtonState.Released;
			
		if (updateStarted) {
			controlStates[ControlButton.CButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.CButton][1] = ButtonState.NotConsumed;
		}
	}
	
	public void OnCButtonDown () {
		
		controlStates[ControlButton.CButton][0] = ButtonState.Pressed;
		
		if (updateStarted) {
			controlStates[ControlButton.CButton][1] = ButtonState.Deferred;
		} else {
			controlStates[ControlButton.CButton][1] = ButtonState.NotConsumed;
		}
				
	}
	
	
}
