/*
 * Inspector values for the knockback: launch speed and the glyph prefab.
 */
using UnityEngine;

public class DoodleWizardKnockbackProperties : MonoBehaviour 
{
	public float knockbackSpeed;
	public GameObject glyphProjectile;
}
