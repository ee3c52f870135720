/*
 * Implements the fireworks spawn method as a coroutine. It first builds every chest item as an
 * inactive object, count times per entry. It then shuffles them and releases one every waitTime
 * seconds. Each release activates, parents and positions the object. Coins and super coins are
 * then flung by a rigidbody impulse at a random upward angle, and other items launch through their
 * SpecialItemCollect script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SpawnMethodFireworks : ISpawnMethod
{
	/// <summary>
	/// Launch angle range in degrees, measured from the positive x axis, so 90 is straight up.
	/// </summary>
	[SerializeField]
	private int minDegree = 75;

	[SerializeField]
	private int maxDegree = 105;

	[SerializeField]
	private float gravityScale = 1.0f;

	[SerializeField]
	private int speed = 10;

	[SerializeField]
	private float waitTime = 0.15f;

	public IEnumerator Spawn(List<ChestItems> items, List<int> itemCount, Vector3 origin, Transform parent, string parentGUID)
	{
		List<GameObject> megaList = new List<GameObject>();

		for (int i = 0; i < items.Count; ++i)
		{
			int count = itemCount[i];
			// items and itemCount are parallel lists, so itemCount[i] copies of items[i] are made.
			for (int j = 0; j < count; ++j)
			{
				switch (items[i])
				{
					case ChestItems.Coin:
					{
						GameObject spawnedCoin = ATBuilder.CreateCoin(Theme.None);
						// The suffix j restarts for each item entry while the type tag keeps ids
						// apart; for example, parent abc gives abc-coin-0, abc-coin-1.
						spawnedCoin.AddComponent<GUID>().ID = parentGUID + "-coin-" + j;
						spawnedCoin.SetActive (false);
						megaList.Add(spawnedCoin);
					}
					break;
					case ChestItems.DinkyKey:
						{
							GameObject spawnedKey = ATBuilder.CreateKey(Theme.None, KeyType.Silver);
							spawnedKey.AddComponent<GUID>().ID = parentGUID + "-dinky-" + j;
							spawnedKey.SetActive(false);
							megaList.Add(spawnedKey);
						}
						break;
					case ChestItems.FancyKey:
						{
							GameObject spawnedKey = ATBuilder.CreateKey(Theme.None, KeyType.Gold);
							spawnedKey.AddComponent<GUID>().ID = parentGUID + "-fancy-" + j;
							spawnedKey.SetActive(false);
							megaList.Add(spawnedKey);
						}
						break;
					case ChestItems.SuperCoin:
						{
							GameObject spawnedSuperCoin = ATBuilder.CreatePowerUp(Theme.None, Collectables.SuperCoin);
							spawnedSuperCoin.AddComponent<GUID>().ID = parentGUID + "-supercoin-" + j;
							spawnedSuperCoin.SetActive(false);
							megaList.Add(spawnedSuperCoin);
						}
						break;
					case ChestItems.ApplePie:
						{
							// Apple pies get no GUID component, and Worm or unknown entries create
							// nothing.
							GameObject spawnedApplePie = ATBuilder.CreatePowerUp(Theme.Grasslands, Collectables.ApplePie);
							spawnedApplePie.SetActive(false);
							megaList.Add(spawnedApplePie);
						}
						break;
					case ChestItems.Worm:
						break;
					default:
						break;
				}

			}
		}
		
		/* Shuffle the spawning order */
		List<GameObject> shuffled = new List<GameObject>(megaList.OrderBy(a => System.Guid.NewGuid()));
		
		/* Launch all gameObjects in the shuffled order */
		for (int shuffledIndex = 0; shuffledIndex < shuffled.Count; ++shuffledIndex)
		{						
			// Unity's integer Random.Range excludes the maximum, so with the defaults the angle is
			// a whole number from 75 to 104.
			float randomLaunchAngle = UnityEngine.Random.Range (minDegree, maxDegree);

			/* Position the new gameObject at the origin and activate it */
			SetActive(shuffled[shuffledIndex]);
			SetParent(shuffled[shuffledIndex], parent);
			SetOrigin(shuffled[shuffledIndex], origin);
			
			/* Launch coins physically, other items via their own script */
			Collectables collectable = shuffled[shuffledIndex].GetComponentInChildren<SendMessageCollectable>().collectable;
			// Every spawned object must have a SendMessageCollectable on itself or a child for
			// this lookup.
			if (collectable == Collectables.RegularCoin || collectable == Collectables.SuperCoin)
			{
				InitializeRigidbody(shuffled[shuffledIndex], randomLaunchAngle);
			}
			else
			{
				SpecialItemCollect specialItem = shuffled[shuffledIndex].GetComponentInChildren<SpecialItemCollect>();
				if (specialItem != null)
				{
					specialItem.Launch();
				}
				else
				{
					Debug.LogError("This object is a non-Coin object WITHOUT a SpecialItemCollect script on it.", shuffled[shuffledIndex]);
				}
			}

			// Waiting after each launch staggers the items, so n items take about n times waitTime
			// to all appear.
			yield return new WaitForSeconds(waitTime);
		}
	}

	public void SetOrigin(GameObject gameObject, Vector3 origin)
	{
		gameObject.transform.localPosition = origin;
	}

	public void SetParent(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent.transform;
	}

	public void SetActive(GameObject gameObject)
	{
		gameObject.SetActive(true);
		
		// Any Bob in the object is set inactive, and any TimeOut begins at release rather than
		// when the object was built.
		Bob tempScript = gameObject.GetComponentInChildren<Bob>();
		if (tempScript != null)
		{
			tempScript.SetIsActive(false);
		}
		
		TimeOut timeOutScript = gameObject.GetComponentInChildren<TimeOut>();
		if (timeOutScript != null)
		{
			timeOutScript.Begin();
		}
	}

	private void InitializeRigidbody(GameObject gameObject, float randomLaunchAngle)
	{
		Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();
		if (rigidbody == null)
		{
			rigidbody = gameObject.AddComponent<Rigidbody2D>();
		}
		
		// A new CircleCollider2D is added on every call, unlike the rigidbody, which is reused
		// when present.
		var circle = gameObject.AddComponent<CircleCollider2D>();
		circle.radius = 0.35f;
		
		float theta = Mathf.Deg2Rad * randomLaunchAngle;
		float vX = Mathf.Cos(theta)*speed;
		float vY = Mathf.Sin(theta)*speed;
		
		rigidbody.gravityScale = gravityScale;
		rigidbody.isKinematic = false;
		// Mass is set before the impulse, so the velocity change is impulse divided by 0.5: at 90
		// degrees and speed 10, vX is about 0 and vY is 10, giving an upward speed of 20.
		rigidbody.mass = 0.5f;
		rigidbody.AddForce(new Vector2(vX,vY), ForceMode2D.Impulse);
	}

	public SpawnMethod GetSpawnMethod()
	{
		return SpawnMethod.Fireworks;
	}
}
