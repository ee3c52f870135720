/*
 * Holds the candy bomb throw and kick forces. On Awake it registers a CandyBombAttack state that
 * uses them with the actor.
 */
using UnityEngine;

public class CandyBombAttackProperties : MonoBehaviour {
	public Vector2 standingThrowForce = new Vector2(7f,7f);
	public Vector2 runningThrowForce = new Vector2(12.5f,12.5f);
	public Vector2 kickForce = new Vector2(5f,5f);

	public void Awake()
	{
		Actor actor = GetComponent<Actor>();
		CandyBombAttack state = new CandyBombAttack(actor, this);
		actor.AddState(state);
	}
}
