/*
 * Plays the idle animation and, on each input pass, looks for the player in a box centred on the
 * cupcake. A hit turns the actor toward the player, sets BugBatAttack's attackDirection to that
 * side and pushes the BugBatAttack behaviour. The actor's ValidBehaviors must therefore hold a
 * BugBatAttack entry, since the lookup and cast run on every detection.
 */
using UnityEngine;

public class CupcakeIdle : AIActorBehavior {

    private Vector2 spacesToDetect;
    private int direction;

    public CupcakeIdle(AIActor actor, Vector2 spacesToDetect){
        Priority = 0;
        AIBehaviorType = AIBehavior.Idle;
        Actor = actor;
        AIActor = actor;
        this.spacesToDetect = spacesToDetect;

    }

    public override void Enter(){
        Actor.AnimationController.Play("Idle");
        direction = Actor.GetFacing();
        base.Enter();
    }

    public override void ProcessInput(){
        // Detection and turning still happen while Staged is set; only the push is skipped.
        if(CheckPlayerDetection() && !Staged){
            Debug.Log("Player detected and bug bat attack pushed.");
            AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.BugBatAttack]);
        }
        base.ProcessInput();
    }

    private bool CheckPlayerDetection(){
        // spacesToDetect (4,2) spans 2 tiles to each side of the collider centre and 1 tile above
        // and below it.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x - (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.center.y + (spacesToDetect.y * Game.TILE_SIZE) / 2f);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.center.y - (spacesToDetect.y * Game.TILE_SIZE) / 2f);
        Debug.DrawLine(topLeft, bottomRight, Color.magenta);
        Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Player"));
        if(hit != null){
            // A player at exactly the same x counts as left.
            if(hit.transform.position.x <= Actor.transform.position.x){
                ((BugBatAttack)AIActor.ValidBehaviors[AIBehavior.BugBatAttack]).attackDirection = -1;
                AIActor.SetFacingLeft();
            }else if(hit.transform.position.x > Actor.transform.position.x){
                ((BugBatAttack)AIActor.ValidBehaviors[AIBehavior.BugBatAttack]).attackDirection = 1;
                AIActor.SetFacingRight();
            }
            return true;
        }
        return false;
    }
}
