/*
 * Play button for a world record. With a linked details menu, it switches the menu to downloading
 * mode and starts the world after a short wait. Without a menu it starts the world at once, and
 * with no record it does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class UIButtonPlay : MonoBehaviour {
	public WorldRecord record;
	public UILevelDetails menuController;

    void Awake() {
        Debug.Log(this.record);
    }

	// Use this for initialization
	void OnClick() {
        if (this.GetComponent<AudioSource>() != null)
        {
            this.GetComponent<AudioSource>().Play();
        }

        if (this.record != null && menuController != null)
		{
			menuController.SwitchMenuMode(UILevelDetails.Mode.downloading);

            this.StartCoroutine(this.PlayWorld());
        }
        else if(this.record != null) {
            this.record.PlayWorld();
        }
	}

    /// <summary>
    /// Waits 0.2 seconds of scaled time after the menu switch before starting the world.
    /// </summary>
    private IEnumerator PlayWorld() {
        yield return new WaitForSeconds(0.2f);
        this.record.PlayWorld();
    }
}
