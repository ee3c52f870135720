/*
 * Drives a sliding charge: the actor stops and plays an alert clip, then dives and slides at
 * slideSpeed, turning at each terrain wall until its bounce allowance runs out, when the behaviour
 * removes itself. While it slides, collision with the player and the child ContactDamage are
 * switched off, and each frame a box around its lower half applies knockback damage through the
 * player's ReactToDamage. Exit restores both and reports the attack to the GunterAIActor. The
 * player reference comes from the HotSwapWheel's active character or from the HUD's
 * NewCharacterLoaded event, which stays subscribed only between Enter and Exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GunterSlideAttack : AIActorBehavior {
    private GunterAIActor GunterActor;
    private GunterSlideAttackProperties properties;
    private int direction;
    /// <summary>
    /// How far the wall probe reaches past the leading edge (x), and how far it is inset from the
    /// top and bottom (y).
    /// </summary>
    private Vector2 offset = new Vector2(.15f, .1f);
    private bool inAlert;
    private int bouncesLeft;

    private bool jumping;


    private Transform playerTransform;

    private bool moveDelayed = true;

    /// <summary>
    /// One-slot buffer reused by OverlapAreaNonAlloc, so the wall probe allocates nothing per
    /// frame.
    /// </summary>
    private Collider2D[] terrainHits = new Collider2D[1];

    public GunterSlideAttack(AIActor actor, GunterSlideAttackProperties properties){
        Priority = 3;
        AIBehaviorType = AIBehavior.GunterSlide;
        Actor = actor;
        AIActor = actor;
        GunterActor = actor as GunterAIActor;
        this.properties = properties;
    }

    public override void Enter(){
        ((Move)AIActor.ValidStates[ActorStateType.Move]).StopMove();
        direction = Actor.GetFacing();
        Actor.AnimationController.Play("Alert");
        Actor.SetInputVelocityX(0f);
        // bouncesLeft counts the walls still allowed; with 2, the actor turns at the first two
        // walls and the behaviour ends at the third.
        bouncesLeft = properties.bouncesOffWallsBeforeFinish;
        Audio.PlaySoundEffect("sfx_npc_gunter_alertattack");
        inAlert = true;
        moveDelayed = true;
        GameHUD.manager.NewCharacterLoaded += GetPlayerRef;
        base.Enter();
    }

    public override void Exit(){
        StopIgnoreCollisionWithPlayer();
        GunterActor.AttackExecuted();
        GameHUD.manager.NewCharacterLoaded -= GetPlayerRef;
        base.Exit();
    }

    public override void Update(){
        if(inAlert){
            // The dive starts only after the alert clip has finished.
            if(!Actor.AnimationController.IsClipPlaying("Alert")){
                inAlert = false;
                Actor.AnimationController.Play("DiveIntro", true, true, true);
                Actor.AnimationController.AddToQueue("DiveLoop");
            }
        }else if (!inAlert && moveDelayed){
            
            // Movement begins once the dive intro passes frame 6, and only then is player
            // collision dropped.
            if(Actor.AnimationController.GetClipByName("DiveIntro").anim.currentFrame > 6){
                StartMove();
                moveDelayed = false;
                IgnoreCollisionWithPlayer();
            }
        }

        if(!inAlert && !moveDelayed){ 
            // Keeps DiveLoop playing or queued for as long as the slide lasts.
            if(!(Actor.AnimationController.IsClipPlaying("DiveLoop") || Actor.AnimationController.QueueContains("DiveLoop"))){
                Actor.AnimationController.AddToQueue("DiveLoop");
            }
        }

        CheckObstacles();
        CheckContactDamageWithPlayer();
        // A negative count means the last allowed wall has been hit, so the behaviour takes itself
        // out of the collection.
        if (bouncesLeft < 0){AIActor.BehaviorCollection.Remove(this);}
        base.Update();
    }

    private void StartMove(){
        if(direction == 1){
            Actor.SetFacingRight();
            Actor.SetInputVelocityX(properties.slideSpeed, properties.slideSpeed);
        }else if(direction == -1){
            Actor.SetFacingLeft();
            Actor.SetInputVelocityX(-properties.slideSpeed, properties.slideSpeed);
        }
    }
    private void CheckObstacles(){
        if (IsFacingObstructed()){
            bouncesLeft--;
            // On the final hit the direction is left unchanged, because the behaviour is removed
            // in this same Update.
            if(bouncesLeft >= 0){FlipMoveDirection();}
            return;
        }
    }

    private bool IsFacingObstructed() {
        // The probe is a strip 0.15 deep just past the facing side, inset 0.1 from the top and
        // bottom so that floor and ceiling contact don't count as a wall.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + offset.x)* Actor.GetFacing(), Actor.Collider2D.bounds.center.y + Actor.Collider2D.bounds.extents.y - offset.y);
		Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x) * Actor.GetFacing(), Actor.Collider2D.bounds.center.y - Actor.Collider2D.bounds.extents.y + offset.y);
        Physics2D.OverlapAreaNonAlloc(topLeft, bottomRight, terrainHits, LayerMask.GetMask("Terrain"));
		// The slot is cleared after it is read, so a hit from one frame is not seen in the next.
		if (terrainHits[0] != null) {terrainHits[0] = null; return true;}
        terrainHits[0] = null;
        return false;	
	}
    

    private void FlipMoveDirection(){
        if(direction == 1){
            direction = -1;
            StartMove();
        }else if (direction == -1){
            direction = 1;
            StartMove();
        }
    }

    private void GetPlayerRef(GameObject player){
        playerTransform = player.transform;
    }

    private void IgnoreCollisionWithPlayer(){
        if (playerTransform == null && BadServiceLocator.GetHotSwapWheel().activeCharacter != null) {
            playerTransform = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
        }
        
        
        if(playerTransform != null){
            Physics2D.IgnoreCollision(Actor.Collider2D, playerTransform.collider2D, true);
        }
        // ContactDamage is switched off even when no player transform was found.
        Actor.GetComponentInChildren<ContactDamage>().isActive = false;
    }

    private void StopIgnoreCollisionWithPlayer(){
        if (playerTransform == null && BadServiceLocator.GetHotSwapWheel().activeCharacter != null) {
            playerTransform = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
        }
        if(playerTransform != null){
            
            Physics2D.IgnoreCollision(Actor.Collider2D, playerTransform.collider2D, false);
        }
        Actor.GetComponentInChildren<ContactDamage>().isActive = true;
    }

    private void CheckContactDamageWithPlayer(){
        float distance = 0.5f;
        // The box reaches 0.5 past each side of the collider and spans from its centre height down
        // to its bottom.
        Vector2 topLeft = new Vector2(Actor.Collider2D.bounds.min.x - distance, Actor.Collider2D.bounds.center.y);
		Vector2 bottomRight = new Vector2(Actor.Collider2D.bounds.max.x + distance, Actor.Collider2D.bounds.min.y);
        Debug.DrawLine(topLeft,bottomRight, Color.magenta);
        Collider2D hit = Physics2D.OverlapArea(topLeft, bottomRight, LayerMask.GetMask("Player"));
        if(hit != null){
            DamageEventArgs data = new DamageEventArgs();
            data.DamageAmount = properties.damage;
            data.VerticalVelocity = properties.knockbackVelocity.y;
            data.HorizontalVelocity = properties.knockbackVelocity.x;			
            data.StunDuration = properties.stunTime;
            data.Object = Actor.gameObject;
		    // A player at exactly the same x is knocked toward the left.
		    int attackDirection = -1;
    		if(hit.gameObject.transform.position.x < Actor.transform.position.x){
	    		attackDirection = -1;
	    	}else if(hit.gameObject.transform.position.x > Actor.transform.position.x){
	    		attackDirection = 1;
	    	}
            data.AttackDirection = attackDirection;
            ReactToDamage reaction = hit.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
            if(reaction == null){
                // Every object on the Player layer must carry ReactToDamage, or this throws;
                // damage is sent on every Update while the player overlaps the box.
                throw new MissingComponentException("The " + hit.gameObject.name + " object is missing the ReactToDamage component. Attackables MUST have this component.");
            }
            reaction.React(data);
        }
    }
}
