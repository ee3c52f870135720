/*
 * Drives a doodle-cat enemy that wanders until a Player-layer collider enters a box around it. It
 * then faces the player, stops, and swaps Wander for the melee attack. Detection is checked every
 * 0.3 s and pauses while a player is detected. AttackExecuted, or recovering from damage, resumes
 * wandering by pushing Wander back.
 */
using UnityEngine;

public class DoodleCatAIActor : AIActor {

	public Vector2 detectionRange;
	public float dashSpeed;

	private bool playerDetected;
	private bool attackRemovedWander;
	private bool wasDamaged = false;
	/// <summary>
	/// Starts at 0, so the first detection check happens once Time.time passes 0.3 s.
	/// </summary>
	private float lastCheck;
	private Vector3 targetPosition;




	//Detection collider
	private Collider2D[] playerhit = new Collider2D[1];


	public void Start () {
		ActivateSelf();
	}

	//activate self
	public void ActivateSelf () {
		isActive = true;
		Rigidbody2D.gravityScale = 1.0f;

		//setup movement behaviors
		AddAIBehavior(new Wander(this));

		//setup attack behaviors
		AddAIBehavior(new DoodleCatAttack(this, GetComponent<DoodleCatAttackProperties>()));

		//Start wander
		BehaviorCollection.Push(ValidBehaviors[AIBehavior.Wander]);
		wasDamaged = false;


		playerDetected = false;
	}

	public void DeactivateSelf () {
		//Set deactive state
		isActive = false;
		Rigidbody2D.gravityScale = 0.0f;

		//Empty valid and queued behavior / states
		BehaviorCollection.Clear();
		EmptyAllValidBehaviors();
	}

	public override void Update ()
	{
		if(!playerDetected)
		{
			if (Time.time - lastCheck > 0.3f) {
				lastCheck = Time.time;
				DetectPlayer();
			}
		}

		// Requires the ReactToDamage component to be a DoodleCatReactToDamage. wasDamaged stays
		// set once a hurt state has been seen on any frame.
		if(((DoodleCatReactToDamage)GetComponent(typeof(ReactToDamage))).IsHurt)
		{
			wasDamaged = true;
		}

		if(wasDamaged)
		{
			// The reset fires only after the cat has left Wander and a player was detected, so a
			// hit taken while wandering waits until a detection.
			if(!BehaviorCollection.Contains(ValidBehaviors[AIBehavior.Wander]))
			{
				if(playerDetected)
				{
					wasDamaged = false;
					playerDetected = false;
					BehaviorCollection.Push(ValidBehaviors[AIBehavior.Wander]);
				}
			}
		}
		

		base.Update ();
	}

	private void DetectPlayer()
	{

		// The box is centered on the cat. For example, at (0,0) with detectionRange (10,4) it
		// spans (-5,2) to (5,-2).
		Vector2 LeftTopCorner = new Vector2(transform.position.x - detectionRange.x / 2, transform.position.y + detectionRange.y / 2);
		Vector2 BottomRigthCorner = new Vector2(transform.position.x + detectionRange.x / 2, transform.position.y - detectionRange.y / 2);
		Debug.DrawLine(LeftTopCorner, BottomRigthCorner,Color.black);
		// The one-slot buffer keeps at most one hit. The call does not clear the slot when nothing
		// overlaps, which is why the slot is reset at the end.
		Physics2D.OverlapAreaNonAlloc(LeftTopCorner,BottomRigthCorner,playerhit,LayerMask.GetMask("Player"));
		if(playerhit[0] != null)
		{
			if(playerhit[0].transform.position.x < transform.position.x){
				targetPosition = playerhit[0].transform.position;
				// Aims 2.67 units short of the player, on the cat's side. If both x values are
				// equal, neither branch runs and the previous target and facing stay.
				targetPosition.x += 2.67f;
				SetFacingLeft();
			}
			else if (playerhit[0].transform.position.x > transform.position.x){
				targetPosition = playerhit[0].transform.position;
				targetPosition.x -= 2.67f;
				SetFacingRight();
			}



			Debug.Log("Player detected pushing Melee");
			((Move)ValidStates[ActorStateType.Move]).StopMove();
			BehaviorCollection.Remove(ValidBehaviors[AIBehavior.Wander]);
			BehaviorCollection.Push(ValidBehaviors[AIBehavior.Melee]);

			((DoodleCatAttack)ValidBehaviors[AIBehavior.Melee]).InitializeAttack(playerhit[0].transform);
			AnimationController.Play("Idle", false, true);

			

			playerDetected = true;


		}
		// Clearing the slot keeps the next check from seeing this hit again.
		playerhit[0] = null;
	}


	public void AttackExecuted()
	{
		playerDetected = false;
		// Pairs with DetectPlayer: clearing playerDetected lets Update check for the player again
		// while the cat wanders.
		BehaviorCollection.Push(ValidBehaviors[AIBehavior.Wander]);	

	}



}
