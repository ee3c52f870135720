/*
 * Drives a cupcake enemy that registers with ObjectLookup for its lifetime and installs a single
 * cherry-bomb attack when activated. It also keeps a cooldown flag: AttackExecuted starts the
 * cooldown, and Update sets attackTimerOver once the cooldown has run out.
 */
using UnityEngine;

public class CupcakeAIActor : AIActor {

	//attack delay
	public float attackDelay;
	private float attackDelayTimer;
	public bool attackTimerOver;

	//Cupcake attack properties
	private CupcakeCherryBombProperties cherryBombProperties;
	private CupcakeCherryBombAttack cherryBombAttack;

	/* AIActor overrides */

	//Initializer
	void Awake () {
		//Register with lookup
		ObjectLookup.manager.RegisterObject(this);

		//Call base
		base.Awake ();
	}

	//destructor
	void OnDestroy () {
		//UnRegister with lookup
		ObjectLookup.manager.UnRegisterObject(this);

		base.OnDestroy();
	}

	//activate self
	public void ActivateSelf () {

		//Set Active state
		isActive = true;

		// Requires a CupcakeCherryBombProperties component on the same object. Its tile detection
		// area is passed to the attack.
		cherryBombProperties = GetComponent<CupcakeCherryBombProperties>();
		
		//setup attacks
		if (cherryBombAttack == null)
			cherryBombAttack = new CupcakeCherryBombAttack(this, cherryBombProperties, cherryBombProperties.detectionAreaInNumberOfTiles);

		AddAIBehavior(cherryBombAttack);
		BehaviorCollection.Push(cherryBombAttack);
	}

	public void DeactivateSelf () {
		//Set deactive state
		isActive = false;
		Rigidbody2D.gravityScale = 0.0f;

		// Clears both the active stack and the registered behaviors, so ActivateSelf must add the
		// attack again.
		BehaviorCollection.Clear();
		EmptyAllValidBehaviors();
	}
	
	
	/* custom overrides */

	public override void Update ()
	{
		// attackDelayTimer starts at 0, so the flag goes true on the first active frame. For
		// example, with attackDelay 3 and AttackExecuted at 10 s, the flag stays false until
		// Time.time passes 13 s.
		if(isActive && !attackTimerOver && Time.time > attackDelayTimer)
		{
			attackTimerOver = true;
		}
		base.Update();
	}

	public void AttackExecuted()
	{
		attackTimerOver = false;
		attackDelayTimer = Time.time + attackDelay;
	}
}
