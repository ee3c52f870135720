/*
 * Turns any damage reaction into a Hit on the Switch on this object or a parent; IsHurt only
 * stores a flag.
 */
using UnityEngine;

public class SwitchReactToDamage : MonoBehaviour, ReactToDamage {
	
	private Switch thisSwitch;
	
	private bool hurt;

	public void Awake()
	{
		thisSwitch = GetComponentInParent<Switch>();
	}


	public void React(DamageEventArgs args)
	{
		thisSwitch.Hit();
	}
	
	public bool IsHurt
	{
		get
		{
			return hurt;
		}
		set
		{
			hurt = value;
		}
	}
}
