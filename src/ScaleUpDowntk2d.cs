/*
 * Runs the same pulse on a tk2dSprite's own scale property instead of the transform. Start takes
 * the sprite's current scale as the low end, so only maxSize and scaleSpeed need setting.
 * ResetScale puts the sprite back at that low end.
 */
using UnityEngine;


public class ScaleUpDowntk2d : MonoBehaviour
{
	public float scaleSpeed; //choose a min and a max scale, choose a scale speed and this script will calculate the rest
	float minSize;
	public float maxSize;
	public Vector3 minScale;
	public bool allowScaling = true;
	
	bool growing;
	float currentLerp;
	float lerpTime;
	Vector3 maxScale;
	float minToMaxDist;
	tk2dSprite sprite;	

	
	void Start () 
	{	
		sprite = GetComponent<tk2dSprite>();
		
		// Only the x component sets the leg duration. A non-uniform starting scale still lerps all
		// three axes toward the uniform maxScale.
		minSize = sprite.scale.x;

		minScale = sprite.scale;
		maxScale = new Vector3(maxSize, maxSize, maxSize);
		growing = true;
		minToMaxDist = Mathf.Abs(maxSize - minSize); 
		lerpTime = minToMaxDist/scaleSpeed; 
	}
	
	
	void Update()
	{
		minToMaxDist = Mathf.Abs(maxSize - minSize); 
		lerpTime = minToMaxDist/scaleSpeed;
	
		// Turning allowScaling off keeps currentLerp and growing as they are, so the pulse resumes
		// mid-leg.
		if(allowScaling)
		{
			if(growing)
			{
				currentLerp += EnhancedTime.DeltaTimeScaled;
				if(currentLerp >= lerpTime) 
				{
					currentLerp = lerpTime;
				}
				float   t    = currentLerp/lerpTime; 	
				sprite.scale = Vector3.Lerp(minScale, maxScale, t);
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
					currentLerp = lerpTime;
				}
				float t = currentLerp/lerpTime;
				sprite.scale = Vector3.Lerp(maxScale, minScale, t);
				
				if(t == 1){
					growing = true;
					currentLerp = 0; 
				}
			}
		}
	}

	public void ResetScale()
	{
		// minScale is public, so a value set after Start changes both later lerps and this reset.
		GetComponent<tk2dSprite>().scale = minScale;
	}
}
