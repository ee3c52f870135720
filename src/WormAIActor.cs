/*
 * Worm enemy actor that registers with ObjectLookup for its lifetime. Activation turns on gravity
 * and pushes the Wander behavior directly. Deactivation turns gravity off and clears all
 * behaviors.
 */
using UnityEngine;

public class WormAIActor : AIActor
{
   
    // Use this for initialization
    void Awake()
    {
        ObjectLookup.manager.RegisterObject(this);
        base.Awake();
    }

    new void OnDestroy()
    {
        ObjectLookup.manager.UnRegisterObject(this);
        base.OnDestroy();
    }

    public void ActivateSelf()
    {
        isActive = true;
        Rigidbody2D.gravityScale = 1;
        AddAIBehavior(new Wander(this));
        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Wander]);
    }

    public void DeactivateSelf()
    {
        isActive = false;
        Rigidbody2D.gravityScale = 0;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviors();

    }

    public override void Update()
    {
        base.Update();
    }

}
