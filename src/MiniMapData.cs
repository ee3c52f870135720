/*
 * Tags a minimap icon with the save-data ID of what it stands for (a chest's location key, a
 * snail's or a boss's key), so the minimap can hide icons of things already collected or beaten.
 */
using UnityEngine;

public class MiniMapData : MonoBehaviour
{
	public string ID;
}
