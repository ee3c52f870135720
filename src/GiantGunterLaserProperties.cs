/*
 * Holds the laser's tuning values. In Start it builds a GiantGunterLaserAttack from them and
 * registers it on the AIActor of the same object, so that attack is available only after this
 * Start has run.
 */
using UnityEngine;

public class GiantGunterLaserProperties : MonoBehaviour {
	
	public float damage;
	public float stunDuration;
	public Vector2 knockbackVelocity;
	public float laserMaxWidth;
	public float laserMaxHeight;
	public float laserDuration;
	public float delayBeforeLaserBeginsDealingDamage;
	public GameObject laserProtoype;
	
	public void Start()
	{
		AIActor actor = GetComponent<AIActor> ();
		GiantGunterLaserAttack laserAttack = new GiantGunterLaserAttack (actor, this);
		actor.AddAIBehavior (laserAttack);
	}
}
