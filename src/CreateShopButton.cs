/*
 * One item of the create-mode shop: a theme, a theme's colour variant, a power-up or an enemy. The
 * Update call that CreateShop (or CreateShopVariantGroup) makes picks the item, sets its title and
 * icon, and shows either its price or, once owned, the unlocked look. A click on an item not yet
 * owned opens the matching purchase pop-up with the coin display hidden; on confirmation the price
 * is paid and the item unlocked if the player can afford it, otherwise the not-enough-coins
 * pop-up opens. Any purchase made elsewhere redraws the item.
 */
using UnityEngine;

public class CreateShopButton : MonoBehaviour
{
	public tk2dUIItem uiItem;
	public tk2dSprite iconSprite;
	public tk2dTextMesh titleText;
	public tk2dTextMesh costText;
	public GameObject lockedGroup;
	public GameObject unlockedGroup;

	private CreateModeItem itemType;
	private Theme theme;
	private Variant variant;
	private Collectables powerUp;
	private HAN.EnemyType enemy;

	void OnEnable()
	{
		uiItem.OnClick += OnClick;
		Unlocks.PurchasedItem += Refresh;
	}

	void OnDisable()
	{
		uiItem.OnClick -= OnClick;
		Unlocks.PurchasedItem -= Refresh;
	}

	public void UpdateTheme(Theme aTheme, string title, Color color)
	{
		itemType = CreateModeItem.Theme;
		theme = aTheme;
		titleText.text = title;
		titleText.color = color;
		iconSprite.SetSprite(MessagePopUp.GetSpriteNameForTheme(aTheme));
		Refresh();
	}

	public void UpdateThemeVariant(Theme aTheme, Variant aVariant)
	{
		itemType = CreateModeItem.ThemeVariant;
		theme = aTheme;
		variant = aVariant;
		Refresh();
	}

	public void UpdatePowerUp(Collectables aPowerUp)
	{
		itemType = CreateModeItem.PowerUp;
		powerUp = aPowerUp;
		iconSprite.SetSprite(MessagePopUp.GetSpriteNameForPowerUp(aPowerUp));
		Refresh();
	}

	public void UpdateEnemy(HAN.EnemyType anEnemy)
	{
		itemType = CreateModeItem.Enemy;
		enemy = anEnemy;
		iconSprite.SetSprite(MessagePopUp.GetSpriteNameForEnemy(anEnemy));
		Refresh();
	}

	bool IsOwned()
	{
		switch (itemType)
		{
			case CreateModeItem.Theme: return Unlocks.HasUnlockedTheme(theme);
			case CreateModeItem.ThemeVariant: return Unlocks.HasUnlockedThemeVariant(theme, variant);
			case CreateModeItem.PowerUp: return Unlocks.HasUnlockedPowerUp(powerUp);
			default: return Unlocks.HasUnlockedEnemy(enemy);
		}
	}

	int Cost()
	{
		switch (itemType)
		{
			case CreateModeItem.Theme: return Unlocks.GetCostForTheme(theme);
			case CreateModeItem.ThemeVariant: return Unlocks.GetCostForThemeVariant(theme, variant);
			case CreateModeItem.PowerUp: return Unlocks.GetCostForPowerUp(powerUp);
			default: return Unlocks.GetCostForEnemy(enemy);
		}
	}

	void Refresh()
	{
		bool owned = IsOwned();
		costText.text = Cost().ToString();
		lockedGroup.SetActive(!owned);
		unlockedGroup.SetActive(owned);
	}

	void OnClick()
	{
		if (IsOwned())
		{
			return;
		}
		if (TitleScreenBook.manager != null)
		{
			TitleScreenBook.manager.HideCoinAmount();
		}

		MessagePopUp popUp = (Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject).GetComponent<MessagePopUp>();
		switch (itemType)
		{
			case CreateModeItem.Theme: popUp.PopUpPurchaseTheme(theme, Purchase); break;
			case CreateModeItem.ThemeVariant: popUp.PopUpPurchaseCreateItemTerrain(theme, variant, Purchase); break;
			case CreateModeItem.PowerUp: popUp.PopUpPurchasePowerUp(powerUp, Purchase); break;
			default: popUp.PopUpPurchaseEnemy(enemy, Purchase); break;
		}
	}

	void Purchase(bool confirmed)
	{
		if (confirmed)
		{
			int cost = Cost();
			if (Unlocks.CanAfford(cost))
			{
				Unlocks.RemoveCoinsFromBank(cost);
				switch (itemType)
				{
					case CreateModeItem.Theme: Unlocks.UnlockTheme(theme); break;
					case CreateModeItem.ThemeVariant: Unlocks.UnlockThemeVariant(theme, variant); break;
					case CreateModeItem.PowerUp: Unlocks.UnlockPowerUp(powerUp); break;
					default: Unlocks.UnlockEnemy(enemy); break;
				}
				Refresh();
			}
			else
			{
				GameObject notEnough = Instantiate(Resources.Load("Prefabs/GUI/PopUpConfirm_Window")) as GameObject;
				notEnough.GetComponent<MessagePopUp>().PopUpNotEnoughCoins();
			}
		}
		if (TitleScreenBook.manager != null)
		{
			TitleScreenBook.manager.ShowCoinAmount();
		}
	}
}
