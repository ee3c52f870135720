/*
 * A platform that, once AbleToDrop is set, shakes when a player other than BMO stands on it, then
 * falls under gravity and vanishes. It then returns to its start and reappears after respawnTime.
 * Update polls for the player, Drop runs the whole sequence, and OnPause freezes the body while
 * each stage is held until the game resumes.
 */
using UnityEngine;
using System.Collections;


public class FallingPlatform : MonoBehaviour {
	
	public float delayAfterTouchUntillFall;
	public float respawnTime;
	public float shakeStrength = 1;
	public float shakeSpeed = 1;
	
	private float originalRendererLocalY;
	private bool activated;
	private bool ableToDrop;
	
	Vector3 originalPosition = Vector3.zero;
	
	public EdgeCollider2D edgeCollider2D;
	Rigidbody2D mRigidbody2D;
	Renderer mRenderer;
	
	bool paused;
	
	float timeActivate;
	float timeUntilKill = 3;
	
	Collider2D[] playerHit = new Collider2D[1];
	
	float offset = 0.1f;
	
	public void Awake()
	{
		mRigidbody2D = GetComponent<Rigidbody2D>();
		mRenderer = GetComponentInChildren<Renderer>();
		// This gravity scale drives the fall once the body stops being kinematic.
		mRigidbody2D.gravityScale = 3;
	}
	
	public void Start () 
	{
		originalRendererLocalY = mRenderer.gameObject.transform.localPosition.y;
		originalPosition = gameObject.transform.position;
	}
	
	public void OnEnable()
	{
		Pause.OnPause += OnPause;
	}
	
	public void OnDisable()
	{
		Pause.OnPause -= OnPause;
	}
	
	void OnPause(bool isPaused)
	{
		paused = isPaused;
		
		if(paused)
		{
			if (mRigidbody2D)
				mRigidbody2D.isKinematic = true;
		}
		else if(activated && !edgeCollider2D.enabled && mRenderer.enabled)
		{
			if(mRigidbody2D)
				mRigidbody2D.isKinematic = false;
		}
		
	}
	
	void Update()
	{	
		if(ableToDrop && !paused)
		{
			CheckPlayerOnTriggerEnter();
		}

	}
	
	private void CheckPlayerOnTriggerEnter()
	{
		// The checked strip spans the edge collider's width and runs from its top up to offset
		// above it.
		Vector2 areaCheckStart = new Vector2(edgeCollider2D.bounds.min.x, edgeCollider2D.bounds.max.y + offset);
		Vector2 areaCheckEnd = new Vector2(edgeCollider2D.bounds.max.x, edgeCollider2D.bounds.max.y);
		
		Physics2D.OverlapAreaNonAlloc(areaCheckStart, areaCheckEnd, playerHit, LayerMask.GetMask("Player"));
		
		if (playerHit[0] != null)
		{
			CharacterName c = playerHit[0].gameObject.GetComponent<CharacterActor>().characterName;
			if(!activated && c != CharacterName.BMO)
			{
				StartCoroutine(Drop());
			}
		}
		// The non-alloc query does not clear the buffer, so the slot is emptied for the next
		// frame's check. Only the first player collider found is looked at.
		playerHit[0] = null;
	}
	
	IEnumerator Drop()
	{
		activated = true;
		
		timeActivate = Time.time;
		
		Audio.PlaySoundEffect("sfx_stage_fallingplatformshake");
		
		while(timeActivate + delayAfterTouchUntillFall > Time.time && !paused)
		{
			// Each frame the renderer jumps to a random local x between 0 and shakeStrength, while
			// the collider stays put.
			mRenderer.gameObject.transform.SetLocalPosition(Random.value * shakeStrength, mRenderer.gameObject.transform.localPosition.y, 0);
			yield return null;
		}
		
		while (paused)
		{
			yield return null;
		}
		
		mRenderer.gameObject.transform.SetLocalX(0);
		mRenderer.gameObject.transform.SetLocalY(originalRendererLocalY);
		
		edgeCollider2D.enabled = false;
		mRigidbody2D.isKinematic = false;
		
		// WaitForSeconds keeps counting while paused; the loop that follows only holds the next
		// step until the pause ends.
		yield return new WaitForSeconds(timeUntilKill);
		
		while(paused)
		{
			yield return null;
		}
		
		mRigidbody2D.isKinematic = true;
		
		mRenderer.enabled = false;
		gameObject.transform.position = originalPosition;
		
		yield return new WaitForSeconds(respawnTime);
		
		while (paused)
		{
			yield return null;
		}
		
		edgeCollider2D.enabled = true;
		
		mRenderer.enabled = true;
		activated = false;
	}
	
	public bool AbleToDrop
	{
		get
		{
			return ableToDrop;
		}
		set
		{
			ableToDrop = value;
		}
	}
}
