/*
 * Handles one pickup whose parent carries the GUID used in save progress. Start removes the parent
 * at load when the save already records that GUID for its kind. On touch by the player or JakeFist
 * after the pick-up delay, it plays its sound, fires the optional ISendMessage, records the GUID
 * once and unlocks achievements. Coin kinds with destroyOnCollect then lose their colliders and
 * visuals and are destroyed after destroyDelay; without destroyOnCollect the parent is simply
 * deactivated.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MonoBehaviour
{
	public Collectables collectable = Collectables.None;

	/// <summary>
	/// Optional sibling component; it stays null when absent, and the send is then skipped.
	/// </summary>
	private ISendMessage sendMessage;
	
	public AudioClip audioClip;

	public bool destroyOnCollect;
	public float destroyDelay;

	private float pickUpDelayTimer = 0.0f;
	public float delayBeforeAllowedToPickUp;
	
	public AEAnimationControllerTk2dNew animController;
	public CircleCollider2D collider;
	public tk2dSprite displayedSprite;
	private bool hasCollected = false;
	
	public void Awake()
	{
		sendMessage = GetComponent(typeof(ISendMessage)) as ISendMessage;
		// Registers the clip under its own name so OnTriggerEnter2D can play it by that name;
		// audioClip must be assigned or this line throws.
		Audio.RegisterSoundEffect(audioClip.name, audioClip);
	}
	
	public void OnEnable()
	{
		// Reset on every enable: enabled at 12.0 with a 0.5 delay, pickup is allowed only once the
		// frame time exceeds 12.5.
		pickUpDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + delayBeforeAllowedToPickUp;
	}
	
    void Start() 
	{
		// Assumes a parent exists; with no GUID on the parent, nothing is checked against the save
		// here.
		if (transform.parent.gameObject.GetComponent<GUID>() != null)
		{
			if (collectable == Collectables.SuperCoin &&
				GameSaveData.HasCollectedDoodleCoin(transform.parent.gameObject.GetComponent<GUID>().ID) == true)
			{
				Destroy(transform.parent.gameObject);
			}
			
			if (collectable == Collectables.WavingSnailHappy &&
				GameSaveData.HasCollectedSnail(transform.parent.gameObject.GetComponent<GUID>().ID) == true)
			{
				Destroy (transform.parent.gameObject);	
			}
			
			if ((collectable == Collectables.DinkyKey ||
				collectable == Collectables.FancyKey) &&
				GameSaveData.HasCollectedKey(transform.parent.gameObject.GetComponent<GUID>().ID) == true)
			{
				Destroy (transform.parent.gameObject);	
			}
		}
		
		// Regular coins are checked only when ArcadeGameStart.manager exists. hasCollected is set
		// because Destroy takes effect at the end of the frame, and it keeps a trigger in that
		// frame from recording the coin again.
		if (collectable == Collectables.RegularCoin && ArcadeGameStart.manager != null)
		{
			if (transform.parent.gameObject.GetComponent<GUID>() != null && 
				GameSaveData.HasCollectedRegularCoin(transform.parent.gameObject.GetComponent<GUID>().ID) == true)
			{
				hasCollected = true;
				Destroy(transform.parent.gameObject);
			}
		}
    }
	
	// Play the pickup sfx.
	IEnumerator PlayCoinPickup()
	{
		ResourceRequest request = Resources.LoadAsync("Prefabs/FX/Items/CoinPickup");
		yield return request;
		var coinCollect = Instantiate(request.asset) as GameObject;
		// The effect is placed at the parent's local origin, which is the parent's position.
		coinCollect.transform.parent = gameObject.transform.parent;
		coinCollect.transform.localPosition = Vector3.zero;
	}
	
	private void PlaySnailPickup()
	{
		// Runs on the HUD manager by name, so the effect continues after this pickup is destroyed.
		GameHUD.manager.StartCoroutine("PlaySnailPickup");
	}
	
	public bool AbleToBePickedUp
	{
		get
		{
			if (EnhancedTime.TimeAtBeginningOfFrame > pickUpDelayTimer)
			{
				return true;
			}
			return false;
		}
	}
	
	public void OnTriggerEnter2D(Collider2D collider2d)
	{
		if (collider2d.gameObject.tag == "Player" || collider2d.gameObject.name == "JakeFist")
		{
			if (AbleToBePickedUp)
			{
				Audio.PlaySoundEffect(audioClip.name);
				if (sendMessage != null)
				{
					sendMessage.Send();
				}
				
				// hasCollected keeps repeat triggers during destroyDelay from recording twice;
				// pickups without a GUID are never recorded.
				if (transform.parent.gameObject.GetComponent<GUID>() != null && !hasCollected)
				{
					hasCollected = true;
					
					if (collectable == Collectables.SuperCoin)
					{
						GameSaveData.AddToDoodleCoinsCollected(transform.parent.gameObject.GetComponent<GUID>().ID);
					}
					
					if (collectable == Collectables.LumpyPotion)
					{
						// With an arcade manager the achievement unlocks only in arcade; without
						// one it always unlocks.
						if (ArcadeGameStart.manager != null)
						{
							if (ArcadeGameStart.manager.inArcade)
							{
								Game.UnlockAchievementId("ATGW_lumpinawesome");
							}
						}
						else
						{
							Game.UnlockAchievementId("ATGW_lumpinawesome");
						}
					}
					
					if (collectable == Collectables.WavingSnailHappy)
					{
						GameSaveData.AddToSnailsCollected(transform.parent.gameObject.GetComponent<GUID>().ID);
						
						// With an arcade manager the achievement needs arcade mode and the pickup
						// effect is skipped in test mode; without one both always happen.
						if (ArcadeGameStart.manager != null)
						{
							if (ArcadeGameStart.manager.inArcade)
							{
								Game.UnlockAchievementId("ATGW_snatchthatsnail");
							}
							
							if (!ArcadeGameStart.manager.isTestMode)
							{
								PlaySnailPickup();
							}
						}
						else
						{
							PlaySnailPickup();
							Game.UnlockAchievementId("ATGW_snatchthatsnail");
						}
						
					}
					
					if (collectable == Collectables.RegularCoin)
					{
						GameSaveData.AddToRegularCoinsCollected(transform.parent.gameObject.GetComponent<GUID>().ID);
					}
					
					if (collectable == Collectables.DinkyKey ||
						collectable == Collectables.FancyKey)
					{
						GameSaveData.AddToKeysCollected(transform.parent.gameObject.GetComponent<GUID>().ID);
					}
				}
				
				if (destroyOnCollect == true)
				{
					if (collectable == Collectables.RegularCoin ||
						collectable == Collectables.SuperCoin)
					{
						// GetComponentsInParent includes this object, so every circle collider
						// from here up the hierarchy stops triggering.
						var circleColliders = GetComponentsInParent<CircleCollider2D>();
						for (int i = 0; i < circleColliders.Length; i++)
						{
							circleColliders[i].enabled = false;	
						}
						
						if (collectable == Collectables.RegularCoin)
						{
							// Hide the displayed sprite
							if (displayedSprite)
							{
								displayedSprite.gameObject.SetActive(false);
							}
							
							StartCoroutine("PlayCoinPickup");
						}
					
						// Disable collider
						if (collider != null)
						{
							collider.enabled = false;
						}
						
						// For objects whose name lacks "RegularCoin", the parent's Rigidbody2D
						// becomes kinematic, so physics stops moving it during destroyDelay.
						if (gameObject.name.Contains("RegularCoin") == false)
						{
							if (collectable == Collectables.RegularCoin ||
								collectable == Collectables.SuperCoin)
							{
								Rigidbody2D rigid = transform.parent.GetComponent<Rigidbody2D>();
								if (rigid != null)
								{
									rigid.isKinematic = true;
								}
							}
						}
						
						GetComponent<CircleCollider2D>().enabled = false;
						
						// The name decides what is destroyed: this object for RegularCoin or
						// SuperCoin names, otherwise the whole parent.
						if (gameObject.name.Contains("RegularCoin") || gameObject.name.Contains("SuperCoin"))
						{
							Destroy(gameObject, destroyDelay);
						}
						else
						{
							Destroy(transform.parent.gameObject, destroyDelay);
						}
					}
				}
				else
				{
					// Deactivating the parent hides the whole pickup at once.
					transform.parent.gameObject.SetActive(false);
				}
			}
		}
	}
}
