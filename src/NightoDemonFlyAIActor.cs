/// <summary>
/// Flying enemy actor that on Start turns off gravity, caches its damage reaction component and
/// registers move and attack behaviors. Each frame it pushes the Chase behavior whenever it is not
/// hurt and Chase is missing from the behavior collection. DeactivateSelf clears both the active
/// and the valid behaviors.
/// </summary>
public class NightoDemonFlyAIActor : AIActor
{
    NightoDemonFlyReactToDamage reactToDamage;
    
    void Start()
    {
        ActivateSelf();
    }

    public void ActivateSelf()
    {
        isActive = true;
        Rigidbody2D.gravityScale = 0;
        reactToDamage = (NightoDemonFlyReactToDamage)GetComponent(typeof(ReactToDamage));
        AddAIBehavior(new NightoDemonFlyMove(this));
        AddAIBehavior(new NightoDemonFlyAttack(this));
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
        if (!reactToDamage.IsHurt && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Chase])) {
            BehaviorCollection.Push(ValidBehaviors[AIBehavior.Chase]);
        }
        
        base.Update();

    }
}
