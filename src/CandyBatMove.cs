/*
 * Movement state for the candy bat. It keeps the running animation playing while not paused or
 * staged and turns off gravity on Enter. MoveUp and MoveDown drive the vertical input velocity.
 */
using UnityEngine;

public class CandyBatMove : Move {

	private MoveProperties properties;
	private Vector2 moveDirection = Vector2.right;

	public CandyBatMove(Actor actor, MoveProperties properties):base(actor, properties)
	{
		Priority = 1;
		this.properties = properties;
		StateType = ActorStateType.CandyBatMove;
		this.Actor = actor;
	}

	public override void Update()
	{			

		// The clip is replayed only when it is neither playing nor queued, so running this check
		// every frame doesn't restart it.
		if(properties.runningAnimation != string.Empty && 
			!Actor.AnimationController.IsClipPlaying(properties.runningAnimation) && 
			!Actor.AnimationController.QueueContains(properties.runningAnimation) && 
			!Paused && !Staged)
		{
			Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
		}
	}

	public override void Enter()
	{

		if(!Staged)
			Actor.AnimationController.Stop();
		
		if(!Paused && properties.runningAnimation != string.Empty)
			Actor.AnimationController.Play(properties.runningAnimation, true, true, true);
		
		Actor.Rigidbody2D.gravityScale = 0;
	}

	public virtual void MoveUp()
	{
		// maxSpeed goes through Mathf.Abs, so a negative setting still gives a positive cap.
		Actor.SetInputVelocityY(Vector2.up.y * properties.speed, Mathf.Abs(properties.maxSpeed));
	}

	public virtual void MoveDown() {
		Actor.SetInputVelocityY(-Vector2.up.y * properties.speed, Mathf.Abs(properties.maxSpeed));
	}

	public override void Exit()
	{
		Actor.AnimationController.Stop();
	}

}
