/*
 * Grants candy armor to whoever touches the pickup: a Player-tagged object, or a JakeFist whose
 * parent holds the CandyArmor. It then plays a sound, hides the pickup group and turns its
 * collider off, and Update restores both 20 seconds later.
 */
using UnityEngine;

public class CandyArmorPickup : MonoBehaviour {
	public GameObject disableGroup;
	float reactivateTimer;

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player" || col.gameObject.name == "JakeFist")
		{
			if(col.gameObject.name == "JakeFist")
			{
				if(col.gameObject.transform.parent.gameObject.GetComponent<CandyArmor>() != null)
				{
					col.gameObject.transform.parent.gameObject.GetComponent<CandyArmor>().ActivateCandyArmor();
				}
			}
			else
			{
				if(col.gameObject.GetComponent<CandyArmor>() != null)
				{
					col.gameObject.GetComponent<CandyArmor>().ActivateCandyArmor();
				}
			}
			Audio.PlaySoundEffect("sfx_pickup_coin");
			DisableGroup();
		}
	}

	void Update()
	{
		if(!disableGroup.activeInHierarchy && EnhancedTime.TimeAtBeginningOfFrame > reactivateTimer)
		{
			EnableGroup();
		}
	}

	void DisableGroup()
	{
		GetComponent<CircleCollider2D>().enabled = false;
		// The collider stays off until Update sees this deadline pass, so each cycle grants armor
		// once.
		reactivateTimer = EnhancedTime.TimeAtBeginningOfFrame + 20f;
		disableGroup.SetActive(false);
	}

	public void EnableGroup()
	{
		GetComponent<CircleCollider2D>().enabled = true;
		disableGroup.SetActive(true);
	}
}
