/*
 * Turns attack button down and up calls into global "AttackButtonDown" and "AttackButtonUp"
 * messages.
 */
using UnityEngine;

public class AttackInputSplitter : MonoBehaviour
{
	public void AttackDown()
	{
		Messenger.Broadcast("AttackButtonDown");
	}

	public void AttackUp()
	{		
		Messenger.Broadcast("AttackButtonUp");
	}
}
