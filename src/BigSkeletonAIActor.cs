/*
 * Axe-throwing skeleton enemy actor that is registered with the object lookup while it exists.
 * ActivateSelf makes it active by turning on gravity, reading its axe-throw settings and setting
 * its first facing from facingDirection. While active, Update makes attacks available again after
 * attackDelay and checks a detection box for the player. It pushes the projectile behaviour when
 * the player is inside and plays idle otherwise. Detection also turns the skeleton toward the
 * player, except while the axe behaviour is catching an axe. The behaviour stored under
 * AIBehavior.Projectile must be an AxeThrow, since detection casts it to one.
 */
using UnityEngine;

public class BigSkeletonAIActor : AIActor {

    public Transform playerRef;
    public float attackDelay;
    private float attackDelayTimer;
    private bool attackTimerOver;
    [HideInInspector]
    public bool attackAvailable;

    private AxeThrowProperties axeThrowProperties;

    public int facingDirection = -1;

    private int amountOfAxes;
    private bool hasAllAxes;

    private BigSkeletonReactToDamage skeleHealth;
    

    /// <summary>
    /// A one-slot buffer for the overlap query, so at most one player collider is reported and no
    /// array is allocated per check.
    /// </summary>
    private Collider2D[] playerHitCol = new Collider2D[1];

    private void Awake()
    {

        ObjectLookup.manager.RegisterObject(this);
        base.Awake();
    }
    private void OnDestroy()
    {
        ObjectLookup.manager.UnRegisterObject(this);
        base.OnDestroy();
    }
    public void ActivateSelf() {
        isActive = true;
        Rigidbody2D.gravityScale = 1.0f;
        axeThrowProperties = GetComponent<AxeThrowProperties>();

        hasAllAxes = true;
        amountOfAxes = axeThrowProperties.availableAxes;

        AnimationController.returnToDefault = false;

        skeleHealth = GetComponent(typeof(ReactToDamage)) as BigSkeletonReactToDamage;

        if (facingDirection == 1) {
            SetFacingRight();
        } else if (facingDirection == -1) {
            SetFacingLeft();
        } else {
            // Default for mishaps is left
            SetFacingLeft();
        }

    }

    public void DeactivateSelf() {
        isActive = false;
        Rigidbody2D.gravityScale = 0.0f;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviorsBut(AIBehavior.Projectile);
    }

    public override void Update() {

        if (isActive) {
            // attackAvailable is raised once per delay; AttackExecuted lowers it and sets the next
            // time.
            if (EnhancedTime.TimeAtBeginningOfFrame > attackDelayTimer && !attackTimerOver) {
                attackTimerOver = true;
                attackAvailable = true;
            }


            // Checks to see if the player is in detection range will return true to enable axe behavior
            if (CheckPlayerDetection() && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Projectile])) {
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Projectile]);
            } else if (!CheckPlayerDetection() && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Projectile])){
                AnimationController.Play("Idle", false, true, false);
            }
            
        }
        base.Update();
    }

    public void AttackExecuted(){
        attackDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + attackDelay;
        attackTimerOver = false;
        attackAvailable = false;

    }

    private bool CheckPlayerDetection() {

        // The box is centred on the skeleton; for example, a detectionRange of (8, 4) at (0, 0)
        // spans from (-4, 2) to (4, -2).
        Vector2 rangeOrigin = new Vector2((transform.position.x - axeThrowProperties.detectionRange.x / 2), transform.position.y + axeThrowProperties.detectionRange.y / 2);
        Vector2 rangeDestination = new Vector2(transform.position.x + axeThrowProperties.detectionRange.x / 2, transform.position.y - axeThrowProperties.detectionRange.y / 2);

        Debug.DrawLine(rangeOrigin, rangeDestination, Color.magenta);

        // This function overwrites the individual elements of the hitCollider array
        Physics2D.OverlapAreaNonAlloc(rangeOrigin, rangeDestination, playerHitCol, LayerMask.GetMask("Player"));

        // If the collider is NOT null that means we have a collision
        if (playerHitCol[0] != null) {

            // Facing is always towards the player unless catching the axe then he can't turn. Then it is always away from the player            
            if (playerHitCol[0].transform.position.x < transform.position.x && !((AxeThrow)ValidBehaviors[AIBehavior.Projectile]).catchingAxe )
            {
                SetFacingLeft();
            } else if (playerHitCol[0].transform.position.x >= transform.position.x && !((AxeThrow)ValidBehaviors[AIBehavior.Projectile]).catchingAxe) {
                SetFacingRight();
            } 

            // Clearing the slot stops a later check that finds nothing from reporting this stale
            // hit.
            playerHitCol[0] = null;

            return true;
        }

        return false;
    }
}
