/*
 * On Awake, registers a CandyRocketAttack state with the sibling Actor component.
 */
using UnityEngine;

public class CandyRocketAttackProperties : MonoBehaviour {

	public void Awake()
	{
		Actor actor = GetComponent<Actor>();
		CandyRocketAttack state = new CandyRocketAttack(actor, this);
		actor.AddState(state);
	}
}
