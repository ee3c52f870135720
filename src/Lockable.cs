/*
 * Turns a barrier into a lock that the player opens by spending a key. Activate enables the
 * trigger and finds the HUD B button. When the player enters with a matching key, this lock claims
 * the single static activatedLockable slot, changes the button to a key image, shows an overhead
 * sprite that follows the player, and subscribes UseKey. UseKey removes a key, resets the button,
 * raises OnUnlockEvent and disables the collider. ResetButton undoes the button changes and hides
 * the overhead sprite, either animated or at once.
 */
using UnityEngine;
using System.Collections;

public class Lockable : MonoBehaviour
{
    /// <summary>
    /// The field shares its type's name, which is why the code writes global::KeyType to reach the
    /// enum.
    /// </summary>
    [SerializeField]
    private KeyType KeyType;
	
	private tk2dUIItem button;
	private tk2dSprite buttonSprite;
	
	[SerializeField]
	private GameObject overheadObj;
	private tk2dSprite overheadSprite;
	private tk2dUIItem overheadUIItem;
	private Transform playerTarget;
	private bool overheadSpriteActive;
	private Inventory inventory;
	private Collider2D collider2d;
	private bool activated;
	private bool usedKey = false;
	private ScaleUpDowntk2d scaler;
	
	private Camera mainCamera;
	private Camera uiCamera;
	
	/// <summary>
	/// Raised from UseKey only, and at most once per lock because usedKey blocks later uses.
	/// </summary>
	public event OnUnlockHandler OnUnlockEvent;
    
    private string keyButtonImage = string.Empty;
	
	// Don't want to open up multiple locks.
	private static Lockable activatedLockable = null;

    public void Start()
    {
		inventory = BadServiceLocator.GetInventory();
		
		GameObject mainCameraObject = GameObject.FindWithTag("MainCamera");
		GameObject uiCameraObject = GameObject.FindWithTag("UICamera");
		if (mainCameraObject != null)
		{
			mainCamera = mainCameraObject.GetComponent<Camera>();
		}
		if (uiCameraObject != null)
		{
			uiCamera = uiCameraObject.GetComponent<Camera>();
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
	
	/// <summary>
	/// Must run before the trigger callbacks, Deactivate or ResetButton, because they rely on
	/// collider2d and button set here.
	/// </summary>
	public void Activate ()
	{
		collider2d = gameObject.GetComponent<Collider2D>();
		collider2d.enabled = true;
		button = GameHUD.manager.GetCurrentBButton().GetComponent<tk2dUIItem>();
		
		if (button != null && button.gameObject != null)
		{
			scaler = button.gameObject.GetComponent<ScaleUpDowntk2d>();
		}
		
		if (overheadObj != null)
		{
			overheadSprite = overheadObj.GetComponent<tk2dSprite>();
			overheadUIItem = overheadObj.GetComponent<tk2dUIItem>();
			overheadObj.SetActive(false);
		}
		
		if (button == null)
		{
			// Thrown after the collider has already been enabled.
			throw new MissingReferenceException("B Button could not be found for lockable barrier.");
		}
		
		// Silver uses the plain key image; every other key type uses the fancy one.
		if (KeyType == global::KeyType.Silver)
		{
			keyButtonImage = "gui_buttons_key";
		}
		else
		{
			keyButtonImage = "gui_buttons_key_fancy";
		}
		
		inventory = BadServiceLocator.GetInventory();
	}
	
	public void Deactivate()
	{
		if (activatedLockable == this)
		{
			activatedLockable = null;
		}
		
		collider2d.enabled = false;
		ResetButton(true, true);
	}
	
	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player" &&
			activatedLockable == null)
		{
			// The slot is claimed even when the player has no matching key, and stays held until
			// the player leaves.
			activatedLockable = this;
			if (KeyType == global::KeyType.Silver &&
				inventory.SilverKeyCount > 0)
			{
				ActivateButton();
			}
			else if (KeyType == global::KeyType.Gold &&
				inventory.GoldKeyCount > 0)
			{
				ActivateButton();
			}
			playerTarget = collider.transform;
		}
	}
	
	public void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player" &&
			activatedLockable == this &&
			buttonSprite != null &&
			activated == true)
		{
			// Reapplies the key image whenever the button sprite was changed elsewhere while this
			// lock is active.
			if (buttonSprite.CurrentSprite.name != keyButtonImage)
			{
				SetButtonToKeyButton();
				SetOverheadSprite();
			}
		}
	}
	
	public void OnTriggerExit2D(Collider2D collider)
	{
		
		if (collider.gameObject.tag == "Player" &&
			activatedLockable == this)
		{
			// The button is reset only if it was switched to key mode; the slot is released either
			// way.
			if (activated == true)
			{
				activated = false;
				ResetButton(false);
			}
			activatedLockable = null;
		}
	}
	
	private void ActivateButton ()
	{
		activated = true;
		button = GameHUD.manager.GetCurrentBButton().GetComponent<tk2dUIItem>();
		
		if (button != null)
		{
			// Unsubscribed again by RemoveKeyButtonEvents.
			button.OnRelease += UseKey;
		}
		
		// In Toggle mode the button sprite itself becomes the key; otherwise the key image appears
		// on the button's SliderKeySprite child.
		if (Controls.dpadControlType == Controls.DPAD)
		{
			SetButtonToKeyButton();
		}
		else
		{
			ShowKeyButtonSpriteSlider();
		}
		SetOverheadSprite();
		
		Audio.PlaySoundEffect("sfx_objects_lockedbarrier-interact");
	}
	
	private void SetButtonToKeyButton ()
	{
		buttonSprite = button.GetComponentInParent<tk2dSprite>();
		if (buttonSprite != null)
		{
			buttonSprite.SetSprite(keyButtonImage);
			// Forces full opacity and keeps the existing colour.
			buttonSprite.color = new Color(buttonSprite.color.r, buttonSprite.color.g, buttonSprite.color.b, 1.0f);
			button.gameObject.GetComponent<ButtonFeedback>().enabled = false;
			
			if (scaler == null)
			{
				scaler = button.gameObject.GetComponent<ScaleUpDowntk2d>();
			}
			if (scaler)
			{
				scaler.enabled = true;
			}
		}
		else
		{
			Debug.LogError("Button Sprite was null!", gameObject);
		}
	}
	
	private void ShowKeyButtonSpriteSlider()
	{
		GameObject keyImageParent = GameHUD.manager.GetCurrentBButton().transform.FindChild("SliderKeySprite").gameObject;
		if (keyImageParent != null)
		{
			keyImageParent.SetActive(true);
			keyImageParent.GetComponent<ScaleUpDowntk2d>().enabled = true;
			
			
			// Silver shows the dinky key; any other type shows the fancy key.
			string keyImageToAssign = "pickups_dinky-key";
			if (KeyType != global::KeyType.Silver)
			{
				keyImageToAssign = "pickups_fancy-key";
			}
			
			keyImageParent.GetComponent<tk2dSprite>().SetSprite(keyImageToAssign);
		}
	}
	
	private void SetOverheadSprite ()
	{
		if (overheadObj != null)
		{
			overheadObj.SetActive(true);
		}
		
		if (overheadSprite)
		{
			overheadSprite.SetSprite(keyButtonImage);
		}
		
		if (overheadObj != null)
		overheadObj.transform.SetScale(0,0,0);
		
		if (overheadUIItem != null)
		{
			// Tapping the overhead sprite also spends a key.
			overheadUIItem.OnDown += UseKey;
		}
		
		overheadSpriteActive = true;
		// Make sure you're not in the Exit process.
		StopCoroutine("ExitOverHeadSprite");
		
		// Start the overhead sprite coroutine.
		StartCoroutine("EnterOverHeadSprite");
	}
	
	IEnumerator EnterOverHeadSprite()
	{
		// Time uses scaled delta and is clamped at 0.33 s, so t ends exactly at 1 and the loop
		// stops; at about 0.0167 s per frame that is roughly 20 frames.
		float currentLerp = 0.0f;
		float lerpTime = 0.33f;
		
		float t = 0.0f;
		while (t < 1)
		{
			currentLerp += EnhancedTime.DeltaTimeScaled;
			if (currentLerp > lerpTime)
			{
				currentLerp = lerpTime;
			}
			t = currentLerp / lerpTime;
			
			if (overheadObj != null)
			overheadObj.transform.SetScale(Mathfx.Berp(0,1,t), Mathfx.Berp(0,1,t), Mathfx.Berp(0,1,t));
			
			yield return null;
		}
	}
	
	IEnumerator ExitOverHeadSprite(bool disableGameObjectOnFinish = false)
	{
		float currentLerp = 0.0f;
		float lerpTime = 0.33f;
		
		float t = 0.0f;
		while (t < 1)
		{
			currentLerp += EnhancedTime.DeltaTimeScaled;
			if (currentLerp > lerpTime)
			{
				currentLerp = lerpTime;
			}
			t = currentLerp / lerpTime;
			
			if (overheadObj != null)
			overheadObj.transform.SetScale(Mathfx.Coserp(1,0,t), Mathfx.Coserp(1,0,t), Mathfx.Coserp(1,0,t));
			
			yield return null;
		}
		
		overheadSpriteActive = false;
		if (overheadObj != null)
		{
			// MoveObjectToPositionRelativeCamera moves the sprite under the HUD, so it is put back
			// under this lock before hiding.
			overheadObj.transform.parent = transform;
			overheadObj.SetActive(false);
		}
		
		// Lets an animated exit deactivate the whole lock once the shrink finishes.
		if (disableGameObjectOnFinish == true)
		{
			gameObject.SetActive(false);
		}
	}
	
	void LateUpdate()
	{
		if (overheadSpriteActive &&
			overheadObj != null)
		{
			Vector3 targetPos = playerTarget.position;
			// Keeps the sprite 2.67 world units above the player's pivot.
			targetPos.y += 2.67f;
			MoveObjectToPositionRelativeCamera(overheadObj.transform, targetPos);
		}
	}
	
	/// <summary>
	/// forceExit hides the overhead sprite at once instead of animating it. The lock is deactivated
	/// here only when both flags are set; with disableOnFinish alone, ExitOverHeadSprite
	/// deactivates it at the end.
	/// </summary>
	public void ResetButton(bool disableOnFinish = false, bool forceExit = false)
	{
		// Make sure you're not in the Enter process.
		StopCoroutine("EnterOverHeadSprite");
		
		// Start the overhead sprite coroutine.
		// If not forceExit, then exit by lerping the overhead sprite.
		
		if (forceExit == false)
		{
			StartCoroutine("ExitOverHeadSprite", disableOnFinish);
		}
		else if (forceExit == true)
		{
			overheadSpriteActive = false;
			if (overheadObj != null)
			{
				overheadObj.transform.SetScale(0,0,0);
				overheadObj.transform.parent = transform;
				overheadObj.SetActive(false);
			}
		}
		RemoveKeyButtonEvents();
		
		if (button.GetComponentInParent<tk2dSprite>() != null)
		{
			// Restores the default button image.
			button.GetComponentInParent<tk2dSprite>().SetSprite("gui_buttons_a");
		}
		if (button.gameObject.GetComponent<ButtonFeedback>() != null)
		{
			button.gameObject.GetComponent<ButtonFeedback>().enabled = true;
		}

		if (scaler != null)
		{
			scaler.ResetScale();
			scaler.enabled = false;
		}
		
		// Hides and resets the slider key image shown in non-Toggle mode.
		GameObject keyImageParent = GameHUD.manager.GetCurrentBButton().transform.FindChild("SliderKeySprite").gameObject;
		if (keyImageParent != null)
		{
			keyImageParent.GetComponent<ScaleUpDowntk2d>().ResetScale();
			keyImageParent.GetComponent<ScaleUpDowntk2d>().enabled = false;
			keyImageParent.SetActive(false);
		}
		
		if (disableOnFinish && forceExit)
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Removing a handler that is not subscribed does nothing for C# events, so this is harmless to
	/// call repeatedly.
	/// </summary>
	public void RemoveKeyButtonEvents()
	{
		button.OnRelease -= UseKey;
		
		if (overheadUIItem != null)
		{
			overheadUIItem.OnDown -= UseKey;
		}
		if (overheadObj != null)
		{
			overheadObj.transform.parent = transform;
		}
	}
	
	public void DisableKeyUse_ForceResetButton()
	{
		// Marks the lock as used without spending a key, so later UseKey calls return at once,
		// then hides everything and deactivates the lock.
		usedKey = true;
		ResetButton(true, true);
	}
	
	private void UseKey ()
	{
		// A paused press is ignored without setting usedKey, so the player can press again after
		// unpausing.
		if (Pause.isPaused)
		{
			return;
		}
		
		if (usedKey)
		{
			return;
		}
		
		usedKey = true;
		
		if (KeyType == global::KeyType.Silver &&
			inventory.SilverKeyCount > 0)
		{
			inventory.RemoveSilverKey();
		}
		else if (KeyType == global::KeyType.Gold &&
			inventory.GoldKeyCount > 0)
		{
			inventory.RemoveGoldKey();
		}
		
		// The animated exit deactivates the lock when it finishes.
		ResetButton(true);

		if (OnUnlockEvent != null)
		{
			OnUnlockEvent(this);
		}
		
		if (activatedLockable == this)
		{
			activatedLockable = null;
		}
		
		collider2d.enabled = false;
	}
	
	private void MoveObjectToPositionRelativeCamera(Transform obj, Vector3 targetPos)
	{
		Vector3 screenPoint = Vector3.zero;
		
		// Without both cameras the sprite is left where it is.
		if (mainCamera == null || uiCamera == null) return;
				
		// Move the object to the target pos, but only in the x, y direction.
		screenPoint = mainCamera.WorldToScreenPoint(targetPos);
		// Converts a world point to screen space through the main camera and back to world through
		// the UI camera. The sprite is reparented under the HUD anchor's parent so it renders with
		// the UI, and z is fixed at -0.1.
		obj.transform.parent = GameHUD.manager.HotSwapCenterAnchor.transform.parent;
		obj.transform.position = uiCamera.ScreenToWorldPoint(screenPoint);
		obj.transform.SetZ(-0.1f);
	}
	
	/// <summary>
	/// True once a key has been used or DisableKeyUse_ForceResetButton has run; nothing in this
	/// class resets it.
	/// </summary>
	public bool UsedKey
	{
		get
		{
			return usedKey;	
		}
	}
}
