/*
 * Keeps a bat hovering in place and scans a box hanging below it on each input pass. When the
 * player is inside the box, it turns the bat toward them, sets BugBatAttack's attackDirection to
 * that side and pushes the BugBatAttack behaviour. Enter must run first so that gravity is off and
 * the bat holds its height.
 */
using UnityEngine;

public class BugBatIdle : AIActorBehavior {

    private Vector2 spacesToDetect;
    private int direction;

    public BugBatIdle(AIActor actor, Vector2 spacesToDetect){
        Priority = 0;
        AIBehaviorType = AIBehavior.Idle;
        Actor = actor;
        AIActor = actor;
        this.spacesToDetect = spacesToDetect;

    }

    public override void Enter(){
        // Zero gravity keeps the bat at its current height while it idles.
        Actor.Rigidbody2D.gravityScale = 0f;
        if(Actor.AnimationController){
            Actor.AnimationController.Play("Idle");
        }
        direction = Actor.GetFacing();
        base.Enter();
    }

    public override void ProcessInput(){
        // Detection still runs while Staged is set, and it still turns the bat; only the push is
        // skipped.
        if(CheckPlayerDetection() && !Staged){
            AIActor.BehaviorCollection.Push(AIActor.ValidBehaviors[AIBehavior.BugBatAttack]);
        }
        base.ProcessInput();
    }

    private bool CheckPlayerDetection(){
        // The box hangs from the collider top: spacesToDetect (6,4) reaches 3 tiles to each side
        // of centre and 4 tiles downward, so nothing above the bat is detected.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x - (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.max.y);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.max.y - (spacesToDetect.y * Game.TILE_SIZE));
        Debug.DrawLine(topLeft, bottomRight, Color.magenta);
        Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Player"));
        if(hit != null){
            // A player at exactly the bat's x counts as left, which gives attackDirection -1.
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
