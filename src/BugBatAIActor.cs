/*
 * Bug bat enemy actor that is registered with the object lookup while it exists. ActivateSelf adds
 * and starts an idle behaviour that watches a spacesToDetect area, and DeactivateSelf clears every
 * behaviour but the attack; gravity stays off in both cases.
 */
using UnityEngine;

public class BugBatAIActor : AIActor {

    public Vector2 spacesToDetect;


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
        Rigidbody2D.gravityScale = 0.0f;           // We want this bug bat to swarm so no gravity

        AddAIBehavior(new BugBatIdle(this, spacesToDetect));

        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Idle]);
    }

    public void DeactivateSelf() {

        isActive = false;
        Rigidbody2D.gravityScale = 0.0f; 
        BehaviorCollection.Clear();
        EmptyAllValidBehaviorsBut(AIBehavior.BugBatAttack);                     
        
    }
}
