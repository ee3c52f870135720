/*
 * Banana guard enemy actor that is registered with the object lookup while it exists. It stays
 * inert until ActivateSelf turns on gravity, adds and starts a patrol behaviour, and finds its
 * spear contact-damage child. Attacks are rate-limited: AttackExecuted clears attackAvailable and
 * schedules the next attack, and Update raises it again once attackDelay has passed. The spear
 * methods rely on ActivateSelf having found the child first.
 */
using UnityEngine;

public class BananaGuardAIActor : AIActor {

    public int spacesToPatrol;
    public Transform playerRef;
    public float attackDelay;
    private float attackDelayTimer;
    private bool attackTimerOver;
    [HideInInspector] public bool attackAvailable;

    private GameObject spearContactDamage;

private void Awake()
{

    ObjectLookup.manager.RegisterObject(this);
    base.Awake();
}
    private void OnDestroy()
    {
        ObjectLookup.manager.UnRegisterObject(this);
        base.OnDestroy();
    }
    public void ActivateSelf() {

        isActive = true;
        Rigidbody2D.gravityScale = 1.0f;
        AddAIBehavior(new BananaGuardPatrol(this, spacesToPatrol));

        spearContactDamage = transform.FindChild("SpearContactDamage").gameObject;

        BehaviorCollection.Push(ValidBehaviors[AIBehavior.GuardPatrol]);
    }

    public void DeactivateSelf() {
        isActive = false;
        Rigidbody2D.gravityScale = 0.0f;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviorsBut(AIBehavior.BananaGuardCharge);
    }



    public override void Update()
    {
        if (isActive) {
            if (EnhancedTime.TimeAtBeginningOfFrame > attackDelayTimer && !attackTimerOver) {
                attackTimerOver = true;
                attackAvailable = true;
            }
        }
        
        base.Update();
    }

    public void AttackExecuted() {
        // For example, an attackDelay of 2 at time 10 makes attacks available again after 12.
        attackDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;
        attackTimerOver = false;
        attackAvailable = false;
    }

    public void ActivateSpearContactDamage() {
        spearContactDamage.SetActive(true);
    }

    public void DeactivateSpearContactDamage() {
        spearContactDamage.SetActive(false);
    }
}
