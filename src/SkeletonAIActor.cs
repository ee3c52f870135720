/*
 * Skeleton enemy actor that registers with ObjectLookup for its lifetime and is switched on and
 * off from outside. Activation enables gravity and starts the SkeletonIdle state. Deactivation
 * removes gravity and clears its behaviors.
 */
using UnityEngine; 

public class SkeletonAIActor : AIActor {

    public float forwardPlayerDetectionRange = 5.0f;
    public float dashSpeedMultiplier;
	// Use this for initialization

	void Awake () 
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
        AddState(new SkeletonIdle(this));
        StateCollection.Push(ValidStates[ActorStateType.Idle]);
    }

    public void DeactivateSelf()
    {
        isActive = false;
        Rigidbody2D.gravityScale = 0;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviors();

    }
	
	public override void Update () 
    {
		base.Update();
	}

}
