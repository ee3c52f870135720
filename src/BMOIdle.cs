/*
 * Idle state for the BMO character, the base of its state stack at priority 0. Each input step it
 * pushes the jump, move, projectile-attack, special-item or climb state onto the actor's state
 * collection. Each update it pushes falling when the actor drops with no other airborne state
 * present. On entry it subscribes to the lumpy-potion and climb-delay messages, and a climb-delay
 * message blocks climbing for a short time. Two horizontal raycasts along the collider's top and
 * bottom edges decide whether there are vines above or below.
 */
using UnityEngine;

public class BMOIdle : ActorState {

    private float overVinesTimer;
    private float overVinesDelay = 0.1f;

    public BMOIdle(Actor actor) {
        Priority = 0;
        StateType = ActorStateType.Idle;
        Actor = actor;
    }

    public override void ProcessInput() {
        if (Paused) {
            return;
        }

        if (Controls.ButtonPressed(ControlButton.AButton, true)) {
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
        }

        if (Controls.ButtonPressed(ControlButton.DPadLeft, false) || Controls.ButtonPressed(ControlButton.DPadRight, false)) {
            // Move is pushed only when absent, so repeated direction input never stacks copies of
            // it.
            if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Move])) {
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
            }
        }

        if (Controls.ButtonPressed(ControlButton.BButton, false)) {
            // Move is taken off before the attack is pushed, so walking stops while firing and the
            // attack state handles sideways input on its own.
            Actor.StateCollection.Remove(Actor.ValidStates[ActorStateType.Move]);
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.BMOProjectileAttack]);
        }

        if (Controls.ButtonPressed(ControlButton.CButton, true)) {
            // The special button does nothing unless the held item is a candy bomb or a candy
            // rocket.
            if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyBomb) {
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBombAttack]);
            } else if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyRocket) {
                Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyRocket]);
            }
        }

        // Climbing must wait until the time set by BadOverVinesTimer has passed, and it is refused
        // while an attack is on the stack.
        if (Controls.ButtonPressed(ControlButton.DPadUp, true) && OverVines() && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer && !Actor.StateCollection.Contains(ActorStateType.BMOProjectileAttack)) {
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
        }

        if (Controls.ButtonPressed(ControlButton.DPadDown, true) && OverVinesBelow() && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer && !Actor.StateCollection.Contains(ActorStateType.BMOProjectileAttack)) {
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
        }
    }

    public override void Update() {
        // Jump, falling and lumpy move each handle being in the air, so falling is pushed only
        // when none of them is already present.
        if (!Paused
            && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Jump])
            && Actor.IsFalling()
            && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Falling])
            && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove])) {
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Falling]);
        }
    }

    public void BadOverVinesTimer() {
        Debug.Log("Climbing delayed");
        // For example, a message at time 3.0 with the 0.1 delay blocks climbing until after 3.1.
        overVinesTimer = EnhancedTime.TimeAtBeginningOfFrame + overVinesDelay;
    }

    public void LumpyPotionActivate() {
        if (Actor.gameObject.activeInHierarchy) {
            // When lumpy movement is already on top, its timer is restarted before it is pushed
            // again.
            if (Actor.StateCollection.Peek() == Actor.ValidStates[ActorStateType.LumpyMove]) {
                LumpyMovement lumpyMovement = (LumpyMovement)Actor.ValidStates[ActorStateType.LumpyMove];
                lumpyMovement.ResetTimer();
            }
            Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LumpyMove]);
        }
    }

    public bool OverVines() {
        // The ray starts at the collider's top-left corner, worked out from the transform position
        // and extents, and runs across the full collider width.
        Vector2 rayOrigin = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));

        if (hit.collider != null) {
            return true;
        }
        return false;
    }

    public bool OverVinesBelow() {
        Vector2 rayOrigin = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));

        Debug.DrawRay(rayOrigin, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);

        if (hit.collider != null) {
            return true;
        }
        return false;
    }

    public override void Enter() {
        Messenger.AddListener("LumpyPotion", LumpyPotionActivate);
        Messenger.AddListener("ClimbDelay", BadOverVinesTimer);

        if (Actor.IsGrounded()) {
            Actor.AnimationController.AddToQueue("Idle", false, true);
        }
    }

    public override void Continue() {
        // On return from a higher state, idle animation is queued on edges as well as on solid
        // ground, unlike Enter.
        if (Actor.IsGrounded() || Actor.IsEdgeGrounded()) {
            Actor.AnimationController.AddToQueue("Idle", false, true);
        }
    }

    public override void Stage() {
        Actor.AnimationController.Stop();
    }
}
