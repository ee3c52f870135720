/*
 * Holds the player's counts of keys, coins and waving snails, plus a stock of one limited-use
 * special item. Once AwakeInit has subscribed it, it reacts to the "CollectItem" message. Each
 * collect or remove changes a counter and broadcasts the new value under that counter's own
 * message. Key changes are also mirrored into GameSaveData. Only one special item type is held at
 * a time and both types share specialItemCount, so picking up the other type replaces the old
 * stock.
 */
using UnityEngine;

public class Inventory : ScriptableObject
{	
	[SerializeField]
	private int dinkyKeysCollected;
	[SerializeField]
	private int fancyKeysCollected;
	[SerializeField]
	private int regularCoins;
	[SerializeField]
	private int superCoins;
	[SerializeField]
	private int wavingSnails;

	[SerializeField]
	private int specialItemCount;
	/// <summary>
	/// Type whose stock specialItemCount holds; None means nothing is held. It is not serialized,
	/// so it starts as None on every new instance.
	/// </summary>
	private Collectables specialItemHeld = Collectables.None;
	private int maxCandyBombs = 6;
	private int candyBombOnCollect = 5;

	private int maxCandyRockets = 10;
	private int rocketsOnCollect = 10;
	
	/// <summary>
	/// Must run before any pickup arrives through the "CollectItem" message, or those pickups are
	/// not counted.
	/// </summary>
	public void AwakeInit()
	{
		Messenger.AddListener<Collectables>("CollectItem", CollectItem);
	}
	
	/// <summary>
	/// Grants two dinky keys, one fancy key and three regular coins through the normal collect
	/// path. Counters are broadcast and the key saves are updated just as for real pickups.
	/// </summary>
	public void HackForGivingInventoryItems()
	{
		CollectDinkyKey();
		CollectDinkyKey();
		CollectFancyKey();
		CollectRegularCoin();
		CollectRegularCoin();
		CollectRegularCoin();
	}
	
	/// <summary>
	/// Zeroes keys, coins and snails without broadcasting anything; the special item type and its
	/// count are left untouched.
	/// </summary>
	public void Clear()
	{
		this.dinkyKeysCollected = 0;
		this.fancyKeysCollected = 0;
		this.regularCoins = 0;
		this.superCoins = 0;
		this.wavingSnails = 0;
	}
	
	/// <summary>
	/// Collectables without a case, such as None, are ignored. Both snail moods add to the same
	/// count.
	/// </summary>
	public void CollectItem(Collectables collectable)
	{
		switch (collectable)
		{
			case Collectables.DinkyKey:
				CollectDinkyKey();
				break;
			case Collectables.FancyKey:
				CollectFancyKey();
				break;
			case Collectables.RegularCoin:
				CollectRegularCoin();
				break;
			case Collectables.SuperCoin:
				CollectSuperCoin();
				break;
			case Collectables.WavingSnailHappy:
				CollectWavingSnail();
				break;
			case Collectables.WavingSnailMad:
				CollectWavingSnail();
				break;
			case Collectables.CandyBomb:
				CollectCandyBomb();
				break;
			case Collectables.CandyRocket:
				CollectCandyRocket();
				break;
		}
	}
	
	private void CollectDinkyKey()
	{
		dinkyKeysCollected++;
		Messenger.Broadcast<int>("UpdateDinkyKeyCounter", dinkyKeysCollected);
		GameSaveData.AddToDinkyKeyCount();
	}
	
	private void CollectFancyKey()
	{
		fancyKeysCollected++;
		Messenger.Broadcast<int>("UpdateFancyKeyCounter", fancyKeysCollected);
		GameSaveData.AddToFancyKeyCount();
	}

	private void CollectRegularCoin()
	{
		regularCoins++;
		Messenger.Broadcast<int>("UpdateRegularCoinCounter", regularCoins);

	}
	void CollectSuperCoin()
	{
		superCoins++;
		// A super coin also adds Unlocks.SuperCoinAmount regular coins, and only the regular coin
		// counter is broadcast.
		regularCoins += Unlocks.SuperCoinAmount;
		Messenger.Broadcast<int>("UpdateRegularCoinCounter", regularCoins);
	}

	private void CollectWavingSnail()
	{
		wavingSnails++;
	}
	
	private void CollectCandyBomb()
	{
		// Coming from another type or from none, the stock is replaced with candyBombOnCollect. If
		// bombs are already held, that many are added, capped at maxCandyBombs. Example: 5 held, a
		// pickup gives 10, clamped to 6; at 6 nothing is added, but the count is still broadcast.
		if (specialItemHeld != Collectables.CandyBomb)
		{
			specialItemHeld = Collectables.CandyBomb;
			specialItemCount = candyBombOnCollect;
		}
		else if (specialItemCount < maxCandyBombs)
		{
			specialItemCount += candyBombOnCollect;
			if (specialItemCount > maxCandyBombs)
				specialItemCount = maxCandyBombs;
		}
		Messenger.Broadcast<int>("UpdateCandyBombs", specialItemCount);
	}
	
	private void CollectCandyRocket()
	{
		// Same rule as for bombs, but rocketsOnCollect equals maxCandyRockets, so any rocket
		// pickup leaves exactly 10 rockets.
		if (specialItemHeld != Collectables.CandyRocket)
		{
			specialItemHeld = Collectables.CandyRocket;
			specialItemCount = rocketsOnCollect;
		}
		else if (specialItemCount < maxCandyRockets)
		{
			specialItemCount += rocketsOnCollect;
			specialItemCount= Mathf.Clamp(specialItemCount, 0, maxCandyRockets);

		}

	    Messenger.Broadcast<int>("UpdateRockets", specialItemCount);
    }
	
	/// <summary>
	/// Silver key is the dinky key counter, both here and in the save data.
	/// </summary>
	public void RemoveSilverKey()
	{
		dinkyKeysCollected--;
		Messenger.Broadcast<int>("UpdateDinkyKeyCounter", dinkyKeysCollected);
		GameSaveData.SubtractFromDinkyKeyCount();
	}
	
	/// <summary>
	/// Gold key is the fancy key counter, both here and in the save data.
	/// </summary>
	public void RemoveGoldKey()
	{
		fancyKeysCollected--;
		Messenger.Broadcast<int>("UpdateFancyKeyCounter", fancyKeysCollected);
		GameSaveData.SubtractFromFancyKeyCount();
	}
	
	public void RemoveCandyBomb()
	{
		// The new count is broadcast first. When it reaches zero, the held type is cleared and
		// "NoSpecialItems" follows.
		specialItemCount--;
		Messenger.Broadcast<int>("UpdateCandyBombs", specialItemCount);
		if (specialItemCount <= 0)
		{
			specialItemHeld = Collectables.None;
			Messenger.Broadcast("NoSpecialItems");
		}
	}
	
	public void RemoveCandyRocket()
	{
		specialItemCount--;
		Messenger.Broadcast<int>("UpdateRockets", specialItemCount);
		if (specialItemCount <= 0)
		{
			specialItemHeld = Collectables.None;
			Messenger.Broadcast("NoSpecialItems");
		}
	}

	#region Getters and Setters
	public int SilverKeyCount
	{
		get { return dinkyKeysCollected; }
		set { dinkyKeysCollected = value; }
	}

	public int GoldKeyCount
	{
		get { return fancyKeysCollected; }
		set { fancyKeysCollected = value; }
	}
	
	public int SpecialItemCount
	{
		get { return specialItemCount; }
	}

	public int SuperCoinCount
	{
		get { return superCoins; }
		set { superCoins = value; }
	}

	public int RegularCoinCount
	{
		get
		{
			return regularCoins;
		}
		set
		{
			regularCoins = value;
		}
	}
	
	public Collectables SpecialItemHeldType
	{
		get { return specialItemHeld; }
	}
	#endregion
}
