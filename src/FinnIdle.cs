/*
 * Idle state for the hero, priority 0, which turns button presses into pushes onto the actor's
 * StateCollection from its ValidStates table. A starts a jump, left or right starts a move, B
 * starts the melee combo, and C starts the attack matching the inventory's held special item. Up
 * or down starts a climb when a ray finds the Climbable or Ladder layer. Update adds the falling
 * state when the actor drops without another airborne state. Enter subscribes to the "LumpyPotion"
 * and "ClimbDelay" messages; the latter opens a short window in which climbing is refused.
 */
using UnityEngine;

public class FinnIdle : ActorState {
	/// <summary>
	/// Time before which climbing is refused; BadOverVinesTimer sets it to the frame start plus
	/// overVinesDelay (0.1s).
	/// </summary>
	private float overVinesTimer;
	private float overVinesDelay = .1f;
	
	public FinnIdle(Actor actor)
    {
        Priority = 0;
        StateType = ActorStateType.Idle;
        this.Actor = actor;
    }

	public override void ProcessInput() {
		if (Controls.ButtonPressed(ControlButton.AButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
		}
		
		// The Contains guard keeps a second Move from being pushed while one is already in the
		// collection.
		if (Controls.ButtonPressed(ControlButton.DPadLeft, false) || Controls.ButtonPressed(ControlButton.DPadRight, false)) {
			if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Move])) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
			}
		}
		
		if (Controls.ButtonPressed(ControlButton.BButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.MeleeComboAttack]);
		}

		if (Controls.ButtonPressed (ControlButton.CButton, true)) {
			// Only CandyBomb and CandyRocket map to attacks; with any other held type, C does
			// nothing.
			if(BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyBomb){
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBombAttack]);
			} else if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyRocket) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyRocket]);
			}
		}

		// Climbing up needs vines along the collider's top edge, the ClimbDelay window to have
		// passed, and no combo or charged attack in the collection, so pressing up mid-swing does
		// not start a climb.
		if (Controls.ButtonPressed (ControlButton.DPadUp, true) && OverVines () 
		    && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer 
		    && !Actor.StateCollection.Contains(ActorStateType.MeleeComboAttack) 
		    && !Actor.StateCollection.Contains(ActorStateType.MeleeChargeAttack)) {
						
			Actor.StateCollection.Push (Actor.ValidStates [ActorStateType.Climb]);
		}
		
		// Same rules as climbing up, but it tests the bottom edge, so the actor can climb down
		// from vines it stands over.
		if (Controls.ButtonPressed (ControlButton.DPadDown, true) && OverVinesBelow () 
			&& EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer 
			&& !Actor.StateCollection.Contains(ActorStateType.MeleeComboAttack) 
			&& !Actor.StateCollection.Contains(ActorStateType.MeleeChargeAttack)) {
						
			Actor.StateCollection.Push (Actor.ValidStates [ActorStateType.Climb]);
		}
	}
	
	public override void Update() {
		if (!Paused) {
			// Falling is pushed once, and only when no Jump, Falling or LumpyMove state is
			// present, so those airborne states do not get a Falling state stacked on them.
			if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Jump]) &&
			   Actor.IsFalling() &&   !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Falling]) && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove])) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Falling]);
			}
		}
	}
	
	public void BadOverVinesTimer() {
		overVinesTimer = EnhancedTime.TimeAtBeginningOfFrame + overVinesDelay;
	}
	
	public void LumpyPotionActivate() {
		if (Actor.gameObject.activeInHierarchy) {
			// If LumpyMove is already on top, its timer is restarted before it is pushed again;
			// nothing happens while the object is inactive in the hierarchy.
			if (Actor.StateCollection.Peek() == Actor.ValidStates[ActorStateType.LumpyMove]) {
				LumpyMovement lumpyMovement = (LumpyMovement) Actor.ValidStates[ActorStateType.LumpyMove];
				lumpyMovement.ResetTimer();
			}
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LumpyMove]);
		}
	}
	
	/// <summary>
	/// Casts a horizontal ray from the collider's top-left corner across its full width, so any
	/// climbable tile overlapping the head height counts. For example, at x 10 with extents.x 0.5,
	/// the ray starts at 9.5 and has length 1.
	/// </summary>
	public bool OverVines () {
		Vector2 position = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, 
			Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
		
		RaycastHit2D hit = Physics2D.Raycast(position, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask(new string[2]{"Climbable", "Ladder"}));

		Debug.DrawRay (position, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);
		
		if (hit.collider != null) {
			return true;
		}
		return false;
	}
	
	public bool OverVinesBelow() {
		Vector2 position = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, 
		                               Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
		
		RaycastHit2D hit = Physics2D.Raycast(position, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask(new string[2]{"Climbable", "Ladder"}));
		
		Debug.DrawRay (position, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);
		
		if (hit.collider != null) {
			return true;
		}
		return false;
	}
	
	public override void Enter() {
		Messenger.AddListener("LumpyPotion", this.LumpyPotionActivate);
		Messenger.AddListener ("ClimbDelay", this.BadOverVinesTimer);
		
		if (Actor.IsGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true);
		}
		
		base.Enter();
	}
	
	public override void Continue() {
		// Unlike Enter, Continue also queues Idle on edge grounding.
		if (Actor.IsGrounded() || Actor.IsEdgeGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true);
		}
		
		base.Continue();
	}
}
