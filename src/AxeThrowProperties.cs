/*
 * Holds inspector-set tuning for the axe throw; Start builds an AxeThrow from the sibling AIActor
 * and these values and registers it with that actor.
 */
using UnityEngine;

public class AxeThrowProperties : MonoBehaviour
{

    public Transform axeSpawnPoint;

    public int availableAxes;

    public float damage;

    public float stunDuration;

    public Vector2 knockbackVelocity;

    public float projectileSpeed;

    public bool allowBoomerang;

    public float boomerangFlipDelay;

    public float boomerangReturnSpeed;

    public float boomerangRange;

    public bool returnBoomrangToThrower;

    public float throwDelay;

    public Vector2 detectionRange;

    public void Start()
    {
        AIActor actor = GetComponent<AIActor>();
        AxeThrow newThrow = new AxeThrow(actor, this);
        actor.AddAIBehavior(newThrow);
    }
}
