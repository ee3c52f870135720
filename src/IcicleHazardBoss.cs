/*
 * Spawns and reuses icicles for a boss fight, laying them across a strip that starts at this
 * object's x and spans stageXSize. Drop patterns are queued as closures, and Update runs at most
 * one per frame once the previous pattern's dropDelay has passed. Each pattern sets dropDelay
 * itself, so it chooses the gap that follows it. Every pattern takes icicles from GetIcicle,
 * positions them, calls InitializeIcicle and then activates them, which starts each icicle's own
 * fall. Helpers prewarm the pool, shatter loose icicles, discard inactive or destroyed ones, and
 * clear pending patterns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class IcicleHazardBoss : MonoBehaviour
{
	
	public GameObject icicleObj;
	
	public float stageXSize;
	private int numIciclesToDrop;
	private float currentDistance;
	
	private Vector3 lastIciclePosition;
	
	/// <summary>
	/// Holds every icicle this spawner created; an icicle counts as free while it is inactive in
	/// the hierarchy.
	/// </summary>
	private List<GameObject> icicleList = new List<GameObject>();
	
	Queue<Action> actions = new Queue<Action>();

	private float minimumPadding	= 1.3f;
	private float maximumPadding	= 5.4f;
	private float minimumIcicleVelocity = 10.0f;
	private float maximumIcicleVelocity = 30.0f;
	
	private float minIcicleDelayBeforeFalling = 0.1f;
	private float maxIcicleDelayBeforeFalling = 1.0f;
	
	private float dropDelay;
	private float dropQueueTimer;
	private float timeLeft;
	
	private int numToInitiallyCreate = 20;
	
	private int previousPick;

	void Start()
	{
		lastIciclePosition = transform.position;
		
		// Unparenting keeps the strip anchored at the current world position even if the former
		// parent moves.
		if (transform.parent != null)
			transform.parent = null;
	}
	
	IEnumerator Test()
	{
		
		yield return new WaitForSeconds(5);
		Action action = actions.Dequeue();
		action();
	}
	
	void Update()
	{
		// dropDelay is read after the action runs, so the next pattern waits the time the just-run
		// pattern set; after a spread pattern, for instance, it waits 1.5 s.
		if(EnhancedTime.TimeAtBeginningOfFrame > dropQueueTimer && actions.Count > 0){
			Action action	= actions.Dequeue();
			action();
			dropQueueTimer = EnhancedTime.TimeAtBeginningOfFrame + dropDelay;
		}
		
		if(actions.Count > 0)
			timeLeft	= dropQueueTimer - EnhancedTime.TimeAtBeginningOfFrame;
	}
	
	public void PickRandomIcicleDrop(float xPos, bool allowedToGetStuckInGround){
		int pick 	= UnityEngine.Random.Range(0, 4);
        switch(pick)
		{
			case 0:
			actions.Enqueue( () => {
				SpreadRandomIcicleDrop(allowedToGetStuckInGround);
			});
			break;
			case 1:
			
			// A right or left cascade is not enqueued straight after another from that pair; a
			// repeat re-rolls by recursion, and the recursive call enqueues whatever it picks.
			// Pick 3 is treated the same way against itself.
			if(previousPick == 1 || previousPick == 2){
				PickRandomIcicleDrop(xPos, allowedToGetStuckInGround);
			}else{
				actions.Enqueue( () => {
					CascadeConvexIcicleDropRight(2.3f, 20, 0.45f, 1.7f, allowedToGetStuckInGround);
				});
			}
				
			break;
			case 2:
			
			if(previousPick == 1 || previousPick == 2){
				PickRandomIcicleDrop(xPos, allowedToGetStuckInGround);
			}else{
				actions.Enqueue( () => {
					CascadeConvexIcicleDropLeft(2.3f, 20, 0.45f, 1.7f, allowedToGetStuckInGround);
				});
			}
			
			break;
			case 3:
			
			if(previousPick == 3 || previousPick == 4){
				PickRandomIcicleDrop(xPos, allowedToGetStuckInGround);
			}else{
				actions.Enqueue( () => {
					CascadeConvexIcicleDropStartAt(xPos, 17, 2.0f, 20, 0.35f, allowedToGetStuckInGround);
				});
			}
			
			break;
			case 4:
			
			if(previousPick == 3 || previousPick == 4){
				PickRandomIcicleDrop(xPos, allowedToGetStuckInGround);
			}else{
				actions.Enqueue( () => {
					CascadeConcaveIcicleDropStartAt(xPos, 17, 1.75f, 20, 1.0f, allowedToGetStuckInGround);
				});
			}
			
			break;
		}
		
		previousPick	= pick;
	}
	
	public void SpreadRandomIcicleDrop(bool allowedToGetStuckInGround)
	{
		currentDistance 	= 0;
		lastIciclePosition 	= transform.position;
		dropDelay			= 1.5f;
		
		// The walk continues until the summed padding exceeds stageXSize, covering the strip left
		// to right with random gaps between 1.3 and 5.4.
		while(currentDistance <= stageXSize)
		{
			GameObject icicle	= GetIcicle();
			
			float padding = minimumPadding + UnityEngine.Random.Range(0f, 1f) * (maximumPadding - minimumPadding);
			
			icicle.transform.SetPosition(lastIciclePosition.x + padding, lastIciclePosition.y, lastIciclePosition.z);
			
			lastIciclePosition = icicle.transform.position;
			
			// An icicle landing past the right end is positioned but never activated, so it stays
			// free in the pool.
			if(icicle.transform.position.x > transform.position.x + stageXSize)
			{
				currentDistance += padding;
			}
			else
			{
				float delay		= UnityEngine.Random.Range(minIcicleDelayBeforeFalling, maxIcicleDelayBeforeFalling);
				float maxVel	= UnityEngine.Random.Range(minimumIcicleVelocity, maximumIcicleVelocity);
				
				icicle.GetComponent<Icicle>().InitializeIcicle(delay, maxVel, allowedToGetStuckInGround);
				icicle.SetActive(true);
				
				currentDistance += padding;
			}
		}
		
	}

	public void CascadeConvexIcicleDropRight(float spaceBetweenIcicles, float speed = 0, float firstIcicleDelay = 0.1f, float lastIcicleDelay = 2f, bool allowedToGetStuckInGround = true)
	{
		currentDistance 	= 0;
		lastIciclePosition 	= transform.position;
		dropDelay			= 2.0f;

		// Example: stageXSize 23 and spacing 2.3 give 10 slots, and startOfGap is an integer from
		// 2 to 6, because integer Random.Range excludes its maximum.
		int numOfIcicles	= (int)Mathf.Floor(stageXSize/spaceBetweenIcicles);
		int startOfGap		= UnityEngine.Random.Range((int)(numOfIcicles*.25F), (int)(numOfIcicles*.75F));

		// delay starts one step early so the first placed icicle gets exactly firstIcicleDelay.
		// Each placed icicle adds diff: 0.45 to 1.7 over 10 slots gives 0.45, 0.575, 0.7 and so
		// on. Gap slots do not advance the delay.
		float diff	= (lastIcicleDelay - firstIcicleDelay)/numOfIcicles;
		float delay = firstIcicleDelay - diff;
		
		while(numOfIcicles > 0)
		{
			
			// The counter runs down, so the slots where it equals startOfGap and startOfGap - 1
			// are skipped. Only the position advances there, leaving a hole two spacings wide.
			if(numOfIcicles == startOfGap || numOfIcicles == startOfGap - 1)
			{
				lastIciclePosition.Set(lastIciclePosition.x + spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
				numOfIcicles--;
			}
			else
			{
				GameObject icicle	= GetIcicle();
				
				icicle.transform.SetPosition(lastIciclePosition.x + spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
				
				lastIciclePosition = icicle.transform.position;
				
				delay += diff;
				
				float maxVel	= 0;
				
				if(speed == 0)
					maxVel	= UnityEngine.Random.Range(minimumIcicleVelocity, maximumIcicleVelocity);
				else
					maxVel	= speed;
				
				icicle.GetComponent<Icicle>().InitializeIcicle(delay, maxVel, allowedToGetStuckInGround);
				
				icicle.SetActive(true);
					
				numOfIcicles--;	
			}
			
		}
	}
	
	public void CascadeConvexIcicleDropLeft(float spaceBetweenIcicles, float speed = 0, float firstIcicleDelay = 0.1f, float lastIcicleDelay = 2f, bool allowedToGetStuckInGround = true)
	{
		currentDistance 	= 0;
		lastIciclePosition 	= transform.position;
		dropDelay			= 2.0f;
		
		int numOfIcicles	= (int)Mathf.Floor(stageXSize/spaceBetweenIcicles);
		int startOfGap		= UnityEngine.Random.Range((int)(numOfIcicles*.25F), (int)(numOfIcicles*.75F));

		float diff	= (lastIcicleDelay - firstIcicleDelay)/numOfIcicles;
		float delay = firstIcicleDelay - diff;
		
		// Mirrors the right-hand cascade: it starts at the strip's right end and steps leftwards,
		// so the earliest icicles fall on the right.
		lastIciclePosition.x += stageXSize;
		
		while(numOfIcicles > 0)
		{
			
			if(numOfIcicles == startOfGap || numOfIcicles == startOfGap - 1)
			{
				lastIciclePosition.Set(lastIciclePosition.x - spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
				numOfIcicles--;
			}
			else
			{
				GameObject icicle	= GetIcicle();
				
				icicle.transform.SetPosition(lastIciclePosition.x - spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
				
				lastIciclePosition = icicle.transform.position;
				
				delay += diff;
				
				float maxVel	= 0;
				
				if(speed == 0)
					maxVel	= UnityEngine.Random.Range(minimumIcicleVelocity, maximumIcicleVelocity);
				else
					maxVel	= speed;
				
				icicle.GetComponent<Icicle>().InitializeIcicle(delay, maxVel, allowedToGetStuckInGround);
				
				icicle.SetActive(true);
					
				numOfIcicles--;	
			}
			
		}
	}

	public void CascadeConvexIcicleDropStartAt(float xPos, float numOfIcicles, float spaceBetweenIcicles, float speed = 0, float baseDelay = 0.25f, bool allowedToGetStuckInGround = true)
	{
		currentDistance 	= 0;
		lastIciclePosition 	= transform.position;
		dropDelay			= 3.0f;
		
		float leftEdgeOfGroup	= xPos - Mathf.Floor(numOfIcicles/2)*spaceBetweenIcicles;
		float rightEdgeOfGroup	= xPos + Mathf.Floor(numOfIcicles/2)*spaceBetweenIcicles;
		
        float diffFromEdgeToStart = 0;
		bool tooClose	= false;

        // Overrunning the left end makes diffFromEdgeToStart a positive shift to the right, and
        // overrunning the right end makes it a negative shift to the left. When both happen an
        // error is logged and the right-end shift wins.
        if (leftEdgeOfGroup < transform.position.x)
        {
			if(!tooClose)
				tooClose = true;
			diffFromEdgeToStart = Mathf.Abs(leftEdgeOfGroup - transform.position.x);    
        } 
		
		if(rightEdgeOfGroup > transform.position.x + stageXSize)
        {
			if(tooClose){
				Debug.LogError("The Stage Size (Maximum Distance) is too small for the Number Of Icicles and the Amount of Space between them you want.\n Either increase the Maximum Distance or decrease Num of Icicles or Space Between icicles.");
			}
			
			if(!tooClose)
				tooClose = true;
			diffFromEdgeToStart = (transform.position.x + stageXSize) - rightEdgeOfGroup;
        }
		
		// Mathf.Sign returns 1 for zero, so with no shift the start still moves 1 unit right. With
		// the spawner at x 0, stageXSize 60, xPos 30 and 17 icicles 2 apart, the start is 30 - 17
		// + 0 + 1 = 14, and icicles go at 16, 18, up to 48.
		lastIciclePosition.x = xPos - (numOfIcicles*spaceBetweenIcicles)/2 + (diffFromEdgeToStart + Mathf.Sign(diffFromEdgeToStart));
		
		while(numOfIcicles > 0)
		{
			GameObject icicle	= GetIcicle();
			
			icicle.transform.SetPosition(lastIciclePosition.x + spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
			
			lastIciclePosition = icicle.transform.position;
			
			// Delay grows with distance from xPos, measured in spacings, so the drop ripples
			// outward; with baseDelay 0.35, an icicle 4 units away waits 0.7 s.
			float delay 	= baseDelay*(Mathf.Abs(icicle.transform.position.x - xPos)/spaceBetweenIcicles);
			
			// Icicles within one spacing of xPos would wait at most baseDelay, so they are left
			// inactive, opening a gap at the centre; in the example above, 28, 30 and 32 stay
			// empty. The skipped icicle stays free, so GetIcicle returns it again for the next
			// position.
			if(delay <= baseDelay){
				numOfIcicles--;
				continue;
			}
			
			float maxVel	= 0;
			
			if(speed == 0)
				maxVel	= UnityEngine.Random.Range(minimumIcicleVelocity, maximumIcicleVelocity);
			else
				maxVel	= speed;
			
			icicle.GetComponent<Icicle>().InitializeIcicle(delay, maxVel, allowedToGetStuckInGround);
			
			icicle.SetActive(true);

			numOfIcicles--;
		}
	}

	public void CascadeConcaveIcicleDropStartAt(float xPos, float numOfIcicles, float spaceBetweenIcicles, float speed = 0, float baseDelay = 0.25f, bool allowedToGetStuckInGround = true)
	{
		currentDistance 	= 0;
		lastIciclePosition 	= transform.position;
		dropDelay			= 3.0f;
		
		float leftEdgeOfGroup	= xPos - Mathf.Floor(numOfIcicles/2f)*spaceBetweenIcicles;
		float rightEdgeOfGroup	= xPos + Mathf.Floor(numOfIcicles/2f)*spaceBetweenIcicles;
		
        float diffFromEdgeToStart = 0;
		bool tooClose	= false;

        if (leftEdgeOfGroup < transform.position.x)
        {
			if(!tooClose)
				tooClose = true;
			diffFromEdgeToStart = Mathf.Abs(leftEdgeOfGroup - transform.position.x);    
        } 
		
		if(rightEdgeOfGroup > transform.position.x + stageXSize)
        {
			if(tooClose){
				Debug.LogError("The Stage Size (Maximum Distance) is too small for the Number Of Icicles and the Amount of Space between them you want.\n Either increase the Maximum Distance or decrease Num of Icicles or Space Between icicles.");
			}
			
			if(!tooClose)
				tooClose = true;
			diffFromEdgeToStart = (transform.position.x + stageXSize) - rightEdgeOfGroup;
        }
		
		lastIciclePosition.x = xPos - (numOfIcicles*spaceBetweenIcicles)/2 + (diffFromEdgeToStart + Mathf.Sign(diffFromEdgeToStart));
		
		while(numOfIcicles > 0)
		{
			GameObject icicle	= GetIcicle();
			
			icicle.transform.SetPosition(lastIciclePosition.x + spaceBetweenIcicles, lastIciclePosition.y, lastIciclePosition.z);
			
			lastIciclePosition = icicle.transform.position;
			
			// This inverts the convex delay: icicles fall earlier the farther they are, so the
			// outside drops first. With baseDelay 1.0 and spacing 1.75, an icicle 3.5 units from
			// xPos waits 0.5 s and one 14 units away waits 0.125 s.
			float delay 	= baseDelay*(1f/(Mathf.Abs(icicle.transform.position.x - xPos)/spaceBetweenIcicles));
			
			float maxVel	= 0;
			
			if(speed == 0)
				maxVel	= UnityEngine.Random.Range(minimumIcicleVelocity, maximumIcicleVelocity);
			else
				maxVel	= speed;
			
			icicle.GetComponent<Icicle>().InitializeIcicle(delay, maxVel, allowedToGetStuckInGround);
			
			icicle.SetActive(true);
			
			numOfIcicles--;
		}
	}
	
	private GameObject GetIcicle()
	{		
		// The first inactive entry is reused; a new icicle is made only when every pooled one is
		// in use.
		for(int i = 0; i < icicleList.Count; i++)
		{
			if(!icicleList[i].activeInHierarchy) return icicleList[i];
		}
		
		return CreateNewIcicle();
	}
	
	private GameObject CreateNewIcicle()
	{
		GameObject clone	= Instantiate(icicleObj) as GameObject;
		// Clones start inactive so they count as free and don't run the spawn sequence until a
		// pattern initialises them.
		clone.SetActive(false);
		
		icicleList.Add(clone);
		return clone;
	}
	
	public void InstantiateIcicles()
	{ 
		StartCoroutine(SlowlyCreateIcicles());
	}
	
	IEnumerator SlowlyCreateIcicles()
	{
		int numLeft	= numToInitiallyCreate;
		
		while(numLeft > 0)
		{
			GameObject clone	= Instantiate(icicleObj) as GameObject;
			clone.SetActive(false);
			
			icicleList.Add(clone);
			
			numLeft--;
			// Making one icicle per second spreads the cost of building 20 over 20 seconds instead
			// of a single frame.
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void DestroyLooseIcicles()
	{
		foreach(GameObject icicle in icicleList)
		{
			// Only icicles in play and not stuck are shattered, through the same damage-of-3 path
			// a terrain hit uses.
			if((icicle != null) && icicle.activeInHierarchy && !icicle.GetComponent<Icicle>().StuckInGround)
			{
				DamageEventArgs eventArgs	= new DamageEventArgs();
				eventArgs.DamageAmount		= 3;
				
				ReactToDamage reactDamage	= icicle.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
				reactDamage.React(eventArgs);
			}
		}
	}
	
	public void DestroyAllInactiveIcicles()
	{
		// Walking backwards stops RemoveAt from shifting entries that have not been checked yet.
		for(int i = icicleList.Count-1; i >= 0; i--)
		{
			if(icicleList[i] != null && icicleList[i] && !icicleList[i].activeInHierarchy)
			{
				Destroy(icicleList[i]);
				icicleList.RemoveAt(i);
			}
		}        
	}
	
	public void CleanUpList()
	{
		for(int i = icicleList.Count-1; i >= 0; i--){
			// Unity's null comparison also matches objects already destroyed, so this drops stale
			// pool entries.
			if(icicleList[i] == null){
				icicleList.RemoveAt(i);
			}
		}
	}
	
	public void EmptyIcicleQueue()
	{
		// Only pending patterns are dropped; icicles already activated keep falling.
		actions.Clear();
		actions.TrimExcess();
	}
	
	public void EmptyIcicles()
	{
	}
}
