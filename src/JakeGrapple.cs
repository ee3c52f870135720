/*
 * Jake's grapple, entered from JakePunchAttack when his fist lands on a wall. The fist stays on the
 * wall edge given to SetEdgeOfWall while Jake's body is pulled towards it at the punch's speedIn,
 * the stretched arm shrinking to span the gap. The state ends when the arm has shrunk to nothing
 * (the gap is down to the punch offset). Like the punch it
 * holds the body kinematic and pauses Idle, Jump and Move; Exit undoes that and puts the arm away.
 */
using UnityEngine;

public class JakeGrapple : ActorState
{
	private JakePunchAttackProperties properties;
	private float PUNCH_OFFSET = 0.4f;
	private float wallX;

	public JakeGrapple(Actor actor)
	{
		Priority = 3;
		StateType = ActorStateType.JakeGrapple;
		Actor = actor;
		properties = actor.GetComponent<JakePunchAttackProperties>();
	}

	/// <summary>
	/// World x of the wall face the fist holds on to.
	/// </summary>
	public void SetEdgeOfWall(float x)
	{
		wallX = x;
	}

	public override void Enter()
	{
		Actor.PauseState(ActorStateType.Idle);
		Actor.PauseState(ActorStateType.Jump);
		Actor.PauseState(ActorStateType.Move);

		Actor.SetInputVelocityX(0, 0);
		Actor.SetVelocityModifier(Vector2.zero, 0);
		Actor.Rigidbody2D.isKinematic = true;
		Actor.Rigidbody2D.velocity = Vector2.zero;

		properties.jakeArm.SetActive(true);
		properties.jakeFist.SetActive(true);
	}

	public override void Update()
	{
		// The pull never passes the point where the arm would be shorter than zero.
		float gap = Mathf.Abs(wallX - Actor.transform.position.x) - PUNCH_OFFSET;
		float step = Mathf.Min(Time.deltaTime * properties.speedIn, Mathf.Max(gap, 0f));
		Actor.AddToTransform(new Vector2(step * Actor.GetFacing(), 0f));
		gap -= step;

		properties.jakeFist.transform.SetScaleX(Actor.GetFacing());
		properties.jakeFist.transform.SetLocalX((properties.jakeFistStartPosition.x + gap) * Actor.GetFacing());
		properties.jakeArmSprite.scale = new Vector3(gap * Actor.GetFacing(), 1, 1);

		if (gap <= 0f) {
			Actor.StateCollection.Remove(this);
		}
	}

	public override void Exit()
	{
		Actor.Rigidbody2D.isKinematic = false;
		properties.jakeFist.transform.SetLocalX(properties.jakeFistStartPosition.x);
		properties.jakeArm.SetActive(false);
		properties.jakeFist.SetActive(false);
		Actor.ResumeState(ActorStateType.Idle);
		Actor.ResumeState(ActorStateType.Jump);
		Actor.ResumeState(ActorStateType.Move);
	}
}
