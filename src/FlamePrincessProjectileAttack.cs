/*
 * Fireball attack state. Entering pauses Idle and fires once on the next input pass without a
 * button press; each later B press fires again once minimumAttackDelay has passed. Each shot moves
 * to the next attack clip, spawns one fireball (or three in a vertical spread while enraged) and
 * hooks the clip's frame and completion events. The state removes itself when its clip completes
 * or stops playing, and Exit resumes Idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlamePrincessProjectileAttack : ActorState
{
    FlamePrincessProjectileAttackProperties properties;
    FlamePrincessActor FPActor;
    int fireIndex;
    int fireIndexMax;

    float accumulatedTime;

    bool attacking;
    float fireTime;

    bool initialAttack;

    float attackDelayTimer;

    //Enraged
    float enragedRateOfFire = .1f;
    float enragedFireTimer;



    bool animationStarted;

    public FlamePrincessProjectileAttack(Actor actor, FlamePrincessProjectileAttackProperties properties)
    {
        Priority = 3;

        StateType = ActorStateType.ProjectileAttack;

        this.Actor = actor;
        FPActor = (FlamePrincessActor)actor;

        this.properties = properties;

        // Clip cycling uses this length for both attackAnimation and rageAttackAnimation, so the
        // rage list needs at least as many entries.
        fireIndexMax = properties.attackAnimation.Length;
    }


    public override void Enter()
    {
        animationStarted = false;
        // Makes the first ProcessInput fire without a button press.
        initialAttack = true;
        Actor.PauseState(ActorStateType.Idle);
    }

    /// <summary>
    /// Clears the attacking flags so a later Enter starts fresh, and resumes the Idle state paused
    /// in Enter.
    /// </summary>
    public override void Exit()
    {
        attacking = false;

        initialAttack = false;
        
        accumulatedTime = 0;

        Actor.ResumeState(ActorStateType.Idle);
    }

    public override void Stage()
    {
        base.Stage();
    }

    public override void ProcessInput()
    {
        // Both a B press and the pending first shot must wait for attackDelayTimer: with
        // minimumAttackDelay 0.3, a press 0.2 after the last shot does nothing.
        if (Controls.ButtonPressed(ControlButton.BButton, false) || initialAttack)
        {
            if (EnhancedTime.TimeAtBeginningOfFrame > attackDelayTimer)
            {
                animationStarted = false;
                initialAttack = false;
                fireTime = Time.time;

                attackDelayTimer = EnhancedTime.TimeAtBeginningOfFrame + properties.minimumAttackDelay;

                Fire();
            }
        }
    }

    public override void Update()
    {
        if (animationStarted)
        {
            // Once a clip has started, the state ends as soon as the clip for the current rage
            // state is no longer playing.
            if (FPActor.enraged && !Actor.AnimationController.IsClipPlaying(properties.rageAttackAnimation[fireIndex]))
            {
                Actor.StateCollection.Remove(this);
            }
            else if(!FPActor.enraged  && !Actor.AnimationController.IsClipPlaying(properties.attackAnimation[fireIndex]))
            {
                Actor.StateCollection.Remove(this);
            }
        }
    }

    private void Fire()
    {
        // Old subscriptions are cleared first so repeated shots do not stack handlers. This
        // touches entries 0 and 1 of both clip lists, so each list needs at least two names.
        RemoveAllAnimationEventSubscription();

        //Select the animation to use
        if (fireIndex + 1 >= fireIndexMax) //Go back to first animation
        {
            // With two clips, fireIndex starting at 0 goes 1, 0, 1, and so on, so the first shot
            // uses the second clip; with one clip it stays 0.
            fireIndex = 0;
        }
        else
        {
            fireIndex++;
        }

        //Lock the Player throwing towards your back direction
        properties.spawnPoint.SetLocalX(Mathf.Abs(properties.spawnPoint.localPosition.x) * Actor.GetFacing());


        int // shoot atleat once, if enraged we shoot a pattern
            fireballAmount = 1;
        if (FPActor.enraged)
        {
            // Rage fires three fireballs per shot.
            fireballAmount = 3;
        }

        for(int i = 0; i < fireballAmount; i++)
        {
            //Instantiate the projectile and assign velocity
            GameObject clone = Object.Instantiate(properties.standardProjectile) as GameObject;
            FlamePrincessProjectile projectile = clone.GetComponent<FlamePrincessProjectile>();


            // Every fireball first takes the normal properties and facing; only rage shots get a
            // new velocity here.
            projectile.InitializeProjectile(properties, (int)Actor.GetFacing()); //Override previous variable and use a FlamePtincess Projectile and Properties


            
            if(FPActor.enraged)
            {
                // The spread follows the loop index: i 0 flies flat, i 1 rises at launchVelocity.y
                // and i 2 at twice that, all moving at launchVelocity.x toward the facing side.
                projectile.SetProjectileVelocity(new Vector2(properties.launchVelocity.x * Actor.GetFacing(), properties.launchVelocity.y * i)); // I is the multiple vertical
            }

            // All fireballs spawn at the spawn point, already mirrored to the facing side.
            clone.transform.position = properties.spawnPoint.position;
        }

        //Animations
        if (FPActor.enraged)
        {
            // Plays the clip and subscribes to its frame and completion events; each handler
            // unsubscribes itself when it fires.
            Actor.AnimationController.Play(properties.rageAttackAnimation[fireIndex], true, true, true);
            Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[fireIndex]).anim.OnEnterFrame += AttackAnimOnEnterFrame;
            Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[fireIndex]).anim.OnComplete += AttackAnimOnComplete;
        }
        else
        {
            Actor.AnimationController.Play(properties.attackAnimation[fireIndex], true, true, true);
            Actor.AnimationController.GetClipByName(properties.attackAnimation[fireIndex]).anim.OnEnterFrame += AttackAnimOnEnterFrame;
            Actor.AnimationController.GetClipByName(properties.attackAnimation[fireIndex]).anim.OnComplete += AttackAnimOnComplete;
        }


        // From here on, Update watches the clip.
        animationStarted = true;

        // IsAttacking stays true until the clip reaches frame 7 or the state exits.
        attacking = true;

        string[] clipNames = new string[] { "sfx_character_flameprincess_attack1", "sfx_character_flameprincess_attack2", "sfx_character_flameprincess_attack3" };
        Audio.PlaySoundEffect(clipNames[UnityEngine.Random.Range(0, clipNames.Length)]);
    }

    #region Animations
    /// <summary>
    /// Unsubscribes from the clip that matches the current rage state, then removes this state.
    /// </summary>
    private void AttackAnimOnComplete(AfterEffectAnimation obj)
    {
        animationStarted = false;

        if (FPActor.enraged)
        {
            Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[fireIndex]).anim.OnComplete -= AttackAnimOnComplete;
        }
        else
        {
            Actor.AnimationController.GetClipByName(properties.attackAnimation[fireIndex]).anim.OnComplete -= AttackAnimOnComplete;
        }
        

        Actor.StateCollection.Remove(this);
    }
    private void AttackAnimOnEnterFrame(int obj)
    {
        // Frame 7 ends the attacking window and drops the frame handler; other frames are ignored.
        if (obj == 7)
        {
            attacking = false;

            if (FPActor.enraged)
            {
                Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[fireIndex]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
            }
            else
            {
                Actor.AnimationController.GetClipByName(properties.attackAnimation[fireIndex]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
            }
        }
    }
    private void RemoveAllAnimationEventSubscription()
    {
        Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[0]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
        Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[1]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
        Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[0]).anim.OnComplete -= AttackAnimOnComplete;
        Actor.AnimationController.GetClipByName(properties.rageAttackAnimation[1]).anim.OnComplete -= AttackAnimOnComplete;

        Actor.AnimationController.GetClipByName(properties.attackAnimation[0]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
        Actor.AnimationController.GetClipByName(properties.attackAnimation[1]).anim.OnEnterFrame -= AttackAnimOnEnterFrame;
        Actor.AnimationController.GetClipByName(properties.attackAnimation[0]).anim.OnComplete -= AttackAnimOnComplete;
        Actor.AnimationController.GetClipByName(properties.attackAnimation[1]).anim.OnComplete -= AttackAnimOnComplete;
            
    }
    #endregion

    /// <summary>
    /// True from each shot until frame 7 of its clip or Exit.
    /// </summary>
    public bool IsAttacking { get { return attacking; } }
}
