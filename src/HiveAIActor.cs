/*
 * The hive's AI actor, registered with the object lookup for its lifetime. Activating turns off
 * gravity and starts the projectile attack. Deactivating clears the behavior stack and empties all
 * valid behaviors.
 */
using UnityEngine;

public class HiveAIActor : AIActor 
{
    public HiveAIActor() { }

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
		if (Rigidbody2D != null)
        {
            Rigidbody2D.gravityScale = 0;
        }
		AddAIBehavior(new HiveProjectileAttack(this, GetComponent<HiveProjectileAttackProperties>()));
        BehaviorCollection.Push(ValidBehaviors[AIBehavior.Projectile]);      
    }

    public void DeactivateSelf()
    {
        isActive = false;
		if(Rigidbody2D != null)
        {
            Rigidbody2D.gravityScale = 0;
        }
        BehaviorCollection.Clear();
        EmptyAllValidBehaviors();
    }
}
