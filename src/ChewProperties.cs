/*
 * Inspector settings for the chew attack. Awake copies the interval into damageInterval and
 * registers a LemongrabChew state, built from these settings, on the same AIActor.
 */
using UnityEngine;

public class ChewProperties : MonoBehaviour
{
	[SerializeField] private float atThisIntervalInSeconds;
	public float chewDuration;
	public float damageDealtPerChew;
	public float chewDurationReduction;
	
	[HideInInspector]
	public float damageInterval;
	
	public void Awake()
	{
		damageInterval = atThisIntervalInSeconds;
		AIActor myActor = GetComponent<AIActor>();
		LemongrabChew chew = new LemongrabChew(myActor, this);
		myActor.AddState(chew);
	}
}
