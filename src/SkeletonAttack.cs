/*
 * Melee strike state at priority 3 that runs one Attack animation. From damageOnFrame on, it tests
 * a box in front of the skeleton against the Player layer and deals at most one hit per entry.
 * When the clip ends, it removes itself and plays Idle. SkeletonIdle pushes this state and watches
 * for its removal.
 */
using UnityEngine;

public class SkeletonAttack : ActorState
{

    private bool attacking;
    private float attackTime;

    private bool previousAttackHitEnemy;
    private SkeletonAttackProperties properties;
    private float originalGravityScale;
    private bool continueAttack = true;
    private int currentAttack = -1;
    private float minimumTimeBetweenAttacks = 0.25f;

    private bool damage;

    public SkeletonAttack(Actor actor, SkeletonAttackProperties properties)
    {
        Priority = 3;
        this.properties = properties;
        StateType = ActorStateType.MeleeAttackSingle;
        Actor = actor;
    }

    public override void Update()
    {
        if(Actor.AnimationController.currentClip.anim.currentFrame >= properties.damageOnFrame)
        {
            // Mirrors the hit box to the facing side, e.g. local x 0.8 with facing -1 becomes
            // -0.8; the Abs keeps it from flipping back on later frames.
            properties.overlapAreaForAttack.transform.SetLocalX(Mathf.Abs(properties.overlapAreaForAttack.transform.localPosition.x)
                * Actor.GetFacing());
            // The area spans opposite corners of the collider's bounds, tests only the Player
            // layer and returns only one overlap.
            Collider2D hit = Physics2D.OverlapArea(
                    new Vector2(properties.overlapAreaForAttack.bounds.min.x, properties.overlapAreaForAttack.bounds.max.y),
                    new Vector2(properties.overlapAreaForAttack.bounds.max.x, properties.overlapAreaForAttack.bounds.min.y),
                    1 << LayerMask.NameToLayer("Player"));

            // The damage flag is cleared in Enter, which limits each attack to one hit even though
            // this check repeats every frame past the damage frame.
            if(hit != null && damage == false)
            {
                damage = true;
                DamageEventArgs args = new DamageEventArgs();
                args.AttackDirection = Actor.GetFacing();
                args.DamageAmount = properties.damage;
                args.HorizontalVelocity = properties.knockbackVelocity.x;
                args.VerticalVelocity = properties.knockbackVelocity.y;
                args.Object = Actor.gameObject;
                args.StunDuration = properties.stunTime;
                ReactToDamage rec = hit.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
                if(rec != null)
                    rec.React(args);

            }
            
            
        }

        if (!Actor.AnimationController.IsClipPlaying("Attack"))
        {
            // Removing itself hands control to the next lower state through Continue; SkeletonIdle
            // sees the empty slot and resumes wandering.
            Actor.StateCollection.Remove(this);
            Actor.AnimationController.Play("Idle");
        }
    }



    public override void Enter()
    {
        damage = false;
        Actor.AnimationController.Play("Attack");
        Audio.PlaySoundEffectClip(properties.attackSFX);
        base.Enter();
    }

    public override void ProcessInput()
    {

    }

    public override void Exit()
    {
      
    }
}
