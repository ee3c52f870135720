/*
 * Moves a bat along a fixed direction vector and reverses it when a probe ahead hits terrain, an
 * attackable or another enemy, or once it has covered spacesToMove tiles horizontally. Enter
 * pushes the CandyBatMove state, and every Update reissues that state's MoveLeft, MoveRight,
 * MoveUp or MoveDown calls. LateUpdate then adds up the distance travelled.
 */
using UnityEngine;

public class CandyBatPatrol : Patrol {
    private Vector2 moveDirection = -Vector2.right;


    public CandyBatPatrol(AIActor actor, int spacesToMove, Vector2 moveDirection) : base (actor, spacesToMove){
        Priority = 0;
        AIBehaviorType = AIBehavior.CandyBatPatrol;
        Actor = actor;
        AIActor = actor;
        this.spacesToMove = spacesToMove;
        this.moveDirection = moveDirection;

        // Seeding the previous position keeps the first LateUpdate from counting the distance from
        // the world origin.
        previousPosition = AIActor.transform.position;
    }

    public override void Enter(){
        AIActor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBatMove]);
        StartMove();
    }

    public override void Exit(){
        base.Exit();
    }

    public override void Continue(){
        base.Continue();
    }

    public override void Stage(){
        base.Stage();
    }

    protected override void CheckForObstacles(){
        // The top, centre and bottom probes are tried in turn; the early returns keep a single
        // frame from flipping twice and cancelling itself.
        if(AIActor.IsTopFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy"))){
            Flip(); distanceTravelled = 0;
            return;
        }
        if(AIActor.IsCenterFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy"))){
            Flip(); distanceTravelled = 0;
            return;
        }
        if(AIActor.IsBottomFacingObstructed(LayerMask.GetMask("Terrain", "Attackable", "Enemy"))){
            Flip(); distanceTravelled = 0;
            return;
        }
    }

    protected override void Flip(){
        // Negating the whole vector reverses both axes, so (1,-1) becomes (-1,1).
        moveDirection *= -1f;
        StartMove();
        
    }


    public override void StartMove(){
        // Only exact ±1 components start a move: (1,-1) moves right and down, while a component
        // such as 0.5 starts no move on that axis.
        if(moveDirection.x == 1){
            ((CandyBatMove)AIActor.ValidStates[ActorStateType.CandyBatMove]).MoveRight();
        }
        else if(moveDirection.x == -1){
            ((CandyBatMove)AIActor.ValidStates[ActorStateType.CandyBatMove]).MoveLeft();
        }
        
        if(moveDirection.y == 1){
            ((CandyBatMove)AIActor.ValidStates[ActorStateType.CandyBatMove]).MoveUp();
        }
        else if(moveDirection.y == -1){
            ((CandyBatMove)AIActor.ValidStates[ActorStateType.CandyBatMove]).MoveDown();
        }
    }

    public override void Update(){
        CheckForObstacles();
        StartMove();
        base.Update();
    }

    public override void LateUpdate()
    {
        // Only horizontal travel is added up; with spacesToMove 3 the bat turns after 3 tiles
        // along x, and the count restarts.
        distanceTravelled += Mathf.Abs(AIActor.transform.position.x - previousPosition.x);
        if(distanceTravelled / Game.TILE_SIZE >= spacesToMove){Flip();distanceTravelled = 0;}
        previousPosition = AIActor.transform.position;
    }
}
