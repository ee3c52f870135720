/*
 * Runs the opening story scene and the guided tutorial as long coroutines. Each coroutine
 * alternates between playing a named DialogueSystem conversation and waiting on flags that outside
 * callers set: the control-type button, tutorial triggers and the hot-swap wheel. While a
 * conversation plays, DialogueSystem events call back into the handlers here. These branch on the
 * current conversation name and the item id to start hand animations, doodle-wizard animation
 * timers, camera moves and sound cues. Shared state is the static manager reference, the step
 * flags, and doodleWizardLaughRepeatTime, which each newly started StopDoodleWizardLaughRepeat
 * reads. The tutorial ends by storing completion in PlayerPrefs and loading the title screen,
 * while the story intro destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Many helpers are started and stopped by string name. Unity's StopCoroutine(string) only stops
/// coroutines started the same way, so renaming a method silently breaks its
/// StartCoroutine/StopCoroutine pair. ShowFinn and Whoa are started from an IEnumerator and cannot
/// be stopped by name.
/// </summary>
public class StoryModeIntro : MonoBehaviour
{

	/// <summary>
	/// Awake assigns the single live instance and OnDestroy clears it, so other scripts reach this
	/// component only while it exists. A second instance would overwrite the reference.
	/// </summary>
	public static StoryModeIntro manager;
	public Animator finnHands;
	public Animator jakeHands;
	public Animator jakeGlyphHands;
	public Animator iceKingHands;
	public Animator princessHands;
	/// <summary>
	/// StartTutorial replaces the inspector value with the Animator of an instantiated prefab, and
	/// the IntroTutorialJump item_1 handler destroys that object 3.5 seconds after enabling it.
	/// </summary>
	public Animator tutorialDrawMask;

	/// <summary>
	/// Looked up from the player's character list once characters have finished loading. ShowFinn
	/// and the camera SetTarget calls need it assigned before they run.
	/// </summary>
	private Transform finn;

	public GameObject finnLine;
	public GameObject controlTypeSelection;

	public GameObject doodleWizard;

	public GameObject drawThreeCoins;
	public GameObject drawDoor;
	public GameObject drawBarrier;
	public GameObject blockAfterWizard;


	public GameObject bookPage;


	public GameObject signPost;


	public GameObject tutorialTriggers;


	public GameObject jakePickup;

	public GameObject icekingPickup;
	/// <summary>
	/// The camera focus point for the coin-drawing line of IntroTutorialCoins; the camera aims 0.25
	/// units above it.
	/// </summary>
	public Transform threeCoinsTarget;


	/// <summary>
	/// Set by PressedControlType and reset just before the control selection is shown, so a press
	/// from earlier cannot skip that step.
	/// </summary>
	private bool hasPressedControlType;
	private bool hasJumped;
	/// <summary>
	/// Set by TriggerTutorial. Each wait loop in StartTutorial resets it right after it is
	/// released, so one trigger advances exactly one tutorial step.
	/// </summary>
	private bool continueTutorial;
	/// <summary>
	/// This class only reads it, in FoundJakePointToGUI, where dialogue stays paused until it
	/// becomes true.
	/// </summary>
	public bool pressedHotSwapWheel;

	/// <summary>
	/// Passed to CameraController.ClampCamera. During the door section the minimum is raised to
	/// clampCameraDoodleWizardX, which keeps the view from scrolling back past the wizard area.
	/// </summary>
	public float clampCameraMinX;
	public float clampCameraMaxX;
	public float clampCameraDoodleWizardX;


	/// <summary>
	/// Seconds ShowFinn waits before sketching Finn in. StoryIntroConversation item_0 raises it
	/// from 0.4 to 0.9 to match the EnableDrawFinn hand animation.
	/// </summary>
	public float drawDelay = 0.4f;

	public LemongrabAIActor lemongrabActor;
	public GiantGunterAIActor gunterActor;
	public DoodleWizardAIActor doodleWizardActor;

	/// <summary>
	/// Seconds StopDoodleWizardLaughRepeat waits before returning the wizard to Idle.
	/// WaitForSeconds reads it when that coroutine first runs, so it must be set before the
	/// coroutine starts. For example, IntroTutorialDoor_Part2 item_2 sets 3.2, and
	/// StartDoodleWizardLaughRepeat waits 0.3 first, so Idle comes 3.5 seconds after the line. A
	/// value of 0 returns to Idle almost at once.
	/// </summary>
	private float doodleWizardLaughRepeatTime = 1.0f;

	/// <summary>
	/// Overwritten each time HandleEndConversation runs and read by FinishedAllConversations to
	/// decide whether to unlock the Ice King.
	/// </summary>
	private string lastConversartionID;

	/// <summary>
	/// Every hand rig starts hidden until a conversation item or coroutine activates it. The null
	/// checks let scenes leave some rigs unassigned.
	/// </summary>
	void Awake()
	{
		manager = this;
		if( finnHands != null )
		{
			finnHands.gameObject.SetActive( false );
		}
		if( jakeHands != null )
		{
			jakeHands.gameObject.SetActive( false );
		}

		if( jakeGlyphHands != null )
		{
			jakeGlyphHands.gameObject.SetActive( false );
		}

		if( iceKingHands != null )
		{
			iceKingHands.gameObject.SetActive( false );
		}

		if( princessHands != null )
		{
			princessHands.gameObject.SetActive( false );
		}
	}

	void OnDestroy()
	{
		manager = null;
	}

	/// <summary>
	/// Subscribes to the static DialogueSystem events while enabled. OnDisable removes the same
	/// handlers, so a disabled or destroyed intro no longer receives callbacks.
	/// </summary>
	private void OnEnable()
	{
		DialogueSystem.ProgressedItem += HandleProgressedItem;
		DialogueSystem.ProgressedItemAfter += HandleProgressedItemAfter;
		DialogueSystem.EndConversation += HandleEndConversation;
	}

	private void OnDisable()
	{
		DialogueSystem.ProgressedItem -= HandleProgressedItem;
		DialogueSystem.ProgressedItemAfter -= HandleProgressedItemAfter;
		DialogueSystem.EndConversation -= HandleEndConversation;
	}

	/// <summary>
	/// Called from the control-type buttons. It releases the wait in StartTutorial and hides the
	/// selection panel.
	/// </summary>
	public void PressedControlType()
	{
		hasPressedControlType = true;
		controlTypeSelection.SetActive( false );
	}

	/// <summary>
	/// Any call advances the current tutorial wait by setting continueTutorial.
	/// </summary>
	public void TriggerTutorial( string tutorialName )
	{
		continueTutorial = true;
	}

	/// <summary>
	/// Story-only intro: it hides Finn and the HUD, plays StoryIntroConversation (whose item_0
	/// draws Finn in), then restores the HUD and removes itself.
	/// </summary>
	public IEnumerator StartStoryModeIntro()
	{
		finnLine.SetActive( false );

		if( bookPage )
		{
			Destroy( bookPage );
		}

		// Finn's object is taken from the character list, so the coroutine polls once per frame
		// until loading has finished.
		while( !BadServiceLocator.GetPlayerInfo().finishedLoadingCharacters )
		{
			yield return null;
		}

		GameObject finnObject;
		BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue( CharacterName.Finn, out finnObject );
		finn = finnObject.transform;
		// Finn starts hidden; ShowFinn activates him after the sketch-in swap during the
		// conversation.
		finn.gameObject.SetActive( false );

		// HUD groups are hidden for the cutscene and restored after the conversation.
		GameHUD.manager.uiHearts.gameObject.SetActive( false );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		GameHUD.manager.uiUpperLeft.gameObject.SetActive( false );
		GameHUD.manager.uiUpperRight.gameObject.SetActive( false );

		if( tutorialDrawMask )
		{
			tutorialDrawMask.gameObject.SetActive( false );
		}

		yield return new WaitForSeconds( 1f );

		// Yielding on the nested coroutine holds this method until the whole conversation has
		// finished.
		yield return StartCoroutine( DialogueSystem.Play( "StoryIntroConversation", this ) );

		GameHUD.manager.uiHearts.gameObject.SetActive( true );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		GameHUD.manager.uiUpperLeft.gameObject.SetActive( true );
		GameHUD.manager.uiUpperRight.gameObject.SetActive( true );

		// Destroying the object also triggers OnDisable and OnDestroy, which unsubscribe the
		// dialogue handlers and clear manager.
		Destroy( gameObject );
	}

	/// <summary>
	/// Tutorial script. Each stage hides the controls, plays a conversation with movement paused
	/// where needed, then restores the controls. It then waits for a trigger (continueTutorial) or
	/// a button press before the next stage.
	/// </summary>
	public IEnumerator StartTutorial()
	{
		tutorialTriggers.SetActive( true );

		CameraController.manager.ZoomCameraTo( 1.3f, 1f );

		// The glyph-page hands come from a prefab, replacing any inspector value, and stay hidden
		// until a GlyphPageEnable item shows them.
		GameObject jakeGlyphPrefab = Instantiate( Resources.Load( "Prefabs/Tutorial/JakeHand_glyphPage" ) ) as GameObject;
		jakeGlyphHands = jakeGlyphPrefab.GetComponent<Animator>();
		jakeGlyphHands.gameObject.SetActive( false );

		GameObject bookPagePrefab = Instantiate( Resources.Load( "Prefabs/Tutorial/BookPage" ) ) as GameObject;
		if( bookPagePrefab )
		{
			bookPage = bookPagePrefab;
		}
		if( bookPage )
		{
			// Parenting to the main camera at local zero keeps the page fixed to the view.
			bookPage.SetActive( true );
			bookPage.transform.parent = Camera.main.gameObject.transform;
			bookPage.transform.localPosition = Vector3.zero;
		}

		GameObject tutorialDrawMaskPrefab = Instantiate( Resources.Load( "Prefabs/Tutorial/tutorialDrawMask" ) ) as GameObject;
		tutorialDrawMask = tutorialDrawMaskPrefab.GetComponent<Animator>();
		tutorialDrawMask.gameObject.SetActive( true );

		signPost.SetActive( true );

		while( !BadServiceLocator.GetPlayerInfo().finishedLoadingCharacters )
		{
			yield return null;
		}

		GameObject finnObject;
		BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue( CharacterName.Finn, out finnObject );
		finn = finnObject.transform;
		finn.gameObject.SetActive( false );

		GameHUD.manager.uiHearts.gameObject.SetActive( false );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		GameHUD.manager.uiUpperLeft.gameObject.SetActive( false );
		GameHUD.manager.uiUpperRight.gameObject.SetActive( false );

		// Limits camera travel to the opening area until the door section widens the clamp.
		Camera.main.gameObject.GetComponent<CameraController>().ClampCamera( clampCameraMinX, clampCameraMaxX );

		yield return new WaitForSeconds( 1f );

		yield return StartCoroutine( DialogueSystem.Play( "IntroConversation", this ) );

		GameHUD.manager.tutorialArrow.SetActive( true );
		GameHUD.manager.ShowJumpOnly();

		bool hasPressedJump = false;
		// Polls the A button each frame. The yield comes after the check, so the press is detected
		// on the frame it happens.
		while( !hasPressedJump )
		{
			if( Controls.ButtonPressed( ControlButton.AButton ) )
			{
				hasPressedJump = true;
			}
			yield return null;
		}

		GameHUD.manager.tutorialArrow.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialJump", this ) );

		// The line is destroyed after 1.5 seconds inside the 2-second wait, so it is gone before
		// the control selection appears.
		Destroy( finnLine, 1.5f );
		yield return new WaitForSeconds( 2f );

		controlTypeSelection.SetActive( true );

		hasPressedControlType = false;
		while( !hasPressedControlType )
		{
			yield return null;
		}

		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );

		GameHUD.manager.ShowMoveArrow();
		// Released by TriggerTutorial; the same wait-then-reset pattern separates every following
		// stage.
		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		GameHUD.manager.tutorialMoveArrow.SetActive( false );
		GameHUD.manager.tutorialArrow.SetActive( true );

		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialJumpStump", this ) );

		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );

		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		
		GameHUD.manager.tutorialArrow.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		// Movement stays paused during each tutorial conversation and is released after it.
		PlayerMove.pauseMovement = true;

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialCoins", this ) );

		// Coins item_4 moved the camera to the coins, so the camera returns to Finn here.
		CameraController.manager.SetTarget( finn.transform );
		PlayerMove.pauseMovement = false;

		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );

		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		PlayerMove.pauseMovement = true;

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialDoor_Part1", this ) );

		// Captured before the door pan; its y and z are reused for the post-door camera target.
		Vector3 previousCameraPosition = Camera.main.gameObject.transform.position;
		// Frames the door at x + 5.05 and y + 0.4 from its position, easing over 1 second.
		CameraController.manager.SetNonPlayerTarget( new Vector3( drawDoor.transform.position.x + 5.05f, drawDoor.transform.position.y + 0.4f, drawDoor.transform.position.z ), 1f );

		yield return new WaitForSeconds( 1f );

		finnHands.Play( "DrawDoor" );
		drawDoor.SetActive( true );

		// Started without yielding, so its line-draw sounds (at about 1.08, 1.79 and 2.29 seconds)
		// overlap the DrawDoor animation during the 3-second wait.
		StartCoroutine( "PlayTutorialEndDoorAudio" );
		yield return new WaitForSeconds( 3f );

		Audio.PlaySoundEffect( "sfx_introtutorial_coin_appear" );
		yield return new WaitForSeconds( 1f );

		// Raising the minimum clamp stops the view scrolling back left. The camera then eases to
		// that x with the pre-pan y and z: a previous position of (100, 5, -10) and a clamp of 120
		// give (120, 5, -10).
		Camera.main.gameObject.GetComponent<CameraController>().ClampCamera( clampCameraDoodleWizardX, clampCameraMaxX );

		Vector3 updatedCamPos = new Vector3( clampCameraDoodleWizardX, previousCameraPosition.y, previousCameraPosition.z );
		CameraController.manager.SetNonPlayerTarget( updatedCamPos, 0.5f );

		blockAfterWizard.SetActive( true );

		PlayerMove.pauseMovement = false;

		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );

		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		drawBarrier.SetActive( true );

		Audio.PlaySoundEffect( "sfx_introtutorial_wizardbarriersappear" );

		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );
		PlayerMove.pauseMovement = true;

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialDoor_Part2", this ) );


		// Undoes the cinema bars and the 1.6 zoom that IntroTutorialDoor_Part2 item_1 applied,
		// returning to the tutorial zoom of 1.3.
		GameHUD.manager.HideCinemaBars( 1.5f );

		CameraController.manager.ZoomCameraTo( 1.3f, 1.5f );

		PlayerMove.pauseMovement = false;
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );

		GameHUD.manager.ShowTutorialAttack();
		GameHUD.manager.tutorialArrow.SetActive( true );

		bool hasPressedAttack = false;
		// The attack step is the same polling pattern on the B button, followed by a separate
		// trigger wait.
		while( !hasPressedAttack )
		{
			if( Controls.ButtonPressed( ControlButton.BButton ) )
			{
				hasPressedAttack = true;
			}
			yield return null;
		}
		GameHUD.manager.tutorialArrow.SetActive( false );

		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		GameHUD.manager.uiLowerLeft.gameObject.SetActive( false );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( false );

		yield return new WaitForSeconds( 0.5f ); //wait for loop to complete
		// Dialogue input is held for 2 seconds by ResumeTouchInput, so the first line of Part3 is
		// not skipped by the attack presses.
		DialogueSystem.pausedDialogue = true;

		StartCoroutine( "ResumeTouchInput" );

		yield return StartCoroutine( DialogueSystem.Play( "IntroTutorialDoor_Part3", this ) );

		CameraController.manager.SetTarget( finn.transform );
		GameHUD.manager.uiLowerLeft.gameObject.SetActive( true );
		GameHUD.manager.uiLowerRight.gameObject.SetActive( true );
		while( !continueTutorial )
		{
			yield return null;
		}

		continueTutorial = false;

		// Mark the tutorial as played!
		PlayerPrefs.SetInt( "Game_Tutorial_Played", 1 );


		// Play door exit stuff and fade
		Audio.PlaySoundEffect( "sfx_tutorial_exit" );

		// Finn is swapped out and fully finished before the loading screen is created.
		yield return StartCoroutine( BadServiceLocator.GetHotSwapWheel().ForceSwapOut( finn.gameObject ) );

		GameObject loadingPrefab = Instantiate( Resources.Load( "Prefabs/GUI/DoNotDestroyLoadingScreenGroup" ) ) as GameObject;
		// DontDestroyOnLoad keeps the loading screen alive while it replaces this scene with
		// TitleScreen.
		DontDestroyOnLoad( loadingPrefab );
		loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable( "TitleScreen" );
	}

	/// <summary>
	/// Clears pausedDialogue 2 seconds after StartTutorial set it.
	/// </summary>
	private IEnumerator ResumeTouchInput()
	{
		yield return new WaitForSeconds( 2f );
		DialogueSystem.pausedDialogue = false;
	}

	/// <summary>
	/// Records the conversation name, then runs conversation-wide end actions before the per-item
	/// cases. The item id alone is ambiguous across conversations, so every case also checks the
	/// conversation name.
	/// </summary>
	private void HandleEndConversation( ConversationItem convoItem )
	{
		lastConversartionID = DialogueSystem.currentConversationName;

		if( DialogueSystem.currentConversationName == "ADVFINDJAKE" )
		{
			Transform currentHeroTransform = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;

			CameraController.manager.SetTarget( currentHeroTransform );
		}
		if( DialogueSystem.currentConversationName == "ADVGUNTER" )
		{
			// Plays the wizard's Disappear animation and deactivates it 0.5 seconds later.
			StartCoroutine( "StartDoodleDisappearAndDestroy" );
		}

		switch( convoItem.id )
		{
			case "item_0":
				break;
			case "item_4":
				if( DialogueSystem.currentConversationName == "IntroConversation" )
				{
					//	JakeHand gesture
					jakeHands.Play( "PointDisable" );
				}
				if( DialogueSystem.currentConversationName == "ADVLEMONGRAB" )
				{
					// Both laugh timers are stopped so that neither switches the wizard to
					// LaughRepeat or Idle during its draw.
					StopCoroutine( "StartDoodleWizardLaughRepeatADVLEMONGRAB" );
					StopCoroutine( "StartDoodleWizardLaughRepeat" );
					StartCoroutine( "DoodleWizardDrawLemonGrab" );
				}
				break;
			case "item_1":
				if( DialogueSystem.currentConversationName == "IntroTutorialJump" )
				{
					// The mask plays enable, gets its Speed raised to 1 after 1.9 seconds, and is
					// destroyed at 3.5 seconds. The pencil loop plays at 0, 1.31 and 2.62 seconds,
					// inside that life.
					tutorialDrawMask.gameObject.SetActive( true );
					tutorialDrawMask.Play( "enable" );
					StartCoroutine( "SlowDownUnMask" );

					Destroy( tutorialDrawMask.gameObject, 3.5f );
					finnHands.Play( "tutorialDrawMask" );

					StartCoroutine( "PlayDrawMaskAudioLoop" );
				}
				break;
			case "item_2":
				//hide and destroy finnhands
				if( DialogueSystem.currentConversationName == "CreateIntroTutorial" )
				{
					finnHands.SetBool( "Disable", true );
				}
				break;
			default:
				break;
		}
	}

	private IEnumerator SlowDownUnMask()
	{
		yield return new WaitForSeconds( 1.9f );
		tutorialDrawMask.SetFloat( "Speed", 1f );
	}

	/// <summary>
	/// Hand animations from the item data run first; the switch then adds cues keyed by item id.
	/// The same id triggers different work in different conversations.
	/// </summary>
	private void HandleProgressedItem( ConversationItem convoItem )
	{
		PlayAnimationsFor( convoItem );

		switch( convoItem.id )
		{
			case "item_0":
				if( DialogueSystem.currentConversationName == "StoryIntroConversation" )
				{
					finnHands.gameObject.SetActive( true );
					finnHands.Play( "EnableDrawFinn" );

					// Raises ShowFinn's wait so the sketch-in lines up with EnableDrawFinn.
					drawDelay = 0.9f;

					StartCoroutine( ShowFinn( false ) );
				}
				if( DialogueSystem.currentConversationName == "ADVFOUNDJAKE" )
				{
					StartCoroutine( "FoundJakePointToGUI" );
				}
				if( DialogueSystem.currentConversationName == "ADVLEMONGRAB" )
				{
					doodleWizard.SetActive( true );
					// The wizard is placed at fixed world coordinates, and its appear particles
					// are reset to a small local z offset before being shown.
					doodleWizard.transform.position = new Vector3( 622f, -40.5f, 0 );
					doodleWizard.GetComponent<DoodleWizard>().appearParticleSystem.gameObject.transform.localPosition = new Vector3( 0f, 0f, -0.1f );
					doodleWizard.GetComponent<DoodleWizard>().appearParticleSystem.gameObject.SetActive( true );
					// Idle comes 3.3 seconds after this line: 0.3 in StartDoodleWizardLaughRepeat
					// plus 3 in the stop timer.
					doodleWizardLaughRepeatTime = 3f;
					StartCoroutine( "StartDoodleWizardLaughRepeat" );
				}
				if( DialogueSystem.currentConversationName == "ADVDOODLEBATTLE" )
				{
					StartCoroutine( "StartDoodleBattleIntro" );
				}

				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part3" )
				{
					// Clears the queued clips and stops any pending Idle timer so neither cuts
					// into the final stick-shake loop.
					doodleWizard.GetComponent<DoodleWizard>().animController._clipQueue.Clear();
					doodleWizard.GetComponent<DoodleWizard>().animController.Stop();
					StopCoroutine( "StopDoodleWizardLaughRepeat" );
					StartCoroutine( "StartDoodleWizardStickShakeIntroFinal" );
				}

				break;
			case "item_1":
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					doodleWizard.SetActive( true );

					// StickShake plays with LaughRepeat queued behind it, and the 1.3-second timer
					// returns the wizard to Idle.
					doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
					doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "LaughRepeat", false, true );
					doodleWizardLaughRepeatTime = 1.3f;
					StartCoroutine( "StopDoodleWizardLaughRepeat" );

					GameHUD.manager.ShowCinemaBars( 0.8f );

					CameraController.manager.ZoomCameraTo( 1.6f, 0.8f );
				}

				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part3" )
				{
					// Cancels the final loop and queue before Disappear so no later clip replays
					// on the vanished wizard.
					StopCoroutine( "StartDoodleWizardStickShakeIntroFinal" );
					doodleWizard.GetComponent<DoodleWizard>().animController._clipQueue.Clear();
					StopCoroutine( "StopDoodleWizardLaughRepeat" );

					doodleWizard.GetComponent<DoodleWizard>().PlayAnimation( "Disappear" );
				}
				if( DialogueSystem.currentConversationName == "ADVGUNTER" )
				{
					doodleWizard.SetActive( true );
					doodleWizard.transform.position = new Vector3( 289, 173.5f, 0 );
					doodleWizard.GetComponent<DoodleWizard>().appearParticleSystem.gameObject.transform.localPosition = new Vector3( 0f, 0f, -0.1f );
					doodleWizard.GetComponent<DoodleWizard>().appearParticleSystem.gameObject.SetActive( true );

					StartCoroutine( "StartDoodleWizardGunterIntro" );
				}

				break;
			case "item_2":

				if( DialogueSystem.currentConversationName == "IntroConversation" )
				{
					finnHands.gameObject.SetActive( true );
				}

				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					// Restarting the timer by name cancels the earlier 1.3-second timer so it
					// cannot cut the new laugh short.
					StopCoroutine( "StopDoodleWizardLaughRepeat" );
					doodleWizardLaughRepeatTime = 3.2f;
					StartCoroutine( "StartDoodleWizardLaughRepeat" );
				}
				break;
			case "item_3":
				if( DialogueSystem.currentConversationName == "IntroConversation" )
				{
					StartCoroutine( ShowFinn( false ) );
				}
				if( DialogueSystem.currentConversationName == "ADVLEMONGRAB" )
				{
					StartCoroutine( "StartDoodleWizardLaughRepeatADVLEMONGRAB" );
				}
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					// A zero wait sends the wizard to Idle almost immediately.
					doodleWizardLaughRepeatTime = 0f;
					StartCoroutine( "StopDoodleWizardLaughRepeat" );
				}

				if( DialogueSystem.currentConversationName == "ADVGUNTER" )
				{
					StartCoroutine( "StartDoodleWizardGunterUhHuh" );
				}
				if( DialogueSystem.currentConversationName == "ADVDOODLEBATTLE" )
				{
					StartCoroutine( "StartDoodleBattleWhat" );
				}
				break;
			case "item_4":
				if( DialogueSystem.currentConversationName == "IntroConversation" )
				{
					StartCoroutine( Whoa() );
				}
				if( DialogueSystem.currentConversationName == "IntroTutorialCoins" )
				{
					// Sets DialogueSystem.dialogueDelay to 3 while the three coins are drawn, with
					// appear sounds at 2, 3 and 4 seconds.
					DialogueSystem.dialogueDelay = 3f;
					drawThreeCoins.SetActive( true );

					StartCoroutine( "PlayCoinAppearAudio" );
					StartCoroutine( "PlayCoinDrawLineAudio" );

					Vector3 previousCameraPosition = Camera.main.gameObject.transform.position;
					// Aims 0.25 units above the coin target, keeping the camera's z, over 0.4
					// seconds.
					CameraController.manager.SetNonPlayerTarget( new Vector3( threeCoinsTarget.position.x, threeCoinsTarget.position.y + 0.25f, previousCameraPosition.z ), 0.4f );
				}
				if( DialogueSystem.currentConversationName == "ADVLEMONGRAB" )
				{
					doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Laugh", false, true );
					doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "Idle", false, true );
				}

				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					StopCoroutine( "StopDoodleWizardLaughRepeat" );
					// Idle comes 5.3 seconds after this line.
					doodleWizardLaughRepeatTime = 5f;
					StartCoroutine( "StartDoodleWizardLaughRepeat" );
				}

				break;
			case "item_5":
				if( DialogueSystem.currentConversationName == "ADVPBINTRO" )
				{
					StartCoroutine( "MoveToCandyBomb" );
				}
				if( DialogueSystem.currentConversationName == "ADVICEKINGINTRO" )
				{
					DialogueSystem.HideRightBubble();
				}
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					doodleWizardLaughRepeatTime = 0f;
					StartCoroutine( "StopDoodleWizardLaughRepeat" );
				}

				break;
			case "item_6":
				if( DialogueSystem.currentConversationName == "ADVFINDJAKE" )
				{
					StartCoroutine( "MoveToJakePickup" );
				}
				if( DialogueSystem.currentConversationName == "ADVICEKINGINTRO" )
				{
					iceKingHands.Play( "caressBookDisable" );
				}
				break;
			case "item_7":
				if( DialogueSystem.currentConversationName == "ADVICEKINGINTRO" )
				{
					StartCoroutine( "DrawIceKing" );
				}
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					StopCoroutine( "StopDoodleWizardLaughRepeat" );
					// That coroutine sets its own 5.6-second timer after 0.7 seconds, so Idle
					// comes at 6.3 seconds.
					StartCoroutine( "StartDoodleWizardStickShakeWhat" );
				}

				break;
			case "item_8":
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					doodleWizardLaughRepeatTime = 0f;
					StartCoroutine( "StopDoodleWizardLaughRepeat" );
				}
				break;
			case "item_9":
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					StopCoroutine( "StopDoodleWizardLaughRepeat" );
					// Idle comes 8.05 seconds after this line: 0.3 plus 7.75.
					doodleWizardLaughRepeatTime = 7.75f;
					StartCoroutine( "StartDoodleWizardLaughRepeat" );
				}

				break;
			case "item_10":
				if( DialogueSystem.currentConversationName == "IntroTutorialDoor_Part2" )
				{
					doodleWizardLaughRepeatTime = 0f;
					StartCoroutine( "StopDoodleWizardLaughRepeat" );
				}

				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Runs for the item that has just progressed. ADVICEKINGINTRO item_4 starts the sketch-out of
	/// the current hero, which then brings in the Ice King hands for items 6 and 7.
	/// </summary>
	private void HandleProgressedItemAfter( ConversationItem convoItem )
	{
		switch( convoItem.id )
		{
			case "item_4":
				if( DialogueSystem.currentConversationName == "ADVICEKINGINTRO" )
				{
					StartCoroutine( "SketchOutCurrentCharacterForIceKing" );
				}
				break;
		}
	}

	/// <summary>
	/// Unlocks the Ice King only when the last conversation to end was ADVICEKINGINTRO.
	/// </summary>
	public void FinishedAllConversations()
	{
		Debug.Log( "finished all convos" );
		if( lastConversartionID == "ADVICEKINGINTRO" )
		{
			Debug.Log( "unlock ice king" );
			//everything is set, unlock ice king
			BadServiceLocator.GetPlayerInfo().UnlockCharacter( CharacterName.IceKing );
		}

	}

	/// <summary>
	/// Drives doodleWizardActor rather than the doodleWizard object: StickShake, then Laugh at 1.3
	/// seconds, then Idle at 4.7 seconds.
	/// </summary>
	private IEnumerator StartDoodleBattleIntro()
	{
		doodleWizardActor.AnimationController.Play( "StickShake", false, true );
		yield return new WaitForSeconds( 1.3f );
		doodleWizardActor.AnimationController.Play( "Laugh", false, true );
		yield return new WaitForSeconds( 3.4f );
		doodleWizardActor.AnimationController.Play( "Idle", false, true );

	}

	private IEnumerator StartDoodleBattleWhat()
	{
		//StickShake 0.25
		//LAUGH  1.25		CHARACTERS TALK!
		//Laugh ends 4.25
		yield return new WaitForSeconds( 0.25f );
		doodleWizardActor.AnimationController.Play( "StickShake", false, true );
		yield return new WaitForSeconds( 1f );
		doodleWizardActor.AnimationController.Play( "Laugh", false, true );
		yield return new WaitForSeconds( 3f );
		doodleWizardActor.AnimationController.Play( "Idle", false, true );
	}
	/// <summary>
	/// The 0.5-second delay lets Disappear play before the object is deactivated.
	/// </summary>
	private IEnumerator StartDoodleDisappearAndDestroy()
	{
		doodleWizard.GetComponent<DoodleWizard>().PlayAnimation( "Disappear" );
		yield return new WaitForSeconds( 0.5f );
		doodleWizard.SetActive( false );
	}

	/// <summary>
	/// Idle comes 3.06 seconds after start: a 0.2-second lead plus 2.86.
	/// </summary>
	private IEnumerator StartDoodleWizardGunterIntro()
	{
		yield return new WaitForSeconds( 0.2f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
		doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "LaughRepeat", false, true );
		yield return new WaitForSeconds( 2.86f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Idle", false, true );
	}

	/// <summary>
	/// StickShake at 0.6 seconds, then Idle at 1.6 seconds.
	/// </summary>
	private IEnumerator StartDoodleWizardGunterUhHuh()
	{
		yield return new WaitForSeconds( 0.6f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
		doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "LaughRepeat", false, true );
		yield return new WaitForSeconds( 1.0f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Idle", false, true );
	}


	/// <summary>
	/// Loops for 7 seconds, then queues Idle after one more StickShake. IntroTutorialDoor_Part3
	/// item_1 stops it by name before Disappear.
	/// </summary>
	private IEnumerator StartDoodleWizardStickShakeIntroFinal()
	{
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
		doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "LaughRepeat", false, true );
		yield return new WaitForSeconds( 7f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
		doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "Idle", false, true );
	}

	private IEnumerator StartDoodleWizardStickShakeWhat()
	{
		yield return new WaitForSeconds( 0.7f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "StickShake", false, true );
		doodleWizard.GetComponent<DoodleWizard>().animController.AddToQueue( "LaughRepeat", false, true );
		doodleWizardLaughRepeatTime = 5.6f;
		StartCoroutine( "StopDoodleWizardLaughRepeat" );
	}

	/// <summary>
	/// Several instances can be pending at once. Callers stop it by name before starting a new one,
	/// so only the newest wait decides when Idle plays.
	/// </summary>
	private IEnumerator StopDoodleWizardLaughRepeat()
	{
		yield return new WaitForSeconds( doodleWizardLaughRepeatTime );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Idle", false, true );
	}

	/// <summary>
	/// The stop timer is started by name here so later StopCoroutine calls can cancel it.
	/// </summary>
	private IEnumerator StartDoodleWizardLaughRepeat()
	{

		yield return new WaitForSeconds( 0.3f );

		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "LaughRepeat", false, true );
		StartCoroutine( "StopDoodleWizardLaughRepeat" );
	}

	/// <summary>
	/// LaughRepeat at 0.26 seconds, Idle at 2.96, LaughRepeat at 3.56 and Idle at 5.46.
	/// </summary>
	private IEnumerator StartDoodleWizardLaughRepeatADVLEMONGRAB()
	{
		yield return new WaitForSeconds( 0.26f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "LaughRepeat", false, true );
		yield return new WaitForSeconds( 2.7f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Idle", false, true );
		yield return new WaitForSeconds( 0.6f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "LaughRepeat", false, true );
		yield return new WaitForSeconds( 1.9f );
		doodleWizard.GetComponent<DoodleWizard>().animController.Play( "Idle", false, true );
	}


	private IEnumerator PlayCoinAppearAudio()
	{
		yield return new WaitForSeconds( 2.0f );
		Audio.PlaySoundEffect( "sfx_introtutorial_coin_appear" );
		yield return new WaitForSeconds( 1f );
		Audio.PlaySoundEffect( "sfx_introtutorial_coin_appear" );
		yield return new WaitForSeconds( 1f );
		Audio.PlaySoundEffect( "sfx_introtutorial_coin_appear" );
	}

	/// <summary>
	/// Alternating line-draw sounds at about 0.83, 1.33, 1.75, 2.21, 2.62 and 3.12 seconds, one per
	/// pencil stroke.
	/// </summary>
	private IEnumerator PlayCoinDrawLineAudio()
	{
		yield return new WaitForSeconds( 0.833f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw1" );
		yield return new WaitForSeconds( 0.5f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw2" );
		yield return new WaitForSeconds( 0.416f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw1" );
		yield return new WaitForSeconds( 0.4583f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw2" );
		yield return new WaitForSeconds( 0.416f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw1" );
		yield return new WaitForSeconds( 0.5f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw2" );


	}
	/// <summary>
	/// Holds the next line's start and plays the bubble outros, then swaps out the active hero and
	/// waits 2 more seconds. Only after that are the start released and the Ice King hands shown.
	/// </summary>
	private IEnumerator SketchOutCurrentCharacterForIceKing()
	{
		DialogueSystem.pausedStart = true;
		DialogueSystem.PlayBubbleOutros();
		DialogueSystem.ignoreSwitchOutro = true;
		Audio.PlaySoundEffect( "sfx_introtutorial_sketchinsound" );
		yield return StartCoroutine( BadServiceLocator.GetHotSwapWheel().ForceSwapOut( BadServiceLocator.GetHotSwapWheel().activeCharacter ) );

		yield return new WaitForSeconds( 2f );

		DialogueSystem.pausedStart = false;

		iceKingHands.gameObject.SetActive( true );
		iceKingHands.Play( "caressBookEnable" );
	}

	private IEnumerator DrawIceKing()
	{
		//needs to pause dialogue while drawing
		DialogueSystem.paused = true;
		iceKingHands.Play( "drawIceKingEnable" );
		yield return new WaitForSeconds( 1f );

		GameObject iceKingCharacter = null;
		Audio.PlaySoundEffect( "sfx_introtutorial_sketchinsound" );
		BadServiceLocator.GetPlayerInfo().UnlockCharacter( CharacterName.IceKing ); //unlock ice king
		BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue( CharacterName.IceKing, out iceKingCharacter );

		Vector3 previousCameraPosition = Camera.main.gameObject.transform.position;
		// Ice King enters at the camera's x and y but on the active character's z plane, so he
		// appears in view on the play layer.
		Vector3 adjustedStartingPosition = new Vector3( previousCameraPosition.x, previousCameraPosition.y, BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position.z );
		// The portrait is turned on before the swap-in so the wheel already shows him when he
		// appears.
		BadServiceLocator.GetHotSwapWheel().ForceSwapButtonPortraitOn( CharacterName.IceKing.ToString() );
		yield return StartCoroutine( BadServiceLocator.GetHotSwapWheel().SwapInCharacter( CharacterName.IceKing, iceKingCharacter, adjustedStartingPosition, false ) );

		//minimal delay so that next line can proceed
		yield return new WaitForSeconds( 0.6f );

		// The hands are put away only after the swap-in and the short delay, just before dialogue
		// resumes.
		iceKingHands.Play( "drawIceKingDisable" );

		DialogueSystem.paused = false;
	}
	/// <summary>
	/// Holds dialogue input and points Jake's hand at the hot-swap wheel until pressedHotSwapWheel
	/// is set. The hand's position and rotation are fixed local values. The hands are deactivated 1
	/// second after PointDisable so that animation can finish.
	/// </summary>
	private IEnumerator FoundJakePointToGUI()
	{

		DialogueSystem.pausedDialogue = true;
		GameHUD.manager.ShowUpperRight();
		GameHUD.manager.tutorialHotSwapWheel.SetActive( true );
		yield return new WaitForSeconds( 0.4f );
		jakeHands.Play( "PointEnable" );
		jakeHands.gameObject.transform.localPosition = new Vector3( 12.8f, 9.4f, 0 );
		jakeHands.gameObject.transform.localRotation = Quaternion.Euler( new Vector3( 50, 43, 40 ) );
		while( !pressedHotSwapWheel )
		{
			yield return null;
		}
		jakeHands.Play( "PointDisable" );
		GameHUD.manager.tutorialHotSwapWheel.SetActive( false );
		DialogueSystem.pausedDialogue = false;
		yield return new WaitForSeconds( 1.0f );
		jakeHands.gameObject.SetActive( false );
	}

	/// <summary>
	/// Does nothing, and leaves dialogue running, when no Jake pickup is assigned. Otherwise it
	/// pauses dialogue, pans to the pickup and has Finn's hands draw Jake in. It resumes dialogue,
	/// unlocks an achievement, and returns the camera to Finn 4 seconds later.
	/// </summary>
	private IEnumerator MoveToJakePickup()
	{
		if( CampaignGameStart.manager.jakeHeroPickup != null )
		{

			GameObject finnObject;
			BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue( CharacterName.Finn, out finnObject );
			finn = finnObject.transform;

			Vector3 previousCameraPosition = Camera.main.gameObject.transform.position;
			DialogueSystem.paused = true;

			// The pickup is hidden during the pan so it first appears when the drawing reaches it.
			CampaignGameStart.manager.jakeHeroPickup.SetActive( false );

			DummyHeroPickup jakePickup = CampaignGameStart.manager.jakeHeroPickup.GetComponent<DummyHeroPickup>();
			CameraController.manager.SetNonPlayerTarget( new Vector3( CampaignGameStart.manager.jakeHeroPickup.transform.position.x, CampaignGameStart.manager.jakeHeroPickup.transform.position.y, previousCameraPosition.z ), 1f );

			yield return new WaitForSeconds( 1f );

			finnHands.gameObject.SetActive( true );
			finnHands.Play( "Enable" );
			yield return new WaitForSeconds( 1f );

			finnHands.Play( "DrawFinn" );

			yield return new WaitForSeconds( 0.4f );
			CampaignGameStart.manager.jakeHeroPickup.SetActive( true );
			jakePickup.model.SetActive( false );

			// RenderCheck is disabled and the model hidden while the swap-in animation plays. Both
			// are restored 0.3 seconds after it finishes.
			jakePickup.gameObject.GetComponent<RenderCheck>().enabled = false;
			yield return jakePickup.StartCoroutine( jakePickup.PlaySwapInAnim() );

			yield return new WaitForSeconds( 0.3f );
			jakePickup.model.SetActive( true );
			jakePickup.gameObject.GetComponent<RenderCheck>().enabled = true;

			DialogueSystem.paused = false;

			Game.UnlockAchievementId( "ATGW_doodledudes" );

			yield return new WaitForSeconds( 2f );

			finnHands.Play( "Disable" );

			yield return new WaitForSeconds( 2f );

			CameraController.manager.SetTarget( finn.transform );
		}
	}
	/// <summary>
	/// Timeline from start: dialogue paused and camera panned to a fixed point; hands open at 1
	/// second; candy bomb spawned at 5; hands put away at 7; camera back to the hero at 8, when
	/// dialogue resumes. The hero is captured at the start.
	/// </summary>
	private IEnumerator MoveToCandyBomb()
	{
		DialogueSystem.paused = true;
		princessHands.gameObject.SetActive( true );

		GameObject playerObject = BadServiceLocator.GetHotSwapWheel().activeCharacter;

		Vector3 previousCameraPosition = Camera.main.gameObject.transform.position;
		CameraController.manager.SetNonPlayerTarget( new Vector3( 283.5f, -15f, previousCameraPosition.z ), 1f );

		//1 second delay
		//princessHand open book
		yield return new WaitForSeconds( 1f );
		princessHands.Play( "drawPowerUpEnable" );

		//Spawn powerup
		yield return new WaitForSeconds( 4f ); //should be set to finish 2 seconds after the drawPowerUpEnable animations finish 
		Audio.PlaySoundEffect( "sfx_introtutorial_sketchinsound" );
		GameObject bomb = ATBuilder.CreatePowerUp( Theme.Grasslands, Collectables.CandyBomb );
		bomb.transform.position = new Vector3( 281.4f, -17.5f, 0 );

		//2 second delay		
		yield return new WaitForSeconds( 2f );
		princessHands.Play( "drawPowerUpDisable" );

		yield return new WaitForSeconds( 1.0f );
		CameraController.manager.SetTarget( playerObject.transform );

		DialogueSystem.paused = false;
	}
	/// <summary>
	/// Holds the conversation's ending for exactly as long as the wizard's draw coroutine runs.
	/// </summary>
	private IEnumerator DoodleWizardDrawLemonGrab()
	{
		DialogueSystem.pausedEnding = true;
		yield return StartCoroutine( doodleWizard.GetComponent<DoodleWizard>().PlayDraw() );
		DialogueSystem.pausedEnding = false;

	}

	/// <summary>
	/// DoodleWizard, and any character not listed, map to null, so PlayAnimationsFor skips hand
	/// animations for them.
	/// </summary>
	private Animator GetAnimatorForCharacter( ConversationCharacter character )
	{
		switch( character )
		{
			case ConversationCharacter.Finn:
				return finnHands;
			case ConversationCharacter.Jake:
				return jakeHands;

			case ConversationCharacter.IceKing:
				return iceKingHands;
			case ConversationCharacter.PrincessBubbleGum:
				return princessHands;
			case ConversationCharacter.DoodleWizard:
				break;
		}

		return null;
	}

	/// <summary>
	/// Plays the item's hand animation for the speaker and its other hand animation for the other
	/// character. Either is skipped when the animator is null or the name is "Empty" or empty. The
	/// glyph-page names are sent to jakeGlyphHands instead of Jake's regular hands.
	/// </summary>
	private void PlayAnimationsFor( ConversationItem convoItem )
	{
		Animator characterAnimator = GetAnimatorForCharacter( convoItem.character );
		Animator otherCharacterAnimator = GetAnimatorForCharacter( convoItem.otherCharacter );

		if( characterAnimator != null && convoItem.handAnimationName != "Empty" && convoItem.handAnimationName != string.Empty )
		{
			if( convoItem.handAnimationName == "GlyphPageEnable" )
			{
				characterAnimator = jakeGlyphHands;
				Audio.PlaySoundEffect( "sfx_introtutorial_jakeliftspaper" );
			}

			// The rig is activated before Play because Unity does not run Animators on inactive
			// objects.
			characterAnimator.gameObject.SetActive( true );
			characterAnimator.Play( convoItem.handAnimationName );
		}

		if( otherCharacterAnimator != null && convoItem.otherHandAnimationName != "Empty" && convoItem.otherHandAnimationName != string.Empty )
		{
			if( convoItem.otherHandAnimationName == "GlyphPageDisable" )
			{
				otherCharacterAnimator = jakeGlyphHands;
				// Closing the glyph page also plays Jake's regular hands' matching disable clip,
				// so both rigs leave together.
				GetAnimatorForCharacter( ConversationCharacter.Jake ).Play( "PointToCoinGlyphDisable" );
				Audio.PlaySoundEffect( "sfx_introtutorial_jakeliftspaper" );
			}


			otherCharacterAnimator.gameObject.SetActive( true );
			otherCharacterAnimator.Play( convoItem.otherHandAnimationName );
		}
	}

	/// <summary>
	/// Waits drawDelay (0.4 seconds by default, 0.9 in the story intro), plays the sketch sound and
	/// swaps Finn in. It activates the Finn object only after the swap finishes.
	/// </summary>
	private IEnumerator ShowFinn( bool playAudio )
	{
		yield return new WaitForSeconds( drawDelay ); //needed to allow for propper particle play back

		Audio.PlaySoundEffect( "sfx_introtutorial_sketchinsound" );
		yield return StartCoroutine( BadServiceLocator.GetHotSwapWheel().SwapIn( CharacterName.Finn, playAudio ) );
		finn.gameObject.SetActive( true );
	}

	/// <summary>
	/// Plays Jake's poke sound 0.6 seconds into IntroConversation item_4.
	/// </summary>
	private IEnumerator Whoa()
	{
		yield return new WaitForSeconds( 0.6f );
		Audio.PlaySoundEffect( "sfx_tutorial_jake_poke" );
	}

	private IEnumerator PlayDrawMaskAudioLoop()
	{
		Audio.PlaySoundEffect( "sfx_introtutorial_pencildrawsterrain-loop" );
		yield return new WaitForSeconds( 1.31f );
		Audio.PlaySoundEffect( "sfx_introtutorial_pencildrawsterrain-loop" );
		yield return new WaitForSeconds( 1.31f );
		Audio.PlaySoundEffect( "sfx_introtutorial_pencildrawsterrain-loop" );

	}

	/// <summary>
	/// Sounds land at 1.083, about 1.79 and about 2.29 seconds, all before the coin-appear sound
	/// StartTutorial plays at 3 seconds.
	/// </summary>
	private IEnumerator PlayTutorialEndDoorAudio()
	{
		yield return new WaitForSeconds( 1.0830f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw1" );
		yield return new WaitForSeconds( 0.70833f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw2" );
		yield return new WaitForSeconds( 0.5f );
		Audio.PlaySoundEffect( "sfx_intrtotorial_coin_linedraw1" );
	}
}
