/*
 * Hides the chest body until its lock is opened, and shows it once a key unlock event arrives or
 * the save data says this lock was opened. The key unlock comes through the Lockable, and the
 * saved record is checked in Start or in Activate. On opening it hides the lock visuals and shows
 * the chest. It also gives the chest a GUID carrying this object's ID, so the chest's own saved
 * state is keyed to the same ID. A key unlock also records the ID in the open-locks save list.
 */
using UnityEngine;
using System.Collections;

public class LockedChest : MonoBehaviour {

	[SerializeField] Lockable lockable;
	[SerializeField] GameObject locks;
	[SerializeField] GameObject chest;
	[SerializeField] AEAnimationControllerTk2dNew animator;
    public tk2dSprite designModeSprite;

	public void Awake()
	{
		// Subscribing in Awake wires the key event before Start or any Activate call can run.
		if (lockable != null)
			lockable.OnUnlockEvent += UnlockWithKey;
	}
    void OnDestroy()
    {
        Debug.Log("destroyed locked chest");
    }
	
	public void Start()
	{
		// The chest always starts hidden; only a saved open-lock record below shows it again on
		// load.
		if(chest != null)
		  chest.SetActive(false);

	    if(GetComponent<GUID>() != null && GameSaveData.HasOpenedLock(GetComponent<GUID>().ID))
	    {
	        if (locks != null)
                locks.SetActive(false);
	        chest.SetActive(true);
	        // The chest gets a fresh GUID copying this lock's ID, so whatever the chest saves is
	        // stored under the same key.
	        chest.AddComponent<GUID>().ID = GetComponent<GUID>().ID;
	    }
	}

    public void Activate()
    {
        // Unity's overloaded == is true for a destroyed component, so a call arriving after
        // destruction does nothing.
        if (this == null) return;

        if (GetComponent<GUID>() != null && GameSaveData.HasOpenedLock(GetComponent<GUID>().ID))
        {
            if (locks != null)
                locks.SetActive(false);
            chest.SetActive(true);
            chest.AddComponent<GUID>().ID = GetComponent<GUID>().ID;
        }
    }

    void OnEnable()
    {
        ObjectLookup.manager.RegisterObject(this);
        Debug.Log("Check locked chest");
    }

    void OnDisable()
    {
        ObjectLookup.manager.UnRegisterObject(this);
    }
    
    void UnlockWithKey(object sender)
    {
        
        if (locks != null)
            locks.SetActive(false);
        
        if(animator != null)
        animator.Play();

        if (designModeSprite)
        {
            designModeSprite.SetSprite("TreasureChest_Breakable");
        }

        if (GetComponent<GUID>() != null)
        {
            // Saved before the chest appears, so leaving the scene during the delay still counts
            // the lock as opened.
            GameSaveData.AddToOpenLocks(GetComponent<GUID>().ID);
        }

        StartCoroutine("EnableChestAfterAFrame");

    }

    IEnumerator EnableChestAfterAFrame()
    {
        // Waits one frame, so the chest becomes active a frame after the locks are hidden and the
        // animation starts.
        yield return null;

        chest.SetActive(true);
        if (GetComponent<GUID>() != null)
        {
            chest.AddComponent<GUID>().ID = GetComponent<GUID>().ID;
        }
    }
}
