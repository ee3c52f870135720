/*
 * Lets the player drop through a ladder-top platform: while the player is inside the trigger and
 * Down is pressed or held, collision between the player's collider and colliderToIgnore is
 * switched off.
 */
using UnityEngine;

public class LadderOneSidedPlatform : DeactivateLayerCollision
{
	bool playerOnLadder;
	Collider2D playerCollider;
	
	public override void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			playerOnLadder = true;
			playerCollider = col;
		}
		base.OnTriggerEnter2D(col);
	}
	
	public override void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			playerOnLadder = false;
		}
		base.OnTriggerExit2D(col);
	}
	
	void Update()
	{
		if(playerOnLadder)
		{
			if(Controls.ButtonPressed(ControlButton.DPadDown, false) || Controls.ButtonHeld(ControlButton.DPadDown, false))
			{
				Physics2D.IgnoreCollision (playerCollider, colliderToIgnore);
			}
		}
	}
}
