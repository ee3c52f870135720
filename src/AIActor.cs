/*
 * Adds a second, priority-ordered stack of AI behaviors on top of the Actor's state stack and
 * drives both stacks each frame. Behaviors are registered once through AddAIBehavior. They are
 * looked up by type in ValidBehaviors, which the behaviors use to push one another.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIActor : Actor
{

    private StateCollection aiBehaviorCollection;
    private Dictionary<AIBehavior, AIActorBehavior> validBehaviors = new Dictionary<AIBehavior, AIActorBehavior>();

    public bool isActive;

    public AIActor() {

	}

	public override void OnDestroy()
    {
        base.OnDestroy();
    }

	public override void Awake()
	{
        aiBehaviorCollection = new StateCollection();
        base.Awake();
	}

	public override void FixedUpdate()
	{
        aiBehaviorCollection.FixedUpdate();
        base.FixedUpdate();
    }

	public override void Update()
	{
        if (!paused)
        {
            // Behaviors update before states, and both are skipped while paused; FixedUpdate and
            // LateUpdate have no such check.
            aiBehaviorCollection.Update();
            StateCollection.Update();
		}
    }

	public override void LateUpdate()
	{
        aiBehaviorCollection.LateUpdate();
        base.LateUpdate();
    }

    public void PauseAIBehavior(AIBehavior behavior)
    {
        this.validBehaviors[behavior].Pause();
    }

    public AIActorBehavior GetTopAIBehavior()
    {
        return (AIActorBehavior)BehaviorCollection.Peek();
    }

    public void ResumeAIBehavior(AIBehavior behavior)
    {
        this.validBehaviors[behavior].Resume();
    }

    public void AddAIBehavior(AIActorBehavior behavior)
    {
        // Asks for room for index Priority, so a priority-1 behavior sets the size to 2.
        BehaviorCollection.SetArraySize(behavior.Priority + 1);
        // Dictionary.Add throws if a behavior of the same type is already registered.
        validBehaviors.Add(behavior.AIBehaviorType, behavior);
    }

    public void EmptyAllValidBehaviors()
    {
        this.validBehaviors.Clear();
    }

    /// <summary>
    /// Empties the registered behaviors but the one of the given type: the attack a properties
    /// component builds once in Start, which ActivateSelf does not build again.
    /// </summary>
    public void EmptyAllValidBehaviorsBut(AIBehavior kept)
    {
        AIActorBehavior behavior;
        this.validBehaviors.TryGetValue(kept, out behavior);
        EmptyAllValidBehaviors();
        if (behavior != null)
        {
            AddAIBehavior(behavior);
        }
    }

    public Dictionary<AIBehavior, AIActorBehavior> ValidBehaviors
    {
        get { return this.validBehaviors; }
    }

    public StateCollection BehaviorCollection { get { return this.aiBehaviorCollection; } }
}
