/*
 * Removes groups of connected barrier segments together. Each segment finds its up, right, down
 * and left neighbours with short raycasts. When one is unlocked with a key, it turns off key use
 * across the connected group and removes itself, and removal spreads to each neighbour after a
 * short delay. The removing flag lets each segment remove only once, so the spread stops even
 * though neighbours point back at each other. Removals are saved under the segment's GUID, and
 * Activate replays them when the level loads.
 */
using UnityEngine;
using System.Collections;

public class Lockicade : MonoBehaviour {

	[SerializeField] Lockable lockable;
	/// <summary>
	/// Guards Remove, so neighbours that reference each other do not restart removal endlessly.
	/// </summary>
	bool removing = false;
	bool foundAdjacent = false;
	/// <summary>
	/// Slots 0 to 3 hold the neighbour found up, right, down and left, or null where none was hit.
	/// </summary>
	Lockicade[] lockicades = new Lockicade[4];
	Animator animator;
	[SerializeField] Collider2D boundingBox;

	void OnEnable()
	{
		ObjectLookup.manager.RegisterObject(this);
	}
	void OnDisable()
	{

				ObjectLookup.manager.UnRegisterObject(this);
	}

	public void Awake()
	{
		lockable.OnUnlockEvent += UnlockWithKey;
		animator = GetComponentInChildren<Animator>();
		// The animator stays off until removal, so the barrier shows its closed pose.
		animator.enabled = false;
	}
	public void Activate()
	{
		// Neighbours are looked up before the saved check, so a segment saved as open also removes
		// its neighbours.
		GetAdjacentBarricades();
		if (GetComponent<GUID>() != null && GameSaveData.HasOpenedLock(GetComponent<GUID>().ID))
		{
			Remove();
		}
	}
	public void Remove()
	{
		if (!removing)
		{
			removing = true;
			GetAdjacentBarricades();
			StartCoroutine("RemoveImpl");
			if (GetComponent<GUID>() != null)
			{
				GameSaveData.AddToOpenLocks(GetComponent<GUID>().ID);
			}
		}
	}
	IEnumerator RemoveImpl()
	{
		// Each step of the spread waits 0.2 seconds, so a segment three links from the unlocked
		// one starts about 0.6 seconds later.
		yield return new WaitForSeconds(0.2f);
		for(int i = 0; i < lockicades.Length; i++)
		{
			if(lockicades[i] != null)
				lockicades[i].Remove();
		}
		
		animator.enabled = true;
		animator.Play("BarrierLockedFancy_Anim");

		// Collision and the lock are hidden 0.15 seconds into the open animation, not when it
		// finishes.
		yield return new WaitForSeconds(0.15f);
		boundingBox.gameObject.SetActive(false);
		lockable.gameObject.SetActive(false);
		
	}
	IEnumerator FinishAnimation()
	{
		while(animator.GetCurrentAnimatorStateInfo(0).IsName("BarrierLockedFancy_Anim"))
		{
			yield return null;
		}
		gameObject.SetActive(false);
	}

	void UnlockWithKey(object sender)
	{
		if (!foundAdjacent)
			GetAdjacentBarricades();

		// Turns off key use on this segment and, recursively, on each neighbour that has not used
		// a key, so one key serves the whole connected group.
		DisableAdjacentBarricadeUnlock();
		Audio.PlaySoundEffect("sfx_objects_lockedbarrieropen");

		StartCoroutine("UnlockWithKeyImpl");
	}
	IEnumerator UnlockWithKeyImpl()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("Remove");
	}
	void GetAdjacentBarricades()
	{
		foundAdjacent = true;
		// Each direction reaches 2.7 units; the first hit sharing this object's tag, other than
		// itself, is taken as the neighbour.
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.up, 2.7f);
		lockicades[0] = FindLockicade(hits);

		hits = Physics2D.RaycastAll(transform.position, transform.right, 2.7f);
		lockicades[1] = FindLockicade(hits);
		
		hits = Physics2D.RaycastAll(transform.position, -transform.up, 2.7f);
		lockicades[2] = FindLockicade(hits);
		
		hits = Physics2D.RaycastAll(transform.position, -transform.right, 2.7f);
		lockicades[3] = FindLockicade(hits);
	}
	public void DisableAdjacentBarricadeUnlock()
	{
		lockable.DisableKeyUse_ForceResetButton();
		for (int i = 0; i < lockicades.Length; i++)
		{
			if (lockicades[i] != null && !lockicades[i].lockable.UsedKey)
			{
				lockicades[i].DisableAdjacentBarricadeUnlock();
			}
		}
	}
	Lockicade FindLockicade(RaycastHit2D[] hits)
	{
		for(int i = 0; i < hits.Length; i++)
		{
			if(hits[i].collider != null && hits[i].collider.gameObject.tag == gameObject.tag && hits[i].collider.gameObject != gameObject)
			{
				// A tagged object without a Lockicade yields null here, which callers treat as no
				// neighbour.
				return hits[i].collider.gameObject.GetComponent<Lockicade>();
			}
		}
		return null;
	}
}
