/*
 * Carries the stable id under which an object's progress is saved: collected pickups, opened
 * chests and locks, visited checkpoints, defeated bosses. Level builders and spawners set ID when
 * they add the component; objects placed in a scene carry it from there.
 */
using UnityEngine;

public class GUID : MonoBehaviour
{
	public string ID;
}
