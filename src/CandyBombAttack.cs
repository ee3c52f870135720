/*
 * Player state that throws a candy bomb. While active it pauses Idle. Releasing the C button
 * spends a candy bomb from the inventory, spawns the bomb prefab at the actor and launches it with
 * an impulse. The state then resumes Idle and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CandyBombAttack : ActorState {
	private CandyBombAttackProperties properties;
	private GameObject bombObj;
	private List<GameObject> bombList = new List<GameObject>();
	private float pauseMovementDelay = 0.5f;
	private float pauseMoveTimer;

	public CandyBombAttack(Actor actor, CandyBombAttackProperties properties) {
		Priority = 3;
		this.properties = properties;
		StateType = ActorStateType.CandyBombAttack;
		Actor = actor;

		bombObj = Resources.Load("Prefabs/Interactables/CandyBomb") as GameObject;

	}

	public override void Enter()
	{
		Actor.PauseState(ActorStateType.Idle);
		base.Enter();
	}

	public override void ProcessInput()
	{
		if(Controls.ButtonPressed(ControlButton.CButton, true) && !Paused) {
		}

		if(Controls.ButtonReleased(ControlButton.CButton, true) && !Paused) {
			ThrowBomb();
		}
	}

	public void ThrowBomb()
	{
		// With no items the method returns before Idle is resumed or the state is removed, so the
		// state stays active and a later release tries again.
		if(BadServiceLocator.GetInventory().SpecialItemCount <= 0)
			return;
		else
			BadServiceLocator.GetInventory().RemoveCandyBomb();

		CandyBomb placeBomb = null;

		if(placeBomb == null) {
			GameObject assignBomb = Object.Instantiate(bombObj, Actor.transform.position, Actor.transform.rotation) as GameObject;
			placeBomb = assignBomb.GetComponent<CandyBomb>();
		}
		
		placeBomb.gameObject.SetActive(true);
		placeBomb.transform.position = Actor.transform.position;
		Vector2 throwForce = properties.standingThrowForce;
		// Running throws use (12.5, 12.5) by default against (7, 7) when standing. The x part is
		// multiplied by GetFacing, so the bomb goes the way the actor faces.
		if(Actor.StateCollection.Contains(ActorStateType.Move))
		 {
			throwForce = properties.runningThrowForce;
			placeBomb.throwType = CandyBomb.ThrowType.RunningThrow;
		}
		else
		{
			throwForce = properties.standingThrowForce;
			placeBomb.throwType = CandyBomb.ThrowType.StandingThrow;
		}

		placeBomb.kickForce = properties.kickForce;
		placeBomb.GetComponent<Rigidbody2D>().AddForce(new Vector2(throwForce.x * Actor.GetFacing(), throwForce.y), ForceMode2D.Impulse);
		Actor.ResumeState(ActorStateType.Idle);
		Actor.StateCollection.Remove(this);
	}



	
	public override void Continue()
	{
		base.Continue();
	}
}
