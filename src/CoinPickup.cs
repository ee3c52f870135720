/*
 * On touch by the player or an object named Fist, plays its sound, hides the coin, then destroys
 * it when the clip ends.
 */
using UnityEngine;

public class CoinPickup : MonoBehaviour 
{
	private AudioClip coinPickupSfx;
	
	private bool audioPlayed;
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player" || col.gameObject.name == "Fist")
		{
    		audio.Play();
			audioPlayed = true;
			renderer.enabled = false;
			Destroy(gameObject, audio.clip.length);
		}
	}
}
