/*
 * Enemy actor with an attack cooldown. It is registered with ObjectLookup from Awake until
 * OnDestroy. ActivateSelf turns on gravity and a wander behavior, and DeactivateSelf zeroes
 * gravity and drops all behaviors but the slide attack. AttackExecuted restarts the cooldown, and
 * Update sets attackTimerOver once the cooldown runs out.
 */
using UnityEngine;

public class GunterAIActor : AIActor
{
    //For the Attack
    public float attackDelay;
    private float attackDelayTimer;
    public bool attackTimerOver;


    //Slide attack initialization
    [HideInInspector]
    public bool slideJumping;


    void Awake()
    {
        ObjectLookup.manager.RegisterObject(this);

        base.Awake();
    }

    void OnDestroy()
    {
        ObjectLookup.manager.UnRegisterObject(this);

        base.OnDestroy();
    }

    public void ActivateSelf()
    {
        isActive = true;

        Rigidbody2D.gravityScale = 1f;

        AddAIBehavior(new GunterWander(this));
        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Wander]);



        slideJumping = false;
    }

    public void DeactivateSelf()
    {
        isActive = false;

        Rigidbody2D.gravityScale = 0f;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviorsBut(AIBehavior.GunterSlide);
    }

    public override void Update()
    {
        // With attackDelay 2 and an attack at time 10, the flag turns true on the first active
        // frame after 12. The timer starts at 0, so the first active frame already finds it over.
        if (isActive && !attackTimerOver && Time.time > attackDelayTimer)
        {
            attackTimerOver = true;
        }

        base.Update();
    }

    public void AttackExecuted()
    {
        attackTimerOver = false;
        attackDelayTimer = Time.time + attackDelay;
    }
}
