/*
 * Keeps this object at an x distance from a target object, with the distance growing with the
 * character count of a tk2d text mesh. Every LateUpdate it compares the count and the target's
 * local x with the last recorded values. On a change it clamps a new distance, then starts a
 * coroutine that eases x there over lerpTime seconds and passes the destination to any child
 * ContextualCounter. A timeout snaps to the final position if the animation is still running a
 * second after it should have ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIAlignment : MonoBehaviour
{
	public GameObject targetUIObject; //to the left of this object is the distance
	public tk2dTextMesh targetTextMesh;
	public float minimumDistanceFromTarget; //a single digit's worth
	public float maximumDistanceFromTarget; //10 digit's worth

	public float distancePerDigit = .12f;
	private float lerpTime =.3f;
	private float recordedTargetXPos;

	private int targetDigits;
	private float distanceFromTarget;
	private float animationTimeOutTimer;
	private ContextualCounter contextualCounter;
	bool animating;

	void Start()
	{
		contextualCounter = GetComponentInChildren<ContextualCounter>();
	}
	
	void LateUpdate () {
		CheckForDigitChange();
	}

	void CheckForDigitChange()
	{
		if( targetDigits != targetTextMesh.NumTotalCharacters() || recordedTargetXPos != targetUIObject.transform.localPosition.x )
		{
			targetDigits = targetTextMesh.NumTotalCharacters();
			recordedTargetXPos = targetUIObject.transform.localPosition.x;

			// For example, 4 characters at 0.12 each gives 0.48, which is then clamped between the
			// minimum and maximum distances.
			distanceFromTarget = targetDigits * distancePerDigit;
	
			if(distanceFromTarget < minimumDistanceFromTarget)
			{
				distanceFromTarget = minimumDistanceFromTarget;
			}
			else if(distanceFromTarget > maximumDistanceFromTarget)
			{
				distanceFromTarget = maximumDistanceFromTarget;
			}
			
			animating = true;
			// The deadline is lerpTime plus one second after this frame's start.
			animationTimeOutTimer = EnhancedTime.TimeAtBeginningOfFrame + lerpTime + 1;
			// Started by its string name so that the StopCoroutine call below can stop it.
			StartCoroutine( "AnimateToNewDist" );
		}

		if( animating && EnhancedTime.TimeAtBeginningOfFrame > animationTimeOutTimer ) //if animation does not complete in x amount of time
		{
			StopCoroutine( "AnimateToNewDist" );
			transform.SetLocalX( targetUIObject.transform.localPosition.x + distanceFromTarget ); //reset the position
			animating = false;
		}
	}

	IEnumerator AnimateToNewDist()
	{
		float currentLerp = 0;
		float t = 0;
		float startingX = transform.localPosition.x;
		// The target x is fixed when the coroutine starts. A later move of the target is handled
		// by a new run started from CheckForDigitChange.
		float targetX = targetUIObject.transform.localPosition.x + distanceFromTarget;
		if(contextualCounter != null)
		{
			contextualCounter.UpdateDestinationX( targetX );
		}
		while(t < 1)
		{
			currentLerp+= EnhancedTime.DeltaTimeScaled;
			// Clamping makes t land on exactly 1, so the last step reaches targetX and the loop
			// ends.
			if(currentLerp > lerpTime)
			{
				currentLerp = lerpTime;
			}

			t = currentLerp / lerpTime;
			
			transform.SetLocalX( Mathfx.Berp( startingX, targetX, t ) );

			yield return null; //wait a frame
		}

		animating = false;
	}
}
