/*
 * Acts as the hero's base state. It turns button presses into pushes of the Jump, Move, punch,
 * special-item and Climb states. Each frame it also pushes Falling when he drops without one of
 * the airborne states being active. While entered, it listens for the "LumpyPotion" and
 * "ClimbDelay" messages. ClimbDelay blocks climbing for a short window, and LumpyPotion starts or
 * restarts the LumpyMove state.
 */
using UnityEngine;

public class JakeIdle : ActorState {
	// Delays climbing after a climb delay message
	private float overVinesTimer;
	private float overVinesDelay = 0.1f;

	public JakeIdle(Actor actor)
	{
		// Priority 0 is the level that JakeReactToDamage's ClearExceptPriority0 call is named
		// after.
		Priority = 0;
		StateType = ActorStateType.Idle;
		Actor = actor;
	}
				
	public override void ProcessInput()
	{
		if (Paused) return;
		 
		// Jump input
		if (Controls.ButtonPressed(ControlButton.AButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
		}
			
		// Move Input
		if (Controls.ButtonPressed(ControlButton.DPadLeft, false) || Controls.ButtonPressed(ControlButton.DPadRight, false)) {
			// Move is pushed only when it is not already in the collection, so holding the D-pad
			// never stacks copies of it.
			if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Move])) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
			}
		}

		// Punch attack
		if (Controls.ButtonPressed(ControlButton.BButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.JakePunchAttack]);
		}
		
		if (Controls.ButtonPressed(ControlButton.CButton, true)) {
			// The C button starts whichever special item the inventory holds. With no item, or any
			// other item type, it does nothing.
			if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyBomb) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBombAttack]);
			} else if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyRocket) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyRocket]);
			}
		}

		// Check climbing
		if (Controls.ButtonPressed(ControlButton.DPadUp,true) && OverVines()
		    && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer
		    && !Actor.StateCollection.Contains(ActorStateType.JakePunchAttack)
		    && !Actor.StateCollection.Contains(ActorStateType.JakeGrapple)) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
		    }
		
		if (Controls.ButtonPressed(ControlButton.DPadDown,true) && OverVinesBelow()
		    && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
		    }
	}
	
	public override void Update()
	{
		if (!Paused && !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Jump])
			&& Actor.IsFalling() 
			&& !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Falling])
			&& !Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.LumpyMove])) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Falling]);
		}
	}
	
	public void BadOverVinesTimer() {
		Debug.Log("Climbing delayed");
		// Climbing stays blocked until frame time passes this value. For a message at t=5.00,
		// climbing resumes only on frames after 5.10.
		overVinesTimer = EnhancedTime.TimeAtBeginningOfFrame + overVinesDelay;
	}
	
	public void LumpyPotionActivate() {
		if(Actor.gameObject.activeInHierarchy) {
			
			// If LumpyMove is already on top, its timer is reset before it is pushed again.
			if(Actor.StateCollection.Peek() == Actor.ValidStates[ActorStateType.LumpyMove]) {
				LumpyMovement lm = (LumpyMovement) Actor.ValidStates[ActorStateType.LumpyMove];
				lm.ResetTimer();
			}
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LumpyMove]);
		}
	}
	
	public bool OverVines() {

		// A ray is cast rightward across the collider's full width, starting at the transform's x
		// minus half the width and y plus half the height. Any hit on the Climbable or Ladder
		// layers counts as over vines.
		Vector2 start = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
				
		RaycastHit2D hit = Physics2D.Raycast(start, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
		
		if (hit.collider != null) {
			return true;
		}
		
		return false;
	}

	public bool OverVinesBelow() {
		
		// Works the same way as OverVines, but the ray runs along the bottom edge, so ladders
		// below the feet are found.
		Vector2 start = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
				
		RaycastHit2D hit = Physics2D.Raycast(start, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
		
		Debug.DrawRay(start, Vector2.right * Actor.Collider2D.bounds.size.x, Color.magenta);
		if (hit.collider != null) {
			return true;
		}
		
		return false;
	}
				
	public override void Enter()
	{
		Messenger.AddListener("LumpyPotion", LumpyPotionActivate);
		Messenger.AddListener("ClimbDelay", BadOverVinesTimer);
		// The Idle animation is queued only when grounded, so landing animations are not
		// overridden in mid-air. Continue also accepts edge-grounded.
		if (Actor.IsGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true); 
		}
	}
	
	public override void Continue() {
		if(Actor.IsGrounded() || Actor.IsEdgeGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true);
		}
	}
	
	public override void Stage() {
		Actor.AnimationController.Stop();
	}
}
