/*
 * Player state that fires a candy rocket on C button release. It spends a candy rocket from the
 * inventory and makes a fresh, inactive rocket from the prefab. It then places the rocket at the
 * actor, points it the way the actor faces, activates it and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CandyRocketAttack : ActorState {
	private CandyRocketAttackProperties properties;
	private GameObject rocketObj;
	private List<GameObject> rocketList = new List<GameObject>();

	public CandyRocketAttack(Actor actor, CandyRocketAttackProperties properties) {
		Priority = 3;
		this.properties = properties;
		StateType = ActorStateType.CandyRocket;
		Actor = actor;

		rocketObj = Resources.Load("Prefabs/Interactables/CandyRocket") as GameObject;
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void ProcessInput()
	{
		if(Controls.ButtonReleased(ControlButton.CButton, true))
			FireRocket();

		base.ProcessInput();
	}

	void FireRocket()
	{
		if(BadServiceLocator.GetInventory().SpecialItemCount <= 0)
			return;
		else
			BadServiceLocator.GetInventory().RemoveCandyRocket();

		GameObject rocket = GetRocket();
		rocket.transform.position = Actor.transform.position;
		rocket.GetComponent<CandyRocket>().SetDirection(Actor.GetFacing());
		// Activation comes last, so the rocket's OnEnable records this launch position as
		// previousPosition and starts its timers from here.
		rocket.SetActive(true);
		Actor.StateCollection.Remove(this);
	}

	GameObject GetRocket()
	{
		return AddNewRocket();
	}

	GameObject AddNewRocket()
	{
		GameObject rocket = Object.Instantiate(rocketObj) as GameObject;
		rocket.SetActive(false);
		return rocket;
	}
}
