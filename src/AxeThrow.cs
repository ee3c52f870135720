/*
 * Drives a boss that throws a limited number of axes and counts them back in. Update starts a
 * throw whenever the cooldown has passed and fewer than availableAxes have been thrown. The throw
 * animation's frame callback spawns the axe, and its completion callback restarts the cooldown.
 * Returned axes are counted through ReceiveAxe, and the behavior removes itself once both the
 * thrown and the received counts reach the limit. axesHeld starts at two and picks the throw and
 * catch animation variants.
 */
using UnityEngine;
using System.Collections.Generic;

public class AxeThrow : AIActorBehavior
{
    private BigSkeletonAIActor BiggyActor;

    private AxeThrowProperties properties;

    private Vector3 previousPosition;

    private GameObject axeObj;

    private bool attacking;

    private float axeThrowTimer;

    private int receivedAxes;

    private int thrownAxes;

    /// <summary>
    /// Drops by one on each throw and rises by one on each catch. 2 selects Throw1, 1 selects
    /// Throw2 or Catch2, and 0 selects Catch1.
    /// </summary>
    private int axesHeld;

    private bool allowExit;

    private bool detectingAxes;

    public bool catchingAxe;

    private string currentAttackAnimation = "Throw1";

    private string currentCatchAnimation;

    /// <summary>
    /// True from StartAttack until the throw animation completes. It keeps the animation handlers
    /// from being attached twice for one throw.
    /// </summary>
    private bool attackQueued;

    private bool allowCheckingIfAxesAlive;

    private List<GameObject> axes = new List<GameObject>();

    /// <summary>
    /// Fixed two-slot buffer for the non-allocating overlap query, so at most two axes are examined
    /// per call.
    /// </summary>
    private Collider2D[] axeHits = new Collider2D[2];

    public AxeThrow(AIActor actor, AxeThrowProperties newProperties)
    {
        Priority = 2;
        AIBehaviorType = AIBehavior.Projectile;
        Actor = actor;
        AIActor = actor;
        BiggyActor = (BigSkeletonAIActor)actor;
        properties = newProperties;
        // Loaded once per behavior and cloned on every throw.
        axeObj = (GameObject)Resources.Load("Prefabs/Characters/NPC/BigSkeletonAxe");
        previousPosition = BiggyActor.transform.position;
    }

    public override void Enter()
    {
        receivedAxes = 0;
        thrownAxes = 0;
        // Enter resets the counters, so each entry starts a fresh volley with both axes in hand.
        axesHeld = 2;
        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        // The cooldown end is set when the previous throw animation completes. It starts at 0, so
        // the first throw can begin on the first Update.
        if (EnhancedTime.TimeAtBeginningOfFrame > axeThrowTimer && !attacking && thrownAxes < properties.availableAxes)
        {
            attacking = true;
            StartAttack();
        }
        // The behavior ends only when every axe has been both thrown and received. For example,
        // with availableAxes 2 it stays until thrownAxes and receivedAxes are both 2.
        if(receivedAxes >= properties.availableAxes && thrownAxes >= properties.availableAxes)
        {
            allowExit = false;
            AIActor.BehaviorCollection.Remove(this);
        }
        base.Update();
    }

    private void StartAttack()
    {
        // With zero axes held neither branch runs, and the previously chosen animation name is
        // replayed.
        if (axesHeld == 2)
        {
            Audio.PlaySoundEffect("sfx_npc_bigskeleton_throw1");
            currentAttackAnimation = "Throw1";
        }
        else if (axesHeld == 1)
        {
            Audio.PlaySoundEffect("sfx_npc_bigskeleton_throw2");
            currentAttackAnimation = "Throw2";
        }
        detectingAxes = true;
        Actor.AnimationController.Play(currentAttackAnimation, true, true, true);
        if (!attackQueued)
        {
            // Both handlers are fetched by clip name, so they attach to whichever of Throw1 or
            // Throw2 was just chosen.
            Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnEnterFrame += AttackAnimationOnEnterFrame;
            Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnComplete += AttackAnimationOnComplete;
        }
        attackQueued = true;
    }

    private void AttackAnimationOnEnterFrame(int obj)
    {
        if (obj == 21)
        {
            // Unsubscribing with a new delegate works because delegates compare equal by target
            // and method. Unhooking first means one axe spawns per throw.
            Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
            ThrowAxe();
        }
    }

    private void AttackAnimationOnComplete(AfterEffectAnimation obj)
    {
        // Holds the pose with the looping variant of the same clip, e.g. Throw1Loop after Throw1.
        Actor.AnimationController.Play(currentAttackAnimation + "Loop", false, true, false);
        Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnComplete -= AttackAnimationOnComplete;
        attackQueued = false;
        attacking = false;
        // The next throw may start throwDelay seconds after this animation ends, not after it
        // started.
        axeThrowTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.throwDelay;
    }

    private void ThrowAxe()
    {
        // Mirrors the spawn point to the facing side. For example, a local x of 0.8 with facing -1
        // becomes -0.8, so the axe appears on the left.
        properties.axeSpawnPoint.SetLocalX(Mathf.Abs(properties.axeSpawnPoint.localPosition.x) * Actor.GetFacing());
        GameObject axeObject = (GameObject)Object.Instantiate(axeObj, properties.axeSpawnPoint.position, Actor.transform.rotation);
        axeObject.SetActive(true);
        SkeletonAxe axeScript = axeObject.GetComponent<SkeletonAxe>();
        axeScript.InitializeAxe(properties, Actor.GetFacing(), BiggyActor);
        thrownAxes++;
        axesHeld--;
        axes.Add(axeObj);
    }

    /// <summary>
    /// Counts one returned axe. Both counters rise even when the object is not in the list.
    /// </summary>
    public void ReceiveAxe(GameObject axeObj)
    {
        if (axes.Contains(axeObj))
        {
            axes.Remove(axeObj);
        }
        receivedAxes++;
        axesHeld++;
    }

    private void DetectNearbyAxesToBeReceived()
    {
        // The box spans the collider's height and reaches three collider widths past each side.
        // For a collider 2 units wide, that is 6 units beyond each edge.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x - Actor.Collider2D.bounds.size.x * 3, 
            Actor.Collider2D.bounds.max.y);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x + Actor.Collider2D.bounds.size.x * 3,
            Actor.Collider2D.bounds.min.y);
        Debug.DrawLine(topLeft, bottomRight, Color.cyan);
        Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, axeHits, LayerMask.GetMask("Interactable"));

        // Slots the query did not fill are null and are skipped below.
        foreach(Collider2D hit in axeHits)
        {

            if(hit != null)
            {
                SkeletonAxe collidingAxe = hit.gameObject.GetComponent<SkeletonAxe>();
                if (collidingAxe == null)
                    continue;
                // Axes thrown by another skeleton are ignored.
                if (collidingAxe.parentSkeleton != BiggyActor)
                    continue;

                // An axe counts as returning when it is left of the skeleton moving right (+1), or
                // right of it moving left (-1).
                if (collidingAxe.transform.position.x < Actor.transform.position.x && collidingAxe.MoveDirection == 1 ||
                    collidingAxe.transform.position.x > Actor.transform.position.x && collidingAxe.MoveDirection == -1)
                {
                    catchingAxe = true;
                    // Catch2 plays with one axe already in hand and Catch1 with none. With two
                    // held, the previous catch name is reused.
                    if(axesHeld == 1)
                    {
                        currentCatchAnimation = "Catch2";
                    }
                    else if(axesHeld == 0)
                    {
                        currentCatchAnimation = "Catch1";
                    }
                    // Subscribes only when the catch clip is not already playing, so repeated
                    // detections during one catch add a single handler.
                    if(!Actor.AnimationController.IsClipPlaying(currentCatchAnimation))
                    {
                        Actor.AnimationController.GetClipByName(currentCatchAnimation).anim.OnComplete += CatchAnimationFinished;
                    }
                    Actor.AnimationController.Play(currentCatchAnimation, false, true, true);
                }
                if(catchingAxe == true)
                {
                    // Turns the skeleton to face the incoming axe before it arrives.
                    if (collidingAxe.transform.position.x < Actor.transform.position.x && collidingAxe.MoveDirection == 1)
                    {
                        Actor.SetFacingLeft();
                        continue;
                    }
                }
                if (catchingAxe == true)
                {
                    if (collidingAxe.transform.position.x > Actor.transform.position.x && collidingAxe.MoveDirection == -1)
                    {
                        Actor.SetFacingRight();
                        continue;
                    }
                }                
            }
        }
        // The non-allocating query writes only the results it finds, so stale colliders from an
        // earlier call would otherwise stay in the buffer.
        for(int i = 0; i < axeHits.Length; i++)
        {
            axeHits[i] = null;
        }
    }

    private void CatchAnimationFinished(AfterEffectAnimation obj)
    {
        catchingAxe = false;
        Actor.AnimationController.GetClipByName(currentCatchAnimation).anim.OnComplete -= CatchAnimationFinished;
        // After Catch2 both axes are back in hand, so the skeleton idles. After Catch1 it holds
        // the Catch1 loop pose.
        if (currentCatchAnimation == "Catch2")
        {
            Actor.AnimationController.Play("Idle", true, true, true);
        }
        else if(currentCatchAnimation == "Catch1")
        {
            Actor.AnimationController.Play("Catch1Loop", true, true, true);
        }

        // attackQueued is cleared only when a throw completes, so a throw still in progress when
        // the catch ended is restarted. Clearing the flag first lets StartAttack attach its
        // handlers again.
        if(attackQueued)
        {
            Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnEnterFrame -= AttackAnimationOnEnterFrame;
            Actor.AnimationController.GetClipByName(currentAttackAnimation).anim.OnComplete -= AttackAnimationOnComplete;
            attackQueued = false;
            StartAttack();
        }
        if (receivedAxes >= properties.availableAxes)
        {
            allowExit = true;
        }
    }
}
