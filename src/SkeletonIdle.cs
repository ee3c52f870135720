/*
 * Base-priority brain for the skeleton, run as a small mode machine in ProcessInput. Doing nothing
 * pushes the Wander behavior. Wandering scans ahead for the player and switches to RunAt. Running
 * speeds up the run animation and triggers the melee state once the player is close. Attacking
 * waits for that state to go away before wandering again. Falling pauses the cycle and being hurt
 * resets it.
 */
using UnityEngine;

public class SkeletonIdle : ActorState 
{
    private SkeletonAIActor skeleActor;
    private AIActor ai;
    private ReactToDamage reactToDamage;

    private bool isWandering, isRunning, isAttacking;

    private Vector2 direction = Vector2.zero;

    public SkeletonIdle(AIActor actor)
    {
        Priority = 0;
        StateType = ActorStateType.Idle;
        Actor = actor;

        ai = actor;
        skeleActor = (SkeletonAIActor)actor;
        // Registers both behaviors here, so the later pushes by AIBehavior key find them in
        // ValidBehaviors.
        ai.AddAIBehavior(new Wander(ai));
        ai.AddAIBehavior(new RunAt(ai));
                        
        // Looked up once; the hurt check in ProcessInput relies on this component being present.
        reactToDamage = Actor.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                
    }

    public override void ProcessInput()
    {
        if (Actor.IsFalling())
            return;

        // Clearing all three flags sends the next unhurt frame through WhileDoingNothing, which
        // restarts with Wander.
        if (reactToDamage.IsHurt)
        {
            isWandering = false;
            isAttacking = false;
            isRunning = false;
            return;
        }

        if (isWandering)
        {
            WhileWandering();
        }
        else if (isRunning)
        {
            WhileRunning();
        }
        else if (isAttacking)
        {
            WhileAttacking();
        }
        else
        {
            WhileDoingNothing();
        }
    }

    private void WhileDoingNothing()
    {
        isWandering = true;
        ai.BehaviorCollection.Push(ai.ValidBehaviors[AIBehavior.Wander]);
    }

    private void WhileWandering()
    {
        Actor.AnimationController.GetClipByName("Run").anim.timeScale = 1.0f;
        // A facing other than 1 or -1 keeps the previous direction.
        if(ai.GetFacing() == 1)
            direction = Vector2.right;
        else if(ai.GetFacing() == -1)
            direction = -Vector2.right;

        // While both the CampaignGameStart and StoryModeIntro managers exist, the skeleton only
        // wanders and never looks for the player.
        if(CampaignGameStart.manager != null && StoryModeIntro.manager != null)
            return;
        // A thin box two units tall is swept forward up to forwardPlayerDetectionRange (5 units by
        // default) and hits only the Player layer.
        RaycastHit2D hit = Physics2D.BoxCast(Actor.Transform.position, new Vector2(0.1f, 2.0f), 
            0.0f, direction, skeleActor.forwardPlayerDetectionRange, 1 << LayerMask.NameToLayer("Player"));
        Debug.DrawRay(Actor.Transform.position, direction * skeleActor.forwardPlayerDetectionRange, Color.yellow);
        if(hit.collider != null)
        {
            isWandering = false;
            isRunning = true;
            ai.BehaviorCollection.Push(ai.ValidBehaviors[AIBehavior.RunAt]);
            
        }
        

    }

    private void WhileRunning()
    {
        switch(Actor.GetFacing())
        {
            case 1: direction = Vector2.right; break;
            case -1: direction = -Vector2.right; break;
        }
        // Plays the run clip faster while charging; WhileWandering sets it back to 1.
        Actor.AnimationController.GetClipByName("Run").anim.timeScale = skeleActor.dashSpeedMultiplier;
        // The chase gives up once the player is more than 5 units ahead; this fixed reach does not
        // depend on forwardPlayerDetectionRange.
        RaycastHit2D hit = Physics2D.BoxCast(Actor.Transform.position, new Vector2(0.1f, 2.0f), 0.0f, direction, 
            5, 1 << LayerMask.NameToLayer("Player"));
        Debug.DrawRay(Actor.Transform.position, direction * 5, Color.yellow);
        if(hit.collider == null)
        {
            isRunning = false;
            isWandering = true;
            ai.BehaviorCollection.Push(ai.ValidBehaviors[AIBehavior.Wander]);
            return;
        }

        // A taller box with a 1.25 unit reach decides the strike. Move is removed so the skeleton
        // stops, RunAt is dropped, and the priority 3 attack is pushed above this state.
        hit = Physics2D.BoxCast(Actor.Transform.position, new Vector2(0.1f, 3.0f), 0.0f, direction,
            1.25f, LayerMask.GetMask("Player"));
        Debug.DrawRay(Actor.transform.position, direction * 1.25f, Color.blue);
        if( hit.collider != null)
        {
            isRunning = false;
            isAttacking = true;
            Debug.DrawRay(Actor.transform.position, direction * 1.25f, Color.red, 10);
            Actor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
            ai.BehaviorCollection.Remove(ai.ValidBehaviors[AIBehavior.RunAt]);
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.MeleeAttackSingle]);
           
            return;
        }
    }

    private void WhileAttacking()
    {
        // SkeletonAttack removes itself when its clip ends; only then does the skeleton resume
        // wandering.
        if(Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.MeleeAttackSingle]) == false)
        {
            isAttacking = false;
            isWandering = true;
            ai.BehaviorCollection.Push(ai.ValidBehaviors[AIBehavior.Wander]);
        }
    }

    /// <summary>
    /// Entering always restarts from the doing-nothing mode, which pushes Wander on the next input
    /// frame.
    /// </summary>
    public override void Enter()
    {
        isWandering = false;
        isRunning = false;
        isAttacking = false;

        base.Enter();
    }

    public override void Continue()
    {
        base.Continue();
    }
}
