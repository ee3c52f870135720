/*
 * Stand-in for the NGUI localize component of the M2H localization package: keeps the key of the
 * text its label shows. Only the members the game calls.
 */
using UnityEngine;

public class NGUILocalizeM2H : MonoBehaviour
{
	public string key;
}
