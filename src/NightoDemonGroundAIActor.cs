/*
 * Ground demon actor. On Start it turns itself on, enables gravity and registers patrol,
 * projectile attack and jump behaviours. Each frame it pushes patrol back if the demon is not
 * hurt, is grounded and has no patrol queued. Every 0.3 seconds it scans detectionRange for the
 * player. A seen player starts a projectile attack once attackAllowed is set and the attack delay
 * has passed. A player more than 5 units above swaps that for a jump. The projectile behaviour
 * calls AttackExecuted when it exits, which restarts the delay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NightoDemonGroundAIActor : AIActor
{
	/// <summary>
	/// Passed to the Patrol behaviour when the behaviours are registered.
	/// </summary>
	public int spacesToPatrol;

    /// <summary>
    /// Cleared when an attack is pushed or a jump attack begins; set again by AttackExecuted.
    /// </summary>
    public bool attackAllowed = true;

    public bool allowJumpAttack = true;

    public Vector2 detectionRange;

    /// <summary>
    /// Frame time after which the next projectile attack may start.
    /// </summary>
    float attackTimer;

    NightoDemonProjectileAttackProperties projectileAttackProperties;

    NightoDemonGroundReactToDamage reactToDamage;

    private Collider2D[] playerHit = new Collider2D[1];

    float lastCheck;

    private void Start()
    {
        ActivateSelf();
    }

    public void ActivateSelf()
    {
        isActive = true;
        Rigidbody2D.gravityScale = 1;

        projectileAttackProperties = GetComponent<NightoDemonProjectileAttackProperties>();

        // The cast requires the component implementing ReactToDamage here to be
        // NightoDemonGroundReactToDamage.
        reactToDamage = (NightoDemonGroundReactToDamage)GetComponent(typeof(ReactToDamage));

        AddAIBehavior(new Patrol(this, spacesToPatrol));
        AddAIBehavior(new NightoDemonProjectileAttack(this, projectileAttackProperties));
        AddAIBehavior(new NightoDemonGroundJump(this));

        attackAllowed = true;

        // The first attack also waits attackDelay after activation.
        attackTimer = EnhancedTime.TimeAtBeginningOfFrame + projectileAttackProperties.attackDelay;
    }

    public void DeactivateSelf()
    {
        isActive = false;
        Rigidbody2D.gravityScale = 0;
        BehaviorCollection.Clear();
        EmptyAllValidBehaviors();
    }

    public override void Update()
    {
        // Patrol returns only after a hurt state clears and the demon is on the ground.
        if (!reactToDamage.IsHurt && IsGrounded() && !BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Patrol]))
        {
            BehaviorCollection.Push(ValidBehaviors[AIBehavior.Patrol]);
        }

        // Limits scans to about three per second.
        if (Time.time - lastCheck > 0.3f)
        {
            lastCheck = Time.time;
            DetectPlayer();
        }
        
        base.Update();

        
    }

    public void DetectPlayer()
    {
        Vector2 vector = new Vector2(transform.position.x - detectionRange.x / 2f, transform.position.y + detectionRange.y / 2f);
        Vector2 vector2 = new Vector2(transform.position.x + detectionRange.x / 2f, transform.position.y - detectionRange.y / 2f);

        Debug.DrawLine(vector, vector2, Color.magenta);

        Physics2D.OverlapAreaNonAlloc(vector, vector2, playerHit, LayerMask.GetMask("Player"));

        if (playerHit[0] != null)
        {
            // The demon turns to face the player only when an attack actually starts.
            if (attackAllowed && EnhancedTime.TimeAtBeginningOfFrame > attackTimer)
            {
                if (playerHit[0].transform.position.x < transform.position.x)
                {
                    SetFacingLeft();
                }
                else if (playerHit[0].transform.position.x > transform.position.x)
                {
                    SetFacingRight();
                }
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Projectile]);
                attackAllowed = false;
            }
            
            // This check does not depend on the attack timer; a player 6 units above makes a jump
            // replace any queued projectile, and the jump pushes its own attack at the apex.
            if (playerHit[0].transform.position.y > transform.position.y + 5f && allowJumpAttack == true)
            {
                if (BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Projectile]))
                {
                    BehaviorCollection.Remove(ValidBehaviors[AIBehavior.Projectile]);
                }
                BehaviorCollection.Push(ValidBehaviors[AIBehavior.Evasive]);
            }
        }
        // Clears the slot so a later scan cannot reuse this hit.
        playerHit[0] = null;
    }

    /// <summary>
    /// The next attack becomes possible attackDelay seconds from now.
    /// </summary>
    public void AttackExecuted()
    {
        attackTimer = EnhancedTime.TimeAtBeginningOfFrame + projectileAttackProperties.attackDelay;
        attackAllowed = true;
    }
}
