/*
 * Handles a one-time pickup. When the player or an object named "Fist" touches it, it unlocks an
 * achievement, broadcasts "LumpyPotion", plays a poof effect and a coin sound, and hides itself.
 * The achievement is granted only inside the arcade when an arcade manager exists, and always when
 * none exists. The static ReActiveAllLumpyPotions restores every potion found in the scene.
 */
using UnityEngine;

public class LumpyPotion : MonoBehaviour
{

    private ParticleSystem lumpyPoofFX;
    private ParticleSystemManager psm;
    public GameObject disableGroup;
	// Use this for initialization
	void Start ()
	{
	    // Each potion creates its own ParticleSystemManager and registers the poof effect, which
	    // the Play call on pickup relies on.
	    psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
	    psm.RegisterEffect("Lumpy_Potion_Poof", ParticleSystemManager.ParticleTypes.Items);
        
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.name == "Fist")
        {
            if(ArcadeGameStart.manager != null)
            {
                //Special handling for arcade games
                if (ArcadeGameStart.manager.inArcade)
                    Game.UnlockAchievementId("ATGW_lumpinawesome");
            }
            else
            {
                //Default handling
                Game.UnlockAchievementId("ATGW_lumpinawesome");
            }

            Messenger.Broadcast("LumpyPotion");
            psm.Play("Lumpy_Potion_Poof", transform);
            Audio.PlaySoundEffect("sfx_pickup_coin");
            DisableGroup();
        }
    }

    void DisableGroup()
    {
        // Disabling the trigger collider stops the pickup from firing again while the group is
        // hidden.
        GetComponent<CircleCollider2D>().enabled = false;
        disableGroup.SetActive(false);
    }
    public void EnableGroup()
    {
        GetComponent<CircleCollider2D>().enabled = true;
        disableGroup.SetActive(true);
    }
    
    
    public static void ReActiveAllLumpyPotions()
    {
        // FindObjectsOfType only returns components on active GameObjects, so a potion whose own
        // object was deactivated is not restored here.
        LumpyPotion[] lumps = FindObjectsOfType(typeof(LumpyPotion)) as LumpyPotion[];
        
        foreach (LumpyPotion lump in lumps)
        {
            lump.EnableGroup();
        }
    }

}
