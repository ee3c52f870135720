/*
 * Inspector-set slide attack values; on Start they build a GunterSlideAttack that is registered
 * with the sibling AIActor.
 */
using UnityEngine;

public class GunterSlideAttackProperties : MonoBehaviour 
{
    public float slideSpeed;
    public float damage;
    public Vector2 knockbackVelocity;
    public float stunTime;
    public int bouncesOffWallsBeforeFinish;

	public void Start()
	{
		AIActor actor = GetComponent<AIActor>();
		GunterSlideAttack behavior = new GunterSlideAttack(actor, this);
		actor.AddAIBehavior(behavior);
	}
}
