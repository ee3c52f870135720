/*
 * Runs the boss's dash attack as a scream wind-up followed by a horizontal charge. Enter times the
 * warning clip to fit warningDuration and starts the scream. Update keeps turning toward the
 * player until that clip stops, then launches the dash in the current facing. While dashing it
 * checks each frame for terrain ahead and for the player in bite range. Wall hits reverse the dash
 * and spend a bounce, and running out of bounces or finding the player calls Chomp. Chomp bites
 * and registers ChopAnimationFinished, which removes this state and either pushes the chew state
 * or reports the attack done to LGActor.
 */
using System.Collections.Generic;
using UnityEngine;

public class LemongrabDash : AIActorBehavior {

  LemongrabAIActor LGActor;
  /// <summary>
  /// warningMode marks the scream phase and dashMode the charge phase; Update tests them in that
  /// order, so only one phase runs in a frame.
  /// </summary>
  bool warningMode, dashMode, chomped;
  /// <summary>
  /// Wall bounces still allowed; reset from startingWallBounces on every Enter.
  /// </summary>
  int currentBounces;
  private Transform playerReference;
  DashProperties properties;
  GameObject hitPlayerGameObject;
  /// <summary>
  /// Set by Chomp so ChopAnimationFinished knows whether to push the chew state or report the
  /// attack finished.
  /// </summary>
  bool playerChomped;
  

  float TILE_SIZE = Game.TILE_SIZE;

  public LemongrabDash(Actor actor, DashProperties properties)
    : base() {
    Priority = 3;
    this.properties = properties;
    StateType = ActorStateType.LGDash;
    Actor = actor;
    LGActor = actor as LemongrabAIActor;
  }

  public override void Enter() {
    playerReference = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
    currentBounces = properties.startingWallBounces;

    AEClipTemplate anim = Actor.AnimationController.GetClipByName(properties.warningAnimation);
    // timeScale becomes duration / warningDuration, for example 2 / 4 = 0.5, so a longer
    // warningDuration gives a smaller scale.
    anim.anim.timeScale = 1;
    anim.anim.timeScale = anim.anim.duration / properties.warningDuration;
    Actor.AnimationController.Play(properties.warningAnimation, false, true, true);
    warningMode = true;

    CameraController.manager.ShakeCamera(properties.cameraShakeStrengthWhileScreaming, anim.anim.duration * Time.deltaTime);

		string[] yellSounds = { "sfx_boss_lemongrab_yell1", "sfx_boss_lemongrab_yell2", "sfx_boss_lemongrab_yell3" };
    

    // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2.
    Audio.PlaySoundEffect(yellSounds[Random.Range(0, yellSounds.Length)]);
    // Horizontal input is cleared so the boss stands still while screaming.
    Actor.SetInputVelocityX(0, 0);

    base.Enter();
  }

  public override void Exit() {

    dashMode = false;
    
  }

  public override void Update() {

    if (warningMode) {
      // When both x values are equal, the facing is left unchanged.
      if(playerReference.position.x > Actor.transform.position.x) 
      {
        Actor.SetFacingRight();
      }
      else if (playerReference.position.x < Actor.transform.position.x) 
      {
        Actor.SetFacingLeft();
      }
      // The facing on the frame the scream clip stops decides the first dash direction.
      if (!Actor.AnimationController.IsClipPlaying(properties.warningAnimation)) {
        dashMode = true;
        warningMode = false;

        //Set Initial Dash Direction
        if (Actor.GetFacing() == 1) {
          DashRight();
        }
        else if (Actor.GetFacing() == -1) {
          DashLeft();
        }
      }
    }
    else if (!warningMode && dashMode) {
      
      // Flip runs before the count check, so with startingWallBounces 2 the third wall hit flips,
      // drops the count to -1 and then chomps, which stops the new dash.
      if (CheckFacingObstructed()) {
        Flip();
        currentBounces--;
        if (currentBounces < 0) {
          Chomp();
        }
      }

      // This also runs on the same frame as a bounce.
      if (dashMode && CheckIfPlayerInFront()) {
        Chomp();
      }
    }
    


    
    base.Update();
  }

  public void DashLeft() {

    Actor.AnimationController.Play(properties.dashAnimation, false, true, true);
    // The second argument always gets the positive magnitude of dashSpeed, whatever the direction.
    Actor.SetInputVelocityX(properties.dashSpeed * -1, Mathf.Abs(properties.dashSpeed));
    Audio.PlaySoundEffect("sfx_boss_lemongrab_dashstart");
    
  }

  public void DashRight() {
    
    Actor.AnimationController.Play(properties.dashAnimation, false, true, true);
    Actor.SetInputVelocityX(properties.dashSpeed, Mathf.Abs(properties.dashSpeed));
    Audio.PlaySoundEffect("sfx_boss_lemongrab_dashstart");
    
  }

  public void StopDash() {

    Actor.SetInputVelocityX(0, 0);

  }

  /// <summary>
  /// Reverses facing and restarts the dash the other way; a facing other than 1 or -1 does nothing.
  /// </summary>
  public void Flip() {
    if (Actor.GetFacing() == 1) {
      Actor.SetFacingLeft();
      DashLeft();
    }
    else if (Actor.GetFacing() == -1) {
      Actor.SetFacingRight();
      DashRight();
    }
  }

  public bool CheckIfPlayerInFront() {

    // Bite box in front of the boss: with centre x 5, extents 1, chompRange 2 and facing -1 it
    // spans x 4 to 2, from the collider bottom up one TILE_SIZE.
    Vector2 topRightBox = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.min.y + TILE_SIZE);
    Vector2 buttomLeftBox = new Vector2((Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + properties.chompRange) * Actor.GetFacing()), Actor.Collider2D.bounds.min.y);
    
    Collider2D playerCollider = Physics2D.OverlapArea(topRightBox, buttomLeftBox, LayerMask.GetMask("Player"));

    if (playerCollider != null) {
      return true;
    }

    return false;
  }

  public void Chomp() {

    Actor.AnimationController.Play(properties.dashChompAnimation, false, true, false);
    // The handler is added on each Chomp and removed inside ChopAnimationFinished when it fires.
    Actor.AnimationController.GetClipByName(properties.dashChompAnimation).anim.OnComplete += ChopAnimationFinished;
    StopDash();
    Audio.PlaySoundEffect("sfx_boss_lemongrab_chomp");
    chomped = true;
    dashMode = false;

    // Same box as CheckIfPlayerInFront, so a chomp caused by running out of bounces only hurts a
    // player who is actually in range.
    Vector2 topRightBox = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.min.y + TILE_SIZE);
    Vector2 buttomLeftBox = new Vector2((Actor.Collider2D.bounds.center.x + (Actor.Collider2D.bounds.extents.x + properties.chompRange) * Actor.GetFacing()), Actor.Collider2D.bounds.min.y);

    Collider2D playerCollider = Physics2D.OverlapArea(topRightBox, buttomLeftBox, LayerMask.GetMask("Player"));

    if (playerCollider != null) {
      // The chew target is announced and the player object hidden before damage is applied;
      // ChopAnimationFinished later brings it back through ForcedCharacterSwapIn.
      Messenger.Broadcast<GameObject>("SetChewTarget", playerCollider.gameObject);
      playerCollider.gameObject.SetActive(false);
      DamageEventArgs damageInfo = new DamageEventArgs();
      damageInfo.AttackDirection = 0.0f;
			damageInfo.DamageAmount = properties.chompDamage;
      damageInfo.DamageType = DamageEventArgs.DamageTypes.Normal;
      ReactToDamage react = playerCollider.gameObject.GetComponent(typeof(ReactToDamage)) as ReactToDamage;
      if (react == null) {
        // A player object without ReactToDamage stops the chomp with an exception here.
        throw new MissingComponentException("The " + playerCollider.gameObject.name
                                            + " object is missing the ReactToDamage component. Attackables MUST have this component.");
      }
      react.React(damageInfo);
      playerChomped = true;
      hitPlayerGameObject = playerCollider.gameObject;
    }
    else {
      playerChomped = false;
    }
    

  }

  private void ChopAnimationFinished(AfterEffectAnimation obj) {

    Actor.AnimationController.GetClipByName(properties.dashChompAnimation).anim.OnComplete -= ChopAnimationFinished;
    // The dash state is removed first, so the chew state replaces it instead of stacking on it.
    Actor.StateCollection.Remove(this);

    if (playerChomped && hitPlayerGameObject != null) {
      Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LGChew]);
      Messenger.Broadcast<GameObject, bool, Vector3>("ForcedCharacterSwapIn", hitPlayerGameObject, false, default(Vector3));
      // Cleared so a later chomp cannot reuse this object.
      hitPlayerGameObject = null;
    }
    else {
      LGActor.AttackExecuted();
    }

  }

  bool CheckFacingObstructed() {

    // Rays reach 0.25 units beyond the front edge of the collider.
    float checkRange = 0.25f;

    Vector2 firstPosition = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.max.y);
    Vector2 secondPosition = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.center.y);
    Vector2 thirdPosition = new Vector2(Actor.Collider2D.bounds.center.x + Actor.Collider2D.bounds.extents.x * Actor.GetFacing(), Actor.Collider2D.bounds.min.y);

    // Only the top and middle rays are cast.
    RaycastHit2D[] topHitCheck = Physics2D.RaycastAll(firstPosition, Vector2.right * Actor.GetFacing(), checkRange, LayerMask.GetMask("Terrain"));
    RaycastHit2D[] middleHitCheck = Physics2D.RaycastAll(secondPosition, Vector2.right * Actor.GetFacing(), checkRange, LayerMask.GetMask("Terrain"));

    List<RaycastHit2D> allHitObjects = new List<RaycastHit2D>();
    allHitObjects.AddRange(topHitCheck);
    allHitObjects.AddRange(middleHitCheck);

    Debug.DrawRay(firstPosition, Vector2.right * Actor.GetFacing() * checkRange, Color.magenta);
    Debug.DrawRay(secondPosition, Vector2.right * Actor.GetFacing() * checkRange, Color.magenta);

    foreach (var item in allHitObjects) {
      // Hits on the boss's own collider do not count as a wall.
      if (item.collider != null && item.collider != Actor.Collider2D) {
        return true;
      }
    }
    
    return false;
  }

}
