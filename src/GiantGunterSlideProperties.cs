/*
 * Holds slide tuning values set on the component; on Start it builds a GiantGunterSlideAttack from
 * them and adds it to the AIActor.
 */
using UnityEngine;

public class GiantGunterSlideProperties : MonoBehaviour {
    public float slideSpeed;
    public float damage;
    public float stunDuration;
    public Vector2 knockbackVelocity;

    public int numberOfBouncesBeforeStop;

	public void Start()
	{
        AIActor actor = GetComponent<AIActor>();
        GiantGunterSlideAttack cutter = new GiantGunterSlideAttack(actor, this);
        actor.AddAIBehavior(cutter);
    }
}
