/*
 * Launches a player who enters its trigger from launchPoint: a player in LumpyMove dashes along
 * direction, and any other player is pushed into the jump state and spring-jumped.
 */
using UnityEngine;

public class SpringPlatform : MonoBehaviour 
{
	public Transform launchPoint;

	public Vector2 direction;

	public int spaces;

	public float speed;
	
	public AEAnimationControllerTk2dNew animationController;
	
	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			collider.transform.position = launchPoint.transform.position;
			
			
			Actor playerActor = collider.GetComponent<Actor>();
			if(playerActor.StateCollection.Contains(ActorStateType.LumpyMove))
			{
				((LumpyMovement)playerActor.ValidStates[ActorStateType.LumpyMove]).Dash(direction, true);
			}
			else
			{
				playerActor.isSpringJumping = true;
				// The jump state is pushed first, then SpringJump is called on that same state.
				playerActor.StateCollection.Push(playerActor.ValidStates[ActorStateType.Jump]);
				JumpC jumpC = (JumpC)playerActor.ValidStates[ActorStateType.Jump];
				
				// Force is spaces in tiles, e.g. 4 spaces give 4 * TILE_SIZE.
				float force = spaces * Game.TILE_SIZE;
				jumpC.SpringJump(direction, force);
				
				if(animationController != null)
				{
					animationController.Play("Spring", false, true, false);
				}
			}

		}
	}
	
	//just adding the spring to interchange between its idle animation and its bounce animation
	void Start()
	{
		if(animationController)
		{
			// Subscribed once here and removed in OnDisable.
			animationController.GetClipByName("Spring").anim.OnComplete += springOnComplete;
		}
	}
	
	void OnDisable()
	{
		if(animationController)
		{
			animationController.GetClipByName("Spring").anim.OnComplete -= springOnComplete;
		}
	}
	
	void springOnComplete(AfterEffectAnimation aeAnim)
	{
		if(animationController != null)
		{
			animationController.Play("Idle", false, true, false);
		}
	}
}
