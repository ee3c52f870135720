/*
 * Turns damage into chest opening: explosions call Openable.ImmediatelyOpen, and any other damage
 * type calls Openable.Hit.
 */
using UnityEngine;

public class ChestReactToDamage : MonoBehaviour, ReactToDamage {
	
	private Openable openable;
	
	private bool hurt;
	
	// Use this for initialization
	public void Awake () {
		// Openable must be on the same object, because React uses it without a null check.
		openable = GetComponent<Openable>();
	}
	
	public void React (DamageEventArgs args) {
		// Explosions open the chest at once, any other hit only strikes it
		if (args.DamageType == DamageEventArgs.DamageTypes.Explosion) {
			openable.ImmediatelyOpen();
		}
		else
			openable.Hit();
	}
	
	public bool IsHurt{
	    get{
	        return hurt;

	    }

	    set{
	        hurt = value;

	    }

	}
}
