/*
 * A spike pillar that rises from a fixed base by numberOfSpaces segment heights, waits, sinks back
 * and waits again, over and over. Update starts the Move coroutine whenever the wait timer runs
 * out. Move advances the pillar and counts distance in whole segments, and StartEndDelay flips the
 * direction and sets the next wait. numOfSegments decides how many trailing segments are shown,
 * and contact damage is off only while the pillar rests at the bottom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamagePillar : MonoBehaviour 
{

	public GameObject pitSpikeBaseObject;
	
	public GameObject segmentObj;
	public int numberOfSpaces;
	public float speedUpwards;
	public float speedDownwards;
	bool movingChecked;
	bool movingDown;
	bool atTop;
	bool atBot;
	public float delayAtTop;
	public float delayAtBottom;
	float endTimer;
	float distanceMoved;
	float spacesMoved;
	float distanceBeforeNewSegment;
	
	bool movingUp = true;
	
	Collider2D mCollider;
	
	ContactDamageNonAgent contactDamage;
	
	public Vector2 moveDirection = Vector2.up;
	Vector2 attackDirection = Vector2.up;
	
	/// <summary>
	/// Starts at -1 so that a full cycle returns it there. Move adds one at the start of a rise and
	/// one per segment height, reaching numberOfSpaces at the top, and a fall removes the same
	/// again.
	/// </summary>
	int numOfSegments = -1;
	
	List<GameObject> segmentList = new List<GameObject>();
	Vector3 originalPosition = Vector3.zero;
	
	//This is a nasty hack, but it's accurate
	[SerializeField]
	private Vector2 errorPositionCorrection = new Vector2(0.0275507f, 0.079943f);

	void Start () 
	{
		mCollider = GetComponent<BoxCollider2D>();
		contactDamage = GetComponent<ContactDamageNonAgent>();
		moveDirection = moveDirection.normalized;
		
		endTimer = delayAtBottom + EnhancedTime.TimeAtBeginningOfFrame;
		
		// Segment height in world units; all movement is counted in multiples of it.
		distanceBeforeNewSegment = segmentObj.collider2D.bounds.size.y;
		
		movingUp = true;
		movingDown = false;
		
		atBot = true;
		atTop = false;
		
		originalPosition = transform.position;
		
		PopulateObjList(numberOfSpaces);
	}
	
	void Update () 
	{
		// Pinned every frame, so the base stays at the start while the pillar body moves.
		pitSpikeBaseObject.transform.position = originalPosition;
		
		// Turns the pillar to face moveDirection; up gives 90 - 90 = 0 degrees.
		transform.eulerAngles = new Vector3(0, 0, FindAngleBetweenVectors(moveDirection) - 90);
		
		// movingChecked keeps Update from starting a second Move until StartEndDelay clears it.
		if(EnhancedTime.TimeAtBeginningOfFrame > endTimer && movingUp && !movingChecked)
		{
			movingChecked = true;
			
			atBot = false;
			atTop = false;
			
			StartCoroutine("Move", speedUpwards);
			
		}
		if(EnhancedTime.TimeAtBeginningOfFrame > endTimer && movingDown && !movingChecked)
		{
			movingChecked = true;
			
			atBot = false;
			atTop = false;
			
			StartCoroutine("Move", speedDownwards);
			
		}
		
		if(atBot)
		{
			contactDamage.isActive = false;
		}
		else if(!atBot)
		{
			contactDamage.isActive = true;
		}
		
		
	}
	
	IEnumerator Move(float speed)
	{
		Vector2 direction = Vector2.zero;
		
		if(movingDown)
		{
			numOfSegments --;
			direction = moveDirection * -1;
		}
		else if(movingUp)
		{
			numOfSegments ++;
			direction = moveDirection;
		}

		while(true)
		{
			transform.position = new Vector3(transform.position.x + (speed * direction.x * EnhancedTime.DeltaTimeScaled), transform.position.y + (speed * direction.y * EnhancedTime.DeltaTimeScaled));
		
			distanceMoved += (speed * Mathf.Abs(direction.x) * EnhancedTime.DeltaTimeScaled);
			distanceMoved += (speed * Mathf.Abs(direction.y) * EnhancedTime.DeltaTimeScaled);
		
			// A segment is counted each time the distance passes the next multiple of the segment
			// height. Example with a height of 1: the first is counted at 1.0 and the second at
			// 2.0. At most one segment is counted per frame.
			if((distanceMoved / (spacesMoved + 1)) >= distanceBeforeNewSegment)
			{
				if(movingUp)
				{
					ActivateNewSegment();
				}
				else if(movingDown)
				{
					DeactivateSegement();
				}
				
				spacesMoved ++;
			}
			
			CheckActiveSegments();
			
			if(spacesMoved >= numberOfSpaces)
			{
				StartEndDelay();
				StopCoroutine("Move");
			}
			
			pitSpikeBaseObject.transform.position = originalPosition;
			yield return new WaitForEndOfFrame();
		}
	}
	
	void ActivateNewSegment()
	{
		numOfSegments++;
	}
	
	void DeactivateSegement()
	{
		numOfSegments--;
	}
	
	void CheckActiveSegments()
	{
		for(int i = 0; i < segmentList.Count; i++)
		{
			// Segment i is shown only when i is below numOfSegments, so at -1 or 0 none show.
			if(i < numOfSegments)
			{
				segmentList[i].SetActive(true);
				FixSegmentTransform(i);
			}
			else if(i >= numOfSegments)
			{
				segmentList[i].SetActive(false);
			}
		}
	}

	void FixSegmentTransform(int segmentIndex)
	{
		//"Float in space" rotation fix error.
		segmentList[segmentIndex].transform.eulerAngles = transform.eulerAngles;
		// The offset points one segment height back against moveDirection and is clamped to that
		// length. It is then scaled by index + 1, so segment i sits i + 1 heights behind the tip.
		Vector3 posTest = Vector3.ClampMagnitude(new Vector3(-1 * (moveDirection.x * distanceBeforeNewSegment) + errorPositionCorrection.x, -1 * (moveDirection.y * distanceBeforeNewSegment) + errorPositionCorrection.y, transform.position.z), distanceBeforeNewSegment);

		posTest.x *= segmentIndex + 1;
		posTest.y *= segmentIndex + 1;
		
		segmentList[segmentIndex].transform.position = transform.position + posTest;
	}
	
	void StartEndDelay()
	{
		distanceMoved = 0;
		spacesMoved = 0;
		
		if(movingUp)
		{
			atTop = true;
			endTimer = EnhancedTime.TimeAtBeginningOfFrame + delayAtTop;
			movingDown = true;
			movingUp = false;
			movingChecked = false;
		}
		else if(movingDown)
		{
			atBot = true;
			// Snapping back to the start removes drift left by frame-sized steps.
			transform.position = originalPosition;
			endTimer = EnhancedTime.TimeAtBeginningOfFrame + delayAtBottom;
			movingUp = true;
			movingDown = false;
			movingChecked = false;
		}
	}
	
	void PopulateObjList(int numOfObj)
	{
		for(int i = 0; i < numOfObj; i ++)
		{
			if(i == 0)
			{
				// Index 0 reuses segmentObj itself rather than a clone and reparents it under the
				// pillar. Every segment starts hidden and is placed again by FixSegmentTransform
				// once shown.
				segmentObj.transform.position = transform.position;
				segmentObj.transform.rotation = transform.rotation;
				
				segmentObj.transform.position += new Vector3(-1 * (moveDirection.x * distanceBeforeNewSegment) + errorPositionCorrection.x, -1 * (moveDirection.y * distanceBeforeNewSegment) + errorPositionCorrection.y) * (i + 1);
				segmentObj.transform.parent = transform;
				
				segmentList.Add(segmentObj);
				segmentObj.SetActive(false);
			}
			else
			{
				GameObject segment = Instantiate(segmentObj, transform.position, transform.rotation) as GameObject;
				segment.transform.position += new Vector3(-1 * (moveDirection.x * distanceBeforeNewSegment), -1 * (moveDirection.y * distanceBeforeNewSegment)) * (i + 1);
				segment.transform.parent = transform;
				segmentList.Add(segment);
				segment.SetActive(false);
			}
		}
	}
	
	
	
	
	float FindAngleBetweenVectors(Vector2 deltaXY, Vector2 deltaXY2 = new Vector2())
	{ 
		// A zero second vector is replaced by Vector2.right, because a default parameter cannot be
		// a non-constant value.
		if(deltaXY2 == new Vector2())
			deltaXY2 = Vector2.right;
		
		float fullTurn = 2f * Mathf.PI;
		float angle = Mathf.Atan2(deltaXY.y, deltaXY.x) - Mathf.Atan2(deltaXY2.y, deltaXY2.x);
		if (angle < 0) { angle += fullTurn; }
		angle *= Mathf.Rad2Deg; // convert from radians to degrees
		return angle;
	}

}
