/*
 * Inspector settings for the dash attack: warning time, speed, wall bounces, chomp range and
 * damage, and animation names. Awake registers a LemongrabDash state built from them on the same
 * AIActor.
 */
using UnityEngine;

public class DashProperties : MonoBehaviour 
{
	public float warningDuration = 1.125f;
	public float dashSpeed;
	public int startingWallBounces = 1;
	public int maxWallBounces = 3;
	public float chompRange = 4.0f;
	public float chompDamage = 1.0f;
	public float cameraShakeStrengthWhileScreaming;
	public string warningAnimation;
	public string dashAnimation;
	public string dashChompAnimation;

	public void Awake()
	{
		AIActor myActor = GetComponent<AIActor>();
		LemongrabDash dash = new LemongrabDash(myActor, this);
		myActor.AddState(dash);
	}
}
