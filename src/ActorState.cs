/*
 * Defines the state base class, a do-nothing null state, and StateCollection, the priority stack
 * an actor runs its states on. StateCollection keeps at most one state per priority in an array
 * indexed by priority. The highest filled slot is the active one: it gets Enter when pushed, Stage
 * when covered and Continue when uncovered. The per-frame methods walk every filled slot from
 * highest to lowest, so lower states keep running under the active one. SetArraySize must make
 * room for the highest priority before any push.
 */
using UnityEngine;

/**
 * This is an Abstract base class for every class that declares a StateType. A StateType
 * is merely a enum that contains a list of similar actions for units, i.e. "Attack Vertical" for 
 * attack up and down. We wrap these enums in classes to make it easier to inherit and extend its functionality.
 * 
 */
public abstract class ActorState
{

    public ActorState()
    {
    }

    public int Priority
    {
        get; set;
    }

    public Actor Actor
    {
        get;set;
    }

    public bool Staged
    {
        get; set;
    }
    
    public ActorStateType StateType
    {
        get;set;
    }

    /// <summary>
    /// Changed only by Pause and Resume or by subclasses.
    /// </summary>
    public bool Paused
    {
        get;
        protected set;
    }

    public virtual void ProcessInput()
    {
    }

    public virtual void OnGUI()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void Enter()
    {
    }

    public virtual void Exit()
    {
    }

    /// <summary>
    /// StateCollection calls this when the state above is removed and this one becomes active
    /// again.
    /// </summary>
    public virtual void Continue()
    {
        Staged = false;
    }

    /// <summary>
    /// StateCollection calls this when a higher-priority state is pushed over this one.
    /// </summary>
    public virtual void Stage()
    {
        Staged = true;
    }

    public virtual void Pause()
    {
        Paused = true;
    }

    public virtual void Resume()
    {
        Paused = false;
    }
    
}

/**
 * Null pattern Class.
 */ 
public class NullUnitState : ActorState
{
    public NullUnitState()
    {
       
    }

    public override void OnGUI()
    {
    }

    public override void FixedUpdate()
    {
       
    }
    public override void Update()
    {

    }
    public override void LateUpdate()
    {
    }


    public override void Enter()
    {
    }

    public override void Exit()
    {
    }
}

/**
 * The StateCollection exists for the Actor, and designates what state the Actor should be in
 * based on the order of these states in the Collections. 
 */
public class StateCollection
{
    /// <summary>
    /// Priority of the active state, or -1 when the collection is empty.
    /// </summary>
    private int lastPriorityIndex = -1;

    private ActorState[] unitStates = new ActorState[0]; // unit states can not be changed to List<> because the indices of the array matter, and can not be compromised.

    public StateCollection()
    {
        lastPriorityIndex = -1;
    }

    /// <summary>
    /// Unlike ClearExceptPriority0, this drops states without calling Exit.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < unitStates.Length; i++)
        {
            unitStates[i] = null;
        }

        lastPriorityIndex = -1;
    }

    public void ClearExceptPriority0()
    {
        // Exits every state above priority 0, highest first, and makes slot 0 the active one.
        for (int i = unitStates.Length - 1; i > 0; i--)
        {
            if (unitStates[i] != null)
            {
                unitStates[i].Exit();
                unitStates[i] = null;
            }
        }

        if (lastPriorityIndex > 0 && unitStates[0] != null)
        {
            unitStates[0].Continue();
        }
        lastPriorityIndex = 0;
    }

    public bool Contains(ActorState state)
    {
        // Checks only whether the slot at that priority is filled, so any other state with the
        // same priority also counts.
        if (unitStates[state.Priority] == null)
        {
            return false;
        }

        return true;
    }

    public bool Contains(ActorStateType stateType)
    {
        for (int i = 0; i < unitStates.Length; i++)
        {
            if (unitStates[i] != null && unitStates[i].StateType == stateType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the array's capacity, not the number of filled slots.
    /// </summary>
    public int Count()
    {
        return unitStates.Length;
    }

    public void SetArraySize(int length)
    {
        // Only grows the array; existing states keep their priority indices and smaller lengths
        // are ignored.
        if (length > unitStates.Length)
        {
            var temp = new System.Collections.Generic.List<ActorState>(unitStates);
            unitStates = new ActorState[length];

            for (int i = 0; i < temp.Count; i++)
            {
                unitStates[i] = temp[i];
            }
        }
    }

    public ActorState[] AllocatedStates
    {
        get
        {
            return unitStates;
        }
    }

    public int LastPriority
    {
        get { return lastPriorityIndex; }
        set { lastPriorityIndex = value; }
    }

    private int LastIndex
    {
        get { return unitStates.Length - 1; }
    }

    public ActorState Peek()
    {
        if (unitStates.Length == 0)
        {
            return null; //Do not return NullState. This can create an infinite loop, since some other class could check this result for null and then perform Pop() if its null.
        }

        ActorState state = null;
        // Keeps the last non-null item, so it returns the highest-priority state, or null when
        // every slot is empty.
        for (int i = 0; i < LastIndex + 1; i++)
        {
            var item = unitStates[i];
            if (item != null)
            {
                state = item;
            }
        }
        return state;
    }

    public void Push(ActorState state)
    {
        // Pushing the state already in its slot does nothing, so repeated pushes don't enter it
        // again.
        if (unitStates[state.Priority] == state)
        {
            return;
        }

        // A different state at the same priority is exited and replaced.
        if (unitStates[state.Priority] != null)
        {
            unitStates[state.Priority].Exit();
        }
        unitStates[state.Priority] = state; 

        // A state pushed below the active one is stored but not entered. Example: with Idle active
        // at 0, pushing an attack at 3 stages Idle, enters the attack and makes 3 active.
        if (lastPriorityIndex <= state.Priority)
        {
            if (lastPriorityIndex != -1 && lastPriorityIndex != state.Priority)
            {
                unitStates[lastPriorityIndex].Stage();
            }
            lastPriorityIndex = state.Priority;
            state.Enter();
        }
    }

    public void Remove(ActorState state)
    {
        // Exit runs and the slot is cleared whether or not this state held it.
        state.Exit();
        unitStates[state.Priority] = null;

        // Removing the active state passes control to the highest remaining slot, e.g. removing
        // the attack at 3 continues Idle at 0; with no slot left, the collection becomes empty.
        if (lastPriorityIndex == state.Priority)
        {
            for (int i = unitStates.Length - 1; i >= 0; i--)
            {
                if (unitStates[i] != null)
                {
                    lastPriorityIndex = unitStates[i].Priority;
                    unitStates[i].Continue();
                    return;
                }
            }
            lastPriorityIndex = -1;
        }
    }

    public void OnGUI()
    {
        for (int i = unitStates.Length - 1; i >= 0; i--)
        {
            if (unitStates[i] != null)
            {
                unitStates[i].OnGUI();
            }
        }
    }

    public void FixedUpdate()
    {
        for (int i = unitStates.Length - 1; i >= 0; i--)
        {
            if (unitStates[i] != null)
            {
                unitStates[i].FixedUpdate();
            }
        }
    }

    public void Update()
    {
        for (int i = unitStates.Length - 1; i >= 0; i--)
        {
            // ProcessInput is skipped while the actor's input is paused or the actor is paused,
            // but Update still runs; the second null check covers a state that removed itself
            // during ProcessInput.
            if (  unitStates[i] != null && !unitStates[i].Actor.PauseInput
                && !unitStates[i].Actor.paused)
            {
                unitStates[i].ProcessInput();
            }
            
            if (unitStates[i] != null)
            {
                unitStates[i].Update();
            }
        }
    }

    public void LateUpdate()
    {
        for (int i = unitStates.Length - 1; i >= 0; i--)
        {
            if(unitStates[i] != null)
            {
                unitStates[i].LateUpdate();
            }
        }
    }

}
