/*
 * Holds inspector-set charge tuning; Start creates a BananaGuardCharge from the sibling AIActor
 * and registers it, and the charge copies damage and knockback once at construction.
 */
using UnityEngine;

public class BananaGuardChargeProperties : MonoBehaviour
{
    public float chargeDamage;

    public float chargeSpeed;

    public float chargeDamageRange;

    public float maxChargeMoveSpaces;

    public float stunDuration;

    public Vector2 knockbackVelocity;

    //internal anim names
    public string alertAnimation;
    public string chargeAnimation;

    public void Start()
    {
        AIActor actor = GetComponent<AIActor>();
        BananaGuardCharge newCharge = new BananaGuardCharge(actor, this);
        actor.AddAIBehavior(newCharge);
    }
}
