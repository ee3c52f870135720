/*
 * One-shot trigger for boss fights: when an object tagged Player enters, it starts the named boss
 * by setting that boss's static activate flag or, for any other name, broadcasts the name as a
 * message. It then closes every BossDoor whose ID matches bossDoorID and deactivates itself so it
 * cannot fire again.
 */
using UnityEngine;
using System.Collections.Generic;


public class SendMessageTrigger : MonoBehaviour 
{
    public string messageName;
    public int bossDoorID; 
    private List<BossDoor> bossDoors = new List<BossDoor>();

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
            if(messageName == "ActivateLemongrab")
            {
                LemongrabAIActor.activate = true; 
            }

            else if(messageName == "ActivateGiantGunter")
            {
                GiantGunterAIActor.activate = true; 
            }
            else if(messageName == "ActivateMagicMan")
			{
				MagicManAIActor.activate = true;
			}
            else if(messageName == "ActivateDoodleWizard")
            {
                DoodleWizardAIActor.activate = true; 
            }
            else
            {
                Messenger.Broadcast(messageName);
            }

            GetBossDoors();
            CloseDoors();

            gameObject.SetActive(false);
		}
	}

    void GetBossDoors()
    {
        // Scans all loaded BossDoor objects; if none match, the list stays empty and no door
        // closes.
        BossDoor[] bossDoorArray = GameObject.FindObjectsOfType<BossDoor>();

        for (int i = 0; i < bossDoorArray.Length; i++)
        {
            if (bossDoorArray[i].bossDoorID == bossDoorID)
            {
                bossDoors.Add(bossDoorArray[i]);
            }
        }
    }

    void CloseDoors()
    {
        foreach(BossDoor door in bossDoors)
        {
            door.CloseDoor(); 
        }
    }
}
