/*
 * Waits out a delay, then checks a box around the cupcake for the player at most every 0.3
 * seconds. On a hit it faces the player and plays the attack animation. At frame 36 of that clip a
 * cherry bomb is spawned and thrown with an impulse scaled by the horizontal distance, and when
 * the clip completes the cupcake returns to idle with a fresh delay. A sound plays about half a
 * second into the attack, and on death the damage component's event drops one bomb without a
 * throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CupcakeCherryBombAttack : AIActorBehavior {

    private Vector2 spacesToDetect;
    private int direction;

    private float attackTimer;

    GameObject bombObj;
    private List <GameObject> bombList = new List <GameObject>();
    


    private bool attacking;
    private bool allowTimer;

    private Transform targetTransform;

    private CupcakeCherryBombProperties properties;

    private float attackAudioTimer;
    /// <summary>
    /// Seconds after the attack starts before the attack sound plays, measured with EnhancedTime.
    /// </summary>
    private float attackAudioDelay = 0.5143f;
    private bool audioPlayed;

    //gives the cupcake a more accurate launching point
    private Vector3 positionOffset = new Vector3(-0.126f,2.7590f);  

    public CupcakeCherryBombAttack(AIActor actor, CupcakeCherryBombProperties properties, Vector2 spacesToDetect){
        Priority = 0;
        AIBehaviorType = AIBehavior.CherryBombAttack;
        Actor = actor;
        AIActor = actor;
        this.spacesToDetect = spacesToDetect;

        this.properties = properties;

        // The prefab is loaded once here and cloned for every bomb.
        bombObj = Resources.Load("Prefabs/Hazards/CherryBomb") as GameObject;

        // The actor must carry CupcakeReactToDamage, or this line throws; this subscription is
        // what produces the bomb dropped on death.
        actor.GetComponent<CupcakeReactToDamage>().cupcakeDeath += DeathCherryDrop;
    }

    public override void Enter(){
        StartIdle();
        direction = Actor.GetFacing();
        base.Enter();
    }

    private void StartIdle(){
        Actor.AnimationController.Play("Idle");
        // attackTimer is the earliest time a detection check may run.
        attackTimer = Time.time + properties.attackDelay;
        allowTimer = true;
    }

    private void StartAttack(){
        Actor.AnimationController.Play("Attack");
        attackAudioTimer = EnhancedTime.TimeAtBeginningOfFrame + attackAudioDelay;
        attacking = true;
        audioPlayed = false;
    }

    private void Reset(AfterEffectAnimation obj){
        // Unsubscribing first keeps the handler from piling up on the clip across repeated
        // attacks.
        Actor.AnimationController.GetClipByName("Attack").anim.OnComplete -= Reset;
        StartIdle();
    }

    private float lastCheck;
    public override void Update(){
        // allowTimer turns false on detection, so no further checks or subscriptions happen until
        // Reset reopens them once the clip ends.
        if(Time.time > attackTimer && allowTimer && Time.time - lastCheck > .3f){
            lastCheck = Time.time;
            if(CheckPlayerDetection()){
                allowTimer = false;
                Actor.AnimationController.GetClipByName("Attack").anim.OnComplete += Reset;
                StartAttack();
            }
        }
        if(attacking){
            int framesForAction = 36;
            // The bomb leaves at frame 36 of the attack clip instead of at its start; clearing
            // attacking limits each attack to exactly one bomb.
            if(Actor.AnimationController.IsClipPlaying("Attack") && Actor.AnimationController.GetClipByName("Attack").anim.currentFrame >= framesForAction){
                AddBombAndFire();
                attacking = false;
            }
            if(EnhancedTime.TimeAtBeginningOfFrame > attackAudioTimer && !audioPlayed){
                string[] attackQueue = { "sfx_npc_cupcake_attack2"};
                Audio.PlaySoundEffect(attackQueue[UnityEngine.Random.Range(0,attackQueue.Length-1)]);
                audioPlayed = true;
            }

        }
        base.Update();
    }

    private void InitializeBomb (GameObject newBomb, bool dropBomb = false){
        
        // The offset moves the spawn point from the actor's origin up to the launch point, and the
        // rotation is zeroed before the bomb is enabled.
        newBomb.transform.position = Actor.transform.position + positionOffset;

        newBomb.transform.eulerAngles = Vector3.zero;
        CherryBomb bomb = newBomb.GetComponent<CherryBomb>();
        bomb.damage = properties.damage;
        bomb.explosionRadius = properties.explosionRadius;
        bomb.detonationDelay = properties.explosionDelayAfterHittingGround;
        bomb.knockbackVelocity = properties.explosionKnockbackVelocity;
        bomb.stunDuration = properties.explosionStunDuration;
        newBomb.SetActive(true);

        if(!dropBomb){
            // Horizontal speed is 3 per tile of distance: a player 4 tiles away gives 12, which is
            // then clamped to 0..projectileSpeed.x. The vertical impulse is always
            // projectileSpeed.y.
            float velocityX =(Mathf.Abs(targetTransform.position.x - Actor.transform.position.x)/Game.TILE_SIZE)* 15f / 5f;
            velocityX =  Mathf.Clamp(velocityX, 0f, properties.projectileSpeed.x);
            float launchY = properties.projectileSpeed.y + (Mathf.Abs(targetTransform.position.y - Actor.transform.position.y)/Game.TILE_SIZE) * 15f / 1.5f;
            // Multiplying by facing aims the throw at the side that CheckPlayerDetection turned
            // the cupcake toward.
            newBomb.rigidbody2D.AddForce(new Vector2(velocityX * Actor.GetFacing(), properties.projectileSpeed.y), ForceMode2D.Impulse);
            newBomb.rigidbody2D.AddTorque(50.0f, ForceMode2D.Impulse);
        }else{
            // A dropped bomb only spins and falls from the launch point.
            newBomb.rigidbody2D.AddTorque(50.0f, ForceMode2D.Impulse); 
        } 
    }

    private void AddBombAndFire(bool dropBomb = false){
        GameObject newBomb = UnityEngine.Object.Instantiate(bombObj, Actor.transform.position, Actor.transform.rotation) as GameObject;
        bombList.Add(newBomb);
        InitializeBomb(newBomb, dropBomb);
    }

    private bool CheckPlayerDetection(){
        
        // The detection box is centred on the collider: spacesToDetect (6,4) reaches 3 tiles left
        // and right and 2 tiles up and down.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x - (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.center.y + (spacesToDetect.y * Game.TILE_SIZE) / 2f);
        Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + (spacesToDetect.x * Game.TILE_SIZE) / 2f, Actor.Collider2D.bounds.center.y - (spacesToDetect.y * Game.TILE_SIZE) / 2f);
        Debug.DrawLine(topLeft, bottomRight, Color.magenta);
        Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Player"));
        if(hit != null){
            // InitializeBomb measures the throw distance against this stored transform.
            targetTransform = hit.transform;
            if(hit.transform.position.x <= Actor.transform.position.x){
                AIActor.SetFacingLeft();
            }else if(hit.transform.position.x > Actor.transform.position.x){
                AIActor.SetFacingRight();
            }
            return true;
        }else{
            return false;
        }

    }

    private void DeathCherryDrop(){
        AddBombAndFire(true);
    }
}
