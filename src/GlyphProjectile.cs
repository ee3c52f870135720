/*
 * Flies a projectile from where it stands to a target object over half a second of scaled time.
 * When it arrives it raises OnArrived with the target and itself, then destroys itself. Movement
 * starts only when SetDestination is called with the normal path type.
 */
using UnityEngine;
using System.Collections;

public class GlyphProjectile : MonoBehaviour {

	public delegate void OnArrivedAtDestination (GameObject landInTile, GlyphProjectile Self);
	public event OnArrivedAtDestination OnArrived;

	public enum FlightPathType
	{
		Normal_EaseOutOnly,
		Knockback_SlowThenSpeedUpAgain
	}
	
	public FlightPathType flightPath;
	private bool targetSet;
	private GameObject target;
	
	void Awake()
	{
		targetSet = false;
	}
	
	void Start () 
	{
		targetSet = false;
	}
	
	public void SetDestination(GameObject tileObj, FlightPathType pathType = FlightPathType.Normal_EaseOutOnly)
	{
		target = tileObj;
		
		if (pathType == FlightPathType.Normal_EaseOutOnly)
		{
			StartCoroutine (MoveToDestinationNormal(tileObj));
		} 
		else if (pathType == FlightPathType.Knockback_SlowThenSpeedUpAgain)
		{
			Debug.Log ("Move To Destination Knockback type");
		}
	}
	
	/// <summary>
	/// currentLerp is clamped to lerpTime, so t ends at exactly 1 and the loop exits on the frame
	/// it lands. After 0.25 s, t is 0.5. Sinerp eases each axis out toward the target position.
	/// </summary>
	IEnumerator MoveToDestinationNormal(GameObject targetObj)
	{
		float currentLerp = 0.0f;
		float lerpTime = 0.5f;
		float t = 0.0f;
		
		Vector3 startingPos = transform.position;
		Vector3 targetPos = targetObj.transform.position;
		
		while (t < 1)
		{
			currentLerp += EnhancedTime.DeltaTimeScaled;
			
			if(currentLerp > lerpTime)
			{
				currentLerp = lerpTime;
			}
			
			t = currentLerp/lerpTime;
			
			transform.position = new Vector3 (Mathfx.Sinerp (startingPos.x,targetPos.x, t),
			                                  Mathfx.Sinerp (startingPos.y, targetPos.y, t),
			                                  Mathfx.Sinerp (startingPos.z,targetPos.z, t));
			
			yield return null;
		}
		
		if (OnArrived != null)
			OnArrived(targetObj, this);
		
		Destroy (gameObject);
	}
}
