/*
 * Runs an in-app purchase window. It shows the Doodle Kingdom button or a checkmark depending on
 * whether that theme is unlocked, reports the outcome to tempCallback, and destroys itself after
 * playing its Disable animation.
 */
using UnityEngine;
using System.Collections;

public class IAP : MonoBehaviour
{
	public Animator animator;
	private bool pressed = false;
	public System.Action<bool> tempCallback;

	public GameObject doodleKingdomButton;
	public GameObject doodleKingdomCheckmark;

	public void OnEnable()
	{
		if(Unlocks.HasUnlockedTheme(Theme.DoodleKingdom))
		{
			doodleKingdomButton.SetActive(false);
			doodleKingdomCheckmark.SetActive(true);
		}
		else
		{
			doodleKingdomButton.SetActive(true);
			doodleKingdomCheckmark.SetActive(false);
		}
	}
 
	public void Close()
	{
		// pressed makes Close act once, so repeated taps neither report false twice nor start a
		// second destroy.
		if(pressed == false)
		{
			pressed = true;

			if(tempCallback != null)
			{
				tempCallback(false);
			}

			animator.Play("Disable");
			StartCoroutine("Destroy");
		}
	}

	private IEnumerator Destroy()
	{
		// The half-second wait gives the Disable animation time to play before the object is
		// destroyed.
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}

	public void PurchaseItemDungeonTheme()
	{
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopIAP ("PURCHASE NEW THEME", "Purchase a new theme for create mode", "menu_featured_IAP_buttons_dungeon", "FREE", delegate(bool confirmed) {
			if(confirmed){
			}
			else
			{
				Debug.Log ("Cancel purchase");
			}
		});	
	}
	public void PurchaseItemNightosphere()
	{
		GameObject popupWindow = Instantiate(Resources.Load ("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
		popupWindow.GetComponent<MessagePopUp>().PopIAP ("PURCHASE NEW THEME", "Purchase a new theme for create mode", "menu_featured_IAP_buttons_nightosphere", "$3.99", delegate(bool confirmed) {
			if(confirmed){
			}
			else
			{
				Debug.Log ("Cancel purchase");
			}
		});	
	}
	public void PurchaseItemDoodleKingdom()
	{
		// Reports true before unlocking the theme, then swaps the button for the checkmark and
		// destroys the window 0.8 seconds later.
		if(tempCallback != null)
		{
			Debug.Log("temp call back true");
			tempCallback(true);
		}
		Unlocks.UnlockCreatorPack(Theme.DoodleKingdom);
		doodleKingdomButton.SetActive(false);
		doodleKingdomCheckmark.SetActive(true);
		animator.Play("Disable");
		StartCoroutine("DestroySelf");
	}

	private IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject);
	}
}
