/*
 * Runs the heroine's standing state. Each input pass maps buttons to pushes of other states onto
 * the actor's state collection, and Update pushes Falling when she leaves the ground outside a
 * jump. Climbing needs a ray across her top or bottom edge to hit a Climbable or Ladder layer, no
 * projectile attack in progress, and an elapsed delay that the ClimbDelay message restarts. Enter
 * subscribes to the LumpyPotion and ClimbDelay messages and queues the idle or rage idle
 * animation; Continue also queues it when she stands on an edge.
 */
using System;
using UnityEngine;

public class FlamePrincessIdle : ActorState {


    /// <summary>
    /// Seconds that climbing stays blocked after a ClimbDelay message.
    /// </summary>
    private float overVinesDelay = 0.1f;
    private float overVinesTimer;

    private FlamePrincessActor FPActor;


    public FlamePrincessIdle(Actor actor){
        Priority = 0;
        StateType = ActorStateType.Idle;
        Actor = actor;
        // The cast requires the actor to be a FlamePrincessActor, because enraged is read from it
        // to choose the idle animation.
        FPActor = (FlamePrincessActor)actor;
    }

    public override void ProcessInput(){
        // These checks are independent, so one pass can push several states, such as Jump and Move
        // together.
        if (Controls.ButtonPressed(ControlButton.AButton, true)) {
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
        }
        if(Controls.ButtonPressed(ControlButton.DPadLeft) || Controls.ButtonPressed(ControlButton.DPadRight)){
            // Move is pushed only when it is not already in the collection, so holding a direction
            // does not stack copies.
            if(!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Move])){
                
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
                
            }
        }
        if(Controls.ButtonPressed(ControlButton.BButton, true)){
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.ProjectileAttack]);
        }
        if(Controls.ButtonPressed(ControlButton.CButton, true)){
            // When neither a CandyBomb nor a CandyRocket is held, the C button does nothing.
            if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyBomb){
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBombAttack]);
            }
            else if(BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyRocket){
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyRocket]);
            }
            
        }

        // Up starts a climb on vines at head height and down on vines at foot height; both wait
        // for overVinesTimer and for any projectile attack to finish.
        if(Controls.ButtonPressed(ControlButton.DPadUp, true) && 
            OverVines() && (EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer) && !((FlamePrincessProjectileAttack)Actor.ValidStates[ActorStateType.ProjectileAttack]).IsAttacking){
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
        }
        if(Controls.ButtonPressed(ControlButton.DPadDown, true) && 
            OverVinesBelow() && (EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer) && !((FlamePrincessProjectileAttack)Actor.ValidStates[ActorStateType.ProjectileAttack]).IsAttacking){
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
        }
    }

    public override void Update(){
        // Falling is pushed only once, and not while Jump or LumpyMove is already in the
        // collection or while the state is paused.
        if (!Paused && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Jump]) && 
            Actor.IsFalling() && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Falling]) &&
            !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove])) { 
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Falling]);
        }
    }

    public void BadOverVinesTimer(){
        Debug.Log("Climbing delayed");
        // Climbing is blocked until 0.1 seconds after the frame that received the message.
        overVinesTimer = EnhancedTime.TimeAtBeginningOfFrame + overVinesDelay;
    }

    public void LumpyPotionActivate(){
        if (Actor.gameObject.activeInHierarchy){
            // If LumpyMove is already on top, its timer restarts before it is pushed again.
            if(Actor.StateCollection.Peek() == Actor.ValidStates[ActorStateType.LumpyMove]){
                LumpyMovement lumptm = (LumpyMovement)Actor.ValidStates[ActorStateType.LumpyMove];
                lumptm.ResetTimer();
            }
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LumpyMove]);
        }
    }

    public bool OverVines(){
        // The ray starts at the left edge at head height, taken from the transform position and
        // not the bounds centre, and runs right for the collider's full width, so any overlap
        // across her width counts.
        Vector2 origin = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
        RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
        Debug.DrawRay(origin, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);
        if(hit.collider != null){return true;}
        return false;
    }

    public bool OverVinesBelow(){
        // Same sweep as OverVines, but along the bottom edge.
        Vector2 origin = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
        RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
        Debug.DrawRay(origin, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);
        if(hit.collider != null){return true;}
        return false;
    }

    public override void Enter(){
        Messenger.AddListener("LumpyPotion", LumpyPotionActivate);
        Messenger.AddListener("ClimbDelay", BadOverVinesTimer);
        // No idle animation is queued while she is in the air.
        if(Actor.IsGrounded()){
            if(FPActor.enraged == false){
                Actor.AnimationController.AddToQueue("Idle");
            }else if (FPActor.enraged == true){
                Actor.AnimationController.AddToQueue("RageIdle");
            }
        }
        base.Enter();
    }

    public override void Continue() {
        // Unlike Enter, standing on an edge also queues the idle animation.
        if(Actor.IsGrounded() || Actor.IsEdgeGrounded()){
            
            if(FPActor.enraged == false){
                Actor.AnimationController.AddToQueue("Idle");
            }else if (FPActor.enraged == true){
                Actor.AnimationController.AddToQueue("RageIdle");
            }
        }
        base.Continue();
    }
}
