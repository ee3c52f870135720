/*
 * A 2D Toolkit UI button that returns the GiantGunterBoss actor to its starting position with 100
 * hit points, cleared behaviors and inactive flags, and re-enables the trigger that starts the
 * fight.
 */
using UnityEngine;

public class ResetBossButton : MonoBehaviour 
{
	GiantGunterAIActor GGActor;
	SendMessageTrigger GGTrigger;
	Vector3 originalPosition;
	tk2dUIItem button;
	
	void Start ()
	{
		button = GetComponent<tk2dUIItem>();
		button.OnDown += ResetBoss;
		GGActor = GameObject.Find("GiantGunterBoss").GetComponent<GiantGunterAIActor>();
		
		// The last trigger whose object name ends with "Gunter" is the one kept; if none matches,
		// GGTrigger stays null.
		SendMessageTrigger[] sendMessageTriggers = FindObjectsOfType<SendMessageTrigger>();
		for(int i = 0; i < sendMessageTriggers.Length; i++)
		{
			if(sendMessageTriggers[i].gameObject.name.EndsWith("Gunter"))
			{
				GGTrigger = sendMessageTriggers[i];
			}
		}
		originalPosition = GGActor.transform.position;
	}
	
	void ResetBoss()
	{
		GGActor.BehaviorCollection.Clear();
		GGActor.attackTimerOver = false;
		GGActor.activated = false;
		GGActor.SetInputVelocityX(0f, 0f);
		GGActor.transform.position = originalPosition;
		GGActor.gameObject.GetComponent<Health>().CurrentHitPoints = 100f;
		GGTrigger.gameObject.SetActive(true);
	}
}
