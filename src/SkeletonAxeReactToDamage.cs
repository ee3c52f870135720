/*
 * Reacts to hits on a skeleton's axe by passing it the attack direction as its new move direction.
 * Bounce damage and directionless hits are ignored.
 */
using UnityEngine;

public class SkeletonAxeReactToDamage : MonoBehaviour, ReactToDamage {

    public bool hurt = false;
    private SkeletonAxe axeObj;
    private bool isAlive = true;

    public void Start()
    {
        axeObj = GetComponent<SkeletonAxe>();
    }

    public void React(DamageEventArgs args)
    {
        if ( args.DamageType != DamageEventArgs.DamageTypes.BounceDamage
            && args.AttackDirection != 0 )
        {

            axeObj.SetMoveDirection((int)(args.AttackDirection));

        }
    }

    public bool IsHurt
    {
        get
        {
            return hurt;
        }
        set { hurt = value; }
    }
}
