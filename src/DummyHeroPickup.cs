/*
 * A pickup that permanently unlocks dummyCharacter when the player touches it, plays that
 * character's swap-out clip, and then animates heroIcon in three stages. The icon scales up from
 * 0.01, flies to the UI camera's top-right corner, and scales back down before the pickup
 * deactivates itself. AnimateIcon picks the stage from the initiallyScaled and moved flags, and
 * each stage's coroutine calls AnimateIcon again when done, so the stages always run in that
 * order. The stages share currentLerpTime, lerpTime, startValue and endValue, so only one may run
 * at a time, and Berp supplies the overshooting curve for both scaling and movement.
 */
using UnityEngine;
using System.Collections;

public class DummyHeroPickup : MonoBehaviour
{
	public CharacterName dummyCharacter;                 //Name of Dummy's new possessor.
	
	private AEAnimationControllerTk2dNew charAnimator;   //Allows for AE animations.
	private tk2dSpriteAnimator charSwapAnimator;         //The switching animation played if applicable
	
	public GameObject heroIcon;                          //Checkmark that appears after kodama removed.
	public GameObject model;                             //Offstage model of heroes being swapped out.
	public Vector3 heroIconFinalPositionOffset;          //Where the Icon "UI" ends up.
	private bool iconScaling;                            //Bool that keeps scaling going while true.
	private bool iconMoving;                             //Bool that keeps moving going while true.
	private bool moved;                                  //Checks for if heroIcon has moved
	private bool initiallyScaled;                        //Checks for if heroIcon has scaled in
	private bool triggered;                              //See if trigger has been activated already.
	
	private Camera mainCamera;                           //Cameras for converting tween behavior.
	private Camera uiCamera;                             //See above.
	
	public float delayAfterScaled;	                     //Time after the icon scales in before it moves.
	public float delayAfterMove;	                     //Time after the icon moves before it leaves the screen.
	public float scaleLerpTime;	                         //total time it will take to do scaling lerp.
	public float moveLerpTime;	                         //total time it will take to do move lerp.
	private float currentLerpTime;                       //current lerp value.
	private Vector3 startValue;                          //where scale lerping starts.
	private Vector3 endValue;                            //where lerping ends.
	/// <summary>
	/// Overwritten with scaleLerpTime or moveLerpTime at the start of each stage.
	/// </summary>
	private float lerpTime = 0.5f;                       //Used for scale bounce setup.
	
	public bool isDesignMode = false;                    //For level design in isolation.
    private bool isIceKingStoryMode;                     //For if story mode has IceKing kodama, know to unlock him but not spam voicebytes for AJ
	
	void Start()
	{
		//Grab components
		charAnimator = GetComponentInChildren<AEAnimationControllerTk2dNew>();
		// Found while the swap sprite is still active, then hidden until a swap animation needs
		// it.
		charSwapAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
        charSwapAnimator.gameObject.SetActive(false);
	
		// Story-mode setup only runs when a campaign manager exists.
		if(CampaignGameStart.manager != null)
		{
			if (GameSaveData.HasUnlockedCharacter(dummyCharacter))
			{
				//if Jake, AJ, Bubblegum, or Kodama in story mode, unlock and destroy self.
				BadServiceLocator.GetPlayerInfo().UnlockCharacter(dummyCharacter);
				// Destroy takes effect at the end of the frame, so the rest of Start still runs
				// for an already unlocked character.
				Destroy(this.gameObject);
			}
			
			//Assigns kodama gameobjects to appropriate spots in campaign manager.
			if(dummyCharacter == CharacterName.Jake)
			{
				CampaignGameStart.manager.jakeHeroPickup = this.gameObject;
			}
			if(dummyCharacter == CharacterName.IceKing)
			{
                // The flag makes the trigger unlock this character without playing the swap or
                // showing the icon.
                isIceKingStoryMode = true;
				CampaignGameStart.manager.iceKingHeroPickup = this.gameObject;
				this.gameObject.GetComponent<RenderCheck>().enabled = false;
				model.SetActive(false);
                heroIcon.SetActive(false);
			}
		}
		
		heroIcon.SetActive(false);
		
		if(charAnimator != null)
		{
			charAnimator.Play("Idle", false, true, false);
		}
		
		// Cameras are looked up by tag; the icon stages need both, and a missing one leaves its
		// field null.
		GameObject mainCameraObject = GameObject.FindWithTag("MainCamera");
		GameObject uiCameraObject = GameObject.FindWithTag("UICamera");

        if(mainCameraObject != null)
        {
		    mainCamera = mainCameraObject.GetComponent<Camera>();
        }
		
        if(uiCameraObject != null)
        {
		    uiCamera = uiCameraObject.GetComponent<Camera>();
        }
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		// triggered makes the unlock and the animation happen once, even if the player re-enters.
		if(collider.gameObject.tag == "Player" && !triggered)
		{
			//Hero is unlocked permanently
			BadServiceLocator.GetPlayerInfo().UnlockCharacter(dummyCharacter);
			GameSaveData.AddToCharactersUnlocked(dummyCharacter);
			triggered = true;
			
			//Unlock achievements in campaign mode.
			if(CampaignGameStart.manager != null)
			{
				if(dummyCharacter == CharacterName.BMO)
					Game.UnlockAchievementId("ATGW_bmoisdoodle");
				if(dummyCharacter == CharacterName.FlamePrincess)
					Game.UnlockAchievementId("ATGW_flameon");
			}
			
            //for Story mode. AJ sends his kodama to save Ice King from the beginning
            //so the only interaction between them is to unlock Ice King and then kick back.
            if(!isIceKingStoryMode)
            {
    			//Play transformation animation, switch to new char, play new char unlock animation
    			Audio.PlaySoundEffect("sfx_gui_charswap_sketchswap");
    			if(charAnimator != null)
    				charAnimator.gameObject.SetActive(false);
    			if(charSwapAnimator != null)
    			{
    				charSwapAnimator.gameObject.SetActive(true);
    				// The clip name is the enum name with any "(Clone)" removed plus "_SwapOut",
    				// so the swap sprite needs a clip named that way for every character.
    				charSwapAnimator.Play(dummyCharacter.ToString().Replace("(Clone)", string.Empty) + "_SwapOut");
    			}
    			
    			//Call animation checking coroutine
    			StartCoroutine(CheckAnimationFinished());
            }
			
			if(isDesignMode && model)
				model.SetActive(false);
		}
	}
	
	IEnumerator CheckAnimationFinished()
	{
		// Polls once per frame until the swap-out clip stops, then starts the first icon stage.
		while(charSwapAnimator.IsPlaying(dummyCharacter.ToString().Replace("(Clone)", string.Empty) + "_SwapOut"))
		{
			yield return null;
		}
		
		AnimateIcon();
	}
	
	//for campaign cutscene
	public IEnumerator PlaySwapInAnim()
	{
		// Swaps the model for the swap sprite, plays the swap-in clip to its end and swaps back;
		// callers run it as a coroutine and can yield on it to wait for the end.
		charSwapAnimator.gameObject.SetActive(true);
		
		if(model)
			model.SetActive(false);
		
		Audio.PlaySoundEffect("sfx_gui_charswap_sketchswap");
		charSwapAnimator.Play(dummyCharacter.ToString().Replace("(Clone)", string.Empty) + "_SwapIn");
		
		while(charSwapAnimator.IsPlaying(dummyCharacter.ToString().Replace("(Clone)", string.Empty) + "_SwapIn"))
		{
			yield return null;
		}
		
		charSwapAnimator.gameObject.SetActive(false);
		if(model)
			model.SetActive(true);
		
	}
	
	void AnimateIcon()
	{
		if(heroIcon == null)
		{
			return;
		}
		
		heroIcon.SetActive(true);
		
		if(!moved && !initiallyScaled)
		{
            //Set Icon Position parent to camera just after swapping takes place
            heroIcon.transform.SetScale(.01f, .01f, .01f);
		 
			// Stage one: the icon starts at 0.01 scale, moves under the UI camera at the same
			// screen spot, and grows to 1.
			lerpTime = scaleLerpTime;
			currentLerpTime = 0;
			startValue = heroIcon.transform.localScale;
			endValue = Vector3.one;
			
			MoveIconToPositionRelativeCamera();
			iconScaling = true;
		
			initiallyScaled = true;
			StartCoroutine(AnimateScale());
		}
		else if(!moved && initiallyScaled)
		{
			// Stage two: the icon flies from its current world position to the UI camera's
			// top-right pixel corner, converted to world space at the icon's z, plus
			// heroIconFinalPositionOffset.
			iconMoving = true;
			lerpTime = moveLerpTime;
			currentLerpTime = 0;
			startValue = heroIcon.transform.position;
			
			//Calculate pos based on camera.xy then add a little a offset.
			endValue = uiCamera.ScreenToWorldPoint(new Vector3(uiCamera.pixelWidth, uiCamera.pixelHeight, heroIcon.transform.position.z));
			endValue += heroIconFinalPositionOffset;
			
			moved = true; 
			StartCoroutine(AnimateIconPosition());
		}
		else if (moved && initiallyScaled)
		{
			// Stage three: the icon shrinks back to 0.01; with moved set, AnimateScale then calls
			// DisableThis instead of AnimateIcon.
			lerpTime = scaleLerpTime;
			currentLerpTime = 0;
			startValue = heroIcon.transform.localScale;
			endValue = new Vector3(.01f, .01f, .01f);
			iconScaling = true;
			StartCoroutine(AnimateScale());
		}
	}
	
    //Scale the heroIcon from 0.01 to 1 to make it "bounce" into existence. Also used to remove it.
	IEnumerator AnimateScale()
	{
        float t = 0;
		
		while (iconScaling)
		{
			if(heroIcon == null)
			{
				iconScaling = false;
			}
			else
			{
	            // currentLerpTime is clamped so t ends at exactly 1, where Berp returns endValue
	            // and the loop ends; a destroyed icon also ends it.
	            currentLerpTime += EnhancedTime.DeltaTimeScaled;
				
	            if (currentLerpTime >= lerpTime)
	            {
	                currentLerpTime = lerpTime;
	            }


	            t = currentLerpTime / lerpTime;
	            Vector3 newScale = heroIcon.transform.localScale;
	            newScale.x = Berp(startValue.x, endValue.x, t);
	            newScale.y = Berp(startValue.y, endValue.y, t);
	            newScale.z = Berp(startValue.z, endValue.z, t);
	            heroIcon.transform.localScale = newScale;


	            if (heroIcon.transform.localScale == endValue)
	            {
	                iconScaling = false;
	            }
			}
			

			yield return null;
		}
		// After growing in, the icon waits delayAfterScaled before stage two; after shrinking, the
		// pickup is switched off.
		if(!moved)
		{
			yield return new WaitForSeconds(delayAfterScaled);
			AnimateIcon();
		}
		else if (moved)
			DisableThis();			//This keeps the icon from popping in when a bunch of character pickups happen.
	}
	
	//Have the heroIcon lerp to the upper right corner of the screen like a "UI" element.
	IEnumerator AnimateIconPosition()
	{
		float t = 0;
		while (iconMoving)
		{
            // Same clamped timing as AnimateScale, applied to each position axis; after arrival,
            // the icon waits delayAfterMove before stage three.
            currentLerpTime += EnhancedTime.DeltaTimeScaled;
			
            if (currentLerpTime >= lerpTime)
            {
                currentLerpTime = lerpTime;
            }
			
			t = currentLerpTime / lerpTime;
			Vector3 newPos = heroIcon.transform.position;
			newPos.x = Berp(startValue.x, endValue.x, t);
			newPos.y = Berp(startValue.y, endValue.y, t);
			newPos.z = Berp(startValue.z, endValue.z, t);
			heroIcon.transform.position = newPos;
			
			if(heroIcon.transform.position == endValue)
			{
				iconMoving = false;
			}
			
			yield return null;
		}
		yield return new WaitForSeconds(delayAfterMove);
		AnimateIcon();
	}

	//Remove iconobject without destroying it permanently in the event that another trigger entry occurs before new icon sprite is synced up.
	public void DisableThis()
	{
		//Reset the player sprite Icon
		heroIcon.transform.parent = transform;
		// The icon was first moved back under this object, so deactivating the pickup deactivates
		// the icon too instead of leaving it on the UI camera.
		gameObject.SetActive(false);
	}
	
	//sets parent to camera and places it in the center because nested UI sprites are drawn regardless of grandparent 
	//ordering and priority between 3d models and 2d images is too complicated to deal with.
	private void MoveIconToPositionRelativeCamera()
	{
		// Round-trips through screen space: the icon's position as seen by the main camera is
		// turned back into a world point for the UI camera, so it stays at the same place on
		// screen after the reparenting.
		Vector3 mainCameraPosition = mainCamera.WorldToScreenPoint(heroIcon.transform.position);
		heroIcon.transform.parent = uiCamera.transform;
		heroIcon.transform.position = uiCamera.ScreenToWorldPoint(mainCameraPosition);
		// A SelfDestruct is added on each stage one and given destroyOnDisable and a link back to
		// this pickup.
		heroIcon.AddComponent<SelfDestruct>().destroyOnDisable = true;
		heroIcon.GetComponent<SelfDestruct>().dummyHero = this;
	}

	//Goes up to 1.2(Before setting to 1), goes negative, hitting -.1 before finishing, then geos to 1.
	public static float Berp(float start, float end, float value)
	{
        // Clamped t goes in; at t = 0 the curve is 0 and at t = 1 it is exactly 1. At t = 0.5 the
        // sine term is sin(0.805) ≈ 0.721, and times 0.5^2.2 ≈ 0.218 that gives 0.157. Adding 0.5
        // gives 0.657, and times 1.6 that is ≈ 1.05, so scaling from 0.01 to 1 is already past
        // full size halfway through.
        value = Mathf.Clamp01(value);
        value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
        return start + (end - start) * value;
	}
}
