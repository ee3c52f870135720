/*
 * Candy bat AI that registers itself with ObjectLookup for its lifetime. It stays idle until
 * ActivateSelf adds its patrol behaviour and CandyBatMove state and switches gravity off. Update
 * drops the patrol once Health reports the bat dead, and DeactivateSelf clears all behaviours.
 */
using UnityEngine;

public class CandyBatAIActor : AIActor
{
	public int spacesToMove;
	public Vector2 startDirection;
	private Health mHealth;

	//Called when the object spawns in.
	private void Awake() {
		ObjectLookup.manager.RegisterObject(this);
		base.Awake();
	}



	private void OnDestroy() {
		ObjectLookup.manager.UnRegisterObject(this);
		base.OnDestroy();
	}

	//Called by script on spawn in.
	public void ActivateSelf() {
		isActive = true;
		AddAIBehavior(new CandyBatPatrol(this, spacesToMove, startDirection));
		AddState(new CandyBatMove(this, GetComponent<MoveProperties>()));

		// mHealth is first read in Update, which uses it only after this method has set isActive.
		mHealth = GetComponent<Health>();

		BehaviorCollection.Push(ValidBehaviors[AIBehavior.CandyBatPatrol]);

		Rigidbody2D.gravityScale = 0;

	}

	//Called by script on disable
	public void DeactivateSelf() {
		isActive = false;

		Rigidbody2D.gravityScale = 0;

		BehaviorCollection.Clear();
		EmptyAllValidBehaviors();
	}

	public override void Update()  { 


		if(isActive) {
			
			if(!mHealth.IsAlive) {	
				BehaviorCollection.Remove(ValidBehaviors[AIBehavior.CandyBatPatrol]);
			}	
		}

		base.Update();
	}
}
