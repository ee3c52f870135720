/*
 * Adds an owning AIActor and an AIBehavior key to ActorState, so AI behaviors run on the same
 * state machinery.
 */
using UnityEngine;

/**
 * An AIActorBehavior is similar to an ActorState, except that it
 * is the state an Enemy Actor, and not a Character can find itself in.
 * Ex. AIBehavior.Wander
 */
public abstract class AIActorBehavior : ActorState
{
              
    public AIActor AIActor
    {
        get;
        set;
    }
    
    public AIBehavior AIBehaviorType
    {
        get;
        set;
    }
}
