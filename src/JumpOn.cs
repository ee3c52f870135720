/*
 * Lets an actor hurt enemies by landing on them and bounce off. In each LateUpdate, while the
 * actor is airborne, not already bouncing and was moving down last frame, it checks a box just
 * under the collider against the Enemy layer. It sends damage to every enemy found through their
 * ReactToDamage component and pushes the actor's jump state to bounce. The bounce ends after
 * bounceTime seconds, or its flag clears early when the jump state raises OnJump. Start depends on
 * Awake having found the Actor.
 */
using UnityEngine;

/// <summary>
/// Jump on class.
/// Damages enemies beneath the actor and bounces off them.
/// </summary>
public class JumpOn : MonoBehaviour
{
    public float damage;
    /// <summary>
    /// One args object is reused for every hit, so DealDamage overwrites its fields before each
    /// send.
    /// </summary>
    private DamageEventArgs damageEventArgs = new DamageEventArgs();
    
    private float previousFrameYVelocity;
    private BoxCollider2D boxCollider;

    private Actor actor;
    private JumpC jump;

    private float startTime;
    public float bounceTime;
    private bool bouncing;
    
    private Vector2 pointA = Vector2.zero;
    private Vector2 pointB = Vector2.zero;
    public float rayOffsetFromBottom = 0.5f; //offset bottom of collider by some distance (just in case it hits the ground!) 
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake() {
        boxCollider = GetComponent<BoxCollider2D>();
        actor = GetComponent<Actor>();
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start() {
        // The cast throws if the Jump entry in ValidStates is not a JumpC.
        jump = (JumpC)actor.ValidStates[ActorStateType.Jump];
        // A jump raised by the jump state clears bouncing without calling JumpStop.
        jump.OnJump += CancelBounce;
    }
    
    /// <summary>
    /// Jumps on the enemy.
    /// </summary>
    private void BeginBounce() {
        // No bounce starts while the LumpyMove state is on top of the state stack.
        if (actor.StateCollection.Peek () != actor.ValidStates [ActorStateType.LumpyMove]) {
            bouncing = true;
            
            startTime = Time.time;
            
            actor.StateCollection.Push(jump);
            
            jump.JumpStart(false, true, true);
        }
    }
    
    /// <summary>
    /// Ends the bounce.
    /// </summary>
    private void EndBounce() {
        bouncing = false;
        jump.JumpStop();
    }
    
    /// <summary>
    /// Cancels the bounce.
    /// </summary>
    private void CancelBounce() {
        bouncing = false;
    }
    
    /// <summary>
    /// Deals the damage.
    /// </summary>
    /// <param name="enemy">Enemy.</param>
    private void DealDamage(GameObject enemy) {
        //id like to make some things more customizable, but for now these values stay
        damageEventArgs.AttackDirection = 0;
        damageEventArgs.DamageAmount = damage;
        damageEventArgs.StunDuration = 1;
        damageEventArgs.DamageType = DamageEventArgs.DamageTypes.BounceDamage;
        
        //Script inherits from Component, which can't by casted to MonoBehavior (direct) unless by typing it
        //This is because all MonoBehaviors come from Component, and if not typed properly may cast a component (hence error)
        //This is not a Monobehavior:
        ReactToDamage script = enemy.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
        // Enemies without ReactToDamage take no damage but still cause a bounce.
        if(script != null) {
            script.React(damageEventArgs);
        }
    }

    /// <summary>
    /// Late update.
    /// Checks for something beneath Actor, declaring it an enemy.
    /// Otherwise going to bounce if it's a platform.
    /// </summary>
    private void LateUpdate() {
        // Uses last frame's vertical velocity, which is stored at the end of this method, so the
        // check runs only after the actor was falling.
        if (!actor.IsGrounded() && !bouncing && previousFrameYVelocity < 0.0f) {
            // These are opposite corners of a box that spans the collider's width and reaches
            // rayOffsetFromBottom below its bottom edge. For example, extents (0.5, 1) at x 3 and
            // y 2 give corners (2.5, 1) and (3.5, 0.5).
            pointA = new Vector2(transform.position.x - boxCollider.bounds.extents.x, transform.position.y - boxCollider.bounds.extents.y);
            pointB = new Vector2(transform.position.x + boxCollider.bounds.extents.x, transform.position.y - boxCollider.bounds.extents.y - rayOffsetFromBottom);
        
            //instead of one ray in middle of collider, check collider area beneath actor
            
            //check here for multiple overlapping enemies (therefore have to)
            Collider2D[] overlappingColliders = Physics2D.OverlapAreaAll(pointA, pointB, 1 << LayerMask.NameToLayer("Enemy"));
            
            // Every overlapping enemy is damaged, then a single bounce is started for all of them.
            for (int i=0; i<overlappingColliders.Length; i++) {
                DealDamage(overlappingColliders[i].gameObject);
            }
            
            if (overlappingColliders.Length > 0) {
                BeginBounce();
            }
        }
        
        // Ends the bounce by time, measured from BeginBounce.
        if (bouncing && startTime + bounceTime <= Time.time) {
            EndBounce();
        }
        
        previousFrameYVelocity = actor.Rigidbody2D.velocity.y;
    }
}
