/*
 * Pulses an object's transform scale back and forth between minSize and maxSize while allowScaling
 * is true. Each leg takes the size gap divided by scaleSpeed, in scaled time. Start snaps the
 * scale to minSize. Each Update advances a timer, lerps the scale, and reverses direction when a
 * leg finishes.
 */
using UnityEngine;


public class ScaleUpDown : MonoBehaviour
{
	public float scaleSpeed; //choose a min and a max scale, choose a scale speed and this script will calculate the rest
	public float minSize;
	public float maxSize;
	public bool allowScaling = true;

	private bool growing;
	private float currentLerp;
	private float lerpTime;
	private Vector3 minScale;
	private Vector3 maxScale;
	private float minToMaxDist;


	void Start ()
	{
		transform.localScale = Vector3.one * minSize;

		minScale = transform.localScale;
		maxScale = new Vector3( maxSize, maxSize, maxSize );
		growing = true;
		minToMaxDist = Mathf.Abs( maxSize - minSize );
		// Duration of one leg. For example, going from 1 to 1.5 at speed 0.25 takes 0.5 / 0.25 = 2
		// seconds.
		lerpTime = minToMaxDist /scaleSpeed;
	}


	void Update()
	{
		// Recomputed each frame, so runtime edits to the sizes or speed change the timing.
		// minScale and maxScale, however, stay as Start set them.
		minToMaxDist = Mathf.Abs( maxSize - minSize );
		lerpTime = minToMaxDist /scaleSpeed;

		if(allowScaling)
		{
			if(growing)
			{
				currentLerp += EnhancedTime.DeltaTimeScaled;
				if(currentLerp >= lerpTime)
				{
					// Clamping lets t reach exactly 1, which the equality check below needs in
					// order to flip direction.
					currentLerp =lerpTime;
				}
				float   t    =currentLerp /lerpTime;
				transform.localScale = Vector3.Lerp( minScale, maxScale, t );
				//change growing bool back if lerp is over
				if(t == 1)
				{
					growing = false;
					currentLerp = 0;
				}
			}
			else if(!growing)
			{
				currentLerp += EnhancedTime.DeltaTimeScaled;
				if(currentLerp >= lerpTime)
				{
					currentLerp =lerpTime;
				}
				float t = currentLerp /lerpTime;
				transform.localScale = Vector3.Lerp( maxScale, minScale, t );

				if(t == 1)
				{
					growing = true;
					currentLerp = 0;
				}
			}
		}
	}
}
