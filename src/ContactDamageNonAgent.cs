/*
 * A ContactDamage subtype with no added members, which DamagePillar looks up by type.
 */
using UnityEngine;

public class ContactDamageNonAgent : ContactDamage 
{
	
}
