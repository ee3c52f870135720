/*
 * Idle state for the Ice King, priority 0, which turns button presses into pushes onto the
 * actor's StateCollection: A jumps, left or right moves, B fires his projectile attack, and C uses
 * the held candy bomb or rocket. Up or down starts a climb when a ray along the collider's top or
 * bottom edge finds the Climbable or Ladder layer, no attack is running and the ClimbDelay window
 * has passed. Update pushes Falling when he drops without another airborne state. Enter
 * subscribes to the "LumpyPotion" and "ClimbDelay" messages.
 */
using UnityEngine;

public class IceKingIdle : ActorState
{
	private float overVinesTimer;
	private float overVinesDelay = 0.1f;

	public IceKingIdle(Actor actor)
	{
		Priority = 0;
		StateType = ActorStateType.Idle;
		Actor = actor;
	}

	public override void ProcessInput()
	{
		if (Paused) return;

		if (Controls.ButtonPressed(ControlButton.AButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Jump]);
		}

		// Move is pushed only when absent, so holding a direction never stacks copies of it.
		if (Controls.ButtonPressed(ControlButton.DPadLeft, false) || Controls.ButtonPressed(ControlButton.DPadRight, false)) {
			if (!Actor.StateCollection.Contains(Actor.ValidStates[ActorStateType.Move])) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Move]);
			}
		}

		if (Controls.ButtonPressed(ControlButton.BButton, true)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.ProjectileAttack]);
		}

		if (Controls.ButtonPressed(ControlButton.CButton, true)) {
			if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyBomb) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyBombAttack]);
			} else if (BadServiceLocator.GetInventory().SpecialItemHeldType == Collectables.CandyRocket) {
				Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.CandyRocket]);
			}
		}

		if (Controls.ButtonPressed(ControlButton.DPadUp, true) && OverVines()
		    && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer
		    && !Actor.StateCollection.Contains(ActorStateType.ProjectileAttack)) {
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.Climb]);
		}

		if (Controls.ButtonPressed(ControlButton.DPadDown, true) && OverVinesBelow()
		    && EnhancedTime.TimeAtBeginningOfFrame > overVinesTimer
		    && !Actor.StateCollection.Contains(ActorStateType.ProjectileAttack)) {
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
		overVinesTimer = EnhancedTime.TimeAtBeginningOfFrame + overVinesDelay;
	}

	public void LumpyPotionActivate() {
		if (Actor.gameObject.activeInHierarchy) {
			// If LumpyMove is already on top, its timer is restarted before it is pushed again.
			if (Actor.StateCollection.Peek() == Actor.ValidStates[ActorStateType.LumpyMove]) {
				LumpyMovement lumpyMovement = (LumpyMovement)Actor.ValidStates[ActorStateType.LumpyMove];
				lumpyMovement.ResetTimer();
			}
			Actor.StateCollection.Push(Actor.ValidStates[ActorStateType.LumpyMove]);
		}
	}

	/// <summary>
	/// A ray from the collider's top-left corner across its full width.
	/// </summary>
	public bool OverVines() {
		Vector2 start = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y + Actor.Collider2D.bounds.extents.y);
		RaycastHit2D hit = Physics2D.Raycast(start, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
		return hit.collider != null;
	}

	/// <summary>
	/// The same sweep along the bottom edge.
	/// </summary>
	public bool OverVinesBelow() {
		Vector2 start = new Vector2(Actor.transform.position.x - Actor.Collider2D.bounds.extents.x, Actor.transform.position.y - Actor.Collider2D.bounds.extents.y);
		RaycastHit2D hit = Physics2D.Raycast(start, Vector2.right, Actor.collider2D.bounds.size.x, LayerMask.GetMask("Climbable", "Ladder"));
		return hit.collider != null;
	}

	public override void Enter()
	{
		Messenger.AddListener("LumpyPotion", LumpyPotionActivate);
		Messenger.AddListener("ClimbDelay", BadOverVinesTimer);
		if (Actor.IsGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true);
		}
	}

	public override void Continue() {
		if (Actor.IsGrounded() || Actor.IsEdgeGrounded()) {
			Actor.AnimationController.AddToQueue("Idle", false, true);
		}
	}

	public override void Stage() {
		Actor.AnimationController.Stop();
	}
}
