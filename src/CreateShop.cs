/*
 * Fills the create-mode shop's four scrollers when the scene starts. It adds one theme button and
 * one variant group for each theme in themeOrder, and one shared button prefab for each power-up
 * and each enemy. Each item is placed by its index, and each scroller's content length grows with
 * it. Theme titles come from localized strings in upper case. Theme text colours come from
 * themeTextColors by a fixed theme-to-index mapping.
 */
using UnityEngine;
using System;

public class CreateShop : MonoBehaviour {
	
	public Transform themeScroller;
	public Transform terrainScroller;
	public Transform powerupsScroller;
	public Transform enemiesScroller;
	
	public tk2dUIScrollableArea themeScrollableArea;
	public tk2dUIScrollableArea terrainScrollableArea;
	public tk2dUIScrollableArea powerUpsScrollableArea;
	public tk2dUIScrollableArea enemiesScrollableArea;

	public GameObject themeButtonPrefab;
	public GameObject terrainButtonPrefab;
	public GameObject powerupButtonPrefab;
	public GameObject enemyButtonPrefab;
	
	public Collectables[] powerUpOrder;
	
	public HAN.EnemyType[] enemyOrder;
	
	public Theme[] themeOrder;
	
	public Color[] themeTextColors; 
	
	// Use this for initialization
	void Start () 
	{
		// Theme buttons stack 2 units apart. ContentLength is rewritten on every pass, so it ends
		// at 0.9 × count; six themes give 5.4. An empty array leaves the inspector value
		// unchanged.
		for (int i = 0; i < themeOrder.Length; i++)
		{
			
			Theme theme = themeOrder[i];
			
			GameObject theThemeButtonPrefab = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Shop/ThemeButton")) as GameObject;
			
			theThemeButtonPrefab.GetComponent<CreateShopButton>().UpdateTheme(theme, GetThemeTitle(theme), GetThemeColor(theme));
			
			theThemeButtonPrefab.transform.parent = themeScroller;
			
			theThemeButtonPrefab.transform.localPosition = new Vector3(0, 0.4f + i * -2, 0);
			
			theThemeButtonPrefab.transform.localRotation = Quaternion.identity;
			
			themeScrollableArea.ContentLength = (0.9f * (i+1));
		}
		
		// Variant groups stack 4.75 units apart, and the final length is 3.6 × count.
		for (int i = 0; i < themeOrder.Length; i++)
		{
			
			Theme theme = themeOrder[i];
			
			GameObject theThemeVarientGroupPrefab = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Shop/ThemeVarientGroup")) as GameObject;
			
			theThemeVarientGroupPrefab.GetComponent<CreateShopVariantGroup>().UpdateVariantsWithTheme(theme, GetThemeTitle(theme), GetThemeColor(theme));
			
			theThemeVarientGroupPrefab.transform.parent = terrainScroller;
			
			theThemeVarientGroupPrefab.transform.localPosition = new Vector3(0, 0.4f + i * -4.75f, 0);
			
			terrainScrollableArea.ContentLength = (3.6f * (i+1));
		}
		
		
		// Two columns: even indices sit at x = -1.2 and odd at 1.2, with rows 2.4 units apart.
		// With an odd count the last item is centred. For five power-ups, i = 4 lands at x = 0, y
		// = 0.4 - 4.8 = -4.4.
		for (int i = 0; i < powerUpOrder.Length; i++)
		{
			
			Collectables powerUp = powerUpOrder[i];
			
			GameObject thePowerupPrefab = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Shop/PowerUpEnemyButton")) as GameObject;
			
			thePowerupPrefab.GetComponent<CreateShopButton>().UpdatePowerUp(powerUp);
			
			thePowerupPrefab.transform.parent = powerupsScroller;
			
			thePowerupPrefab.transform.localRotation = Quaternion.identity;
			
			float x_coord = (i%2 == 0) ? -1.2f : 1.2f;
			int num_down = i/2;
			
			if (i == powerUpOrder.Length -1 && i % 2 == 0)
				x_coord = 0;
			
			thePowerupPrefab.transform.localPosition = new Vector3(x_coord, 0.4f + num_down * -2.4f, 0);

			powerUpsScrollableArea.ContentLength = (0.7f * (i+1));
		}

		
		// Mirrors the power-up grid, with even indices on the right, starting at y = 0.2. The
		// length ends at 0.85 × count.
		for (int i = 0; i < enemyOrder.Length; i++)
		{
			
			HAN.EnemyType enemyType = enemyOrder[i];
			
			GameObject theEnemyPrefab = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Shop/PowerUpEnemyButton")) as GameObject;
			
			theEnemyPrefab.GetComponent<CreateShopButton>().UpdateEnemy(enemyType);
			
			theEnemyPrefab.transform.parent = enemiesScroller;
			
			float x_coord = (i%2 == 0) ? 1.2f : -1.2f;
			int num_down = i/2;

			if (i == enemyOrder.Length -1 && i % 2 == 0)
				x_coord = 0;

			theEnemyPrefab.transform.localPosition = new Vector3(x_coord, 0.2f + num_down * -2.4f, 0);
		
			enemiesScrollableArea.ContentLength = (0.85f * (i+1));
		}
	}
	
	/// <summary>
	/// The six named themes read indices 0 to 5, so themeTextColors needs at least six entries. Any
	/// other theme falls back to white.
	/// </summary>
	Color GetThemeColor(Theme theme) {
		
		switch (theme) {
			
			case Theme.Grasslands:
				
				return themeTextColors[0];
				
			case Theme.CandyKingdom:
			
				return themeTextColors[1];
				
			case Theme.IceKingdom:
			
				return themeTextColors[2];
				
			case Theme.Dungeon:
			
				return themeTextColors[3];
				
			case Theme.DoodleKingdom:
			
				return themeTextColors[4];
				
			case Theme.Nightosphere:
			
				return themeTextColors[5];
			
			default:
				
				return Color.white;
				
		}
		
	}
	
	/// <summary>
	/// Returns the upper-cased localized theme name, or an empty string for any theme not listed.
	/// </summary>
	public static string GetThemeTitle(Theme theme) {
		
		switch (theme) {
			
			case Theme.Grasslands:

				return Language.Get("THEME_GRASSLANDS", "TITLE, STORY, GAMEPLAY").ToUpper();
				
			case Theme.CandyKingdom:
				
				return Language.Get("THEME_CANDYKINGDOM", "TITLE, STORY, GAMEPLAY").ToUpper();
				
			case Theme.IceKingdom:
				
				return Language.Get("THEME_ICEKINGDOM", "TITLE, STORY, GAMEPLAY").ToUpper();
				
			case Theme.Dungeon:
				
				return Language.Get("THEME_DUNGEON", "TITLE, STORY, GAMEPLAY").ToUpper();
				
			case Theme.DoodleKingdom:
				
				return Language.Get("THEME_DOODLEKINGDOM", "TITLE, STORY, GAMEPLAY").ToUpper();
				
			case Theme.Nightosphere:
				
				return Language.Get("THEME_NIGHTOSPHERE", "TITLE, STORY, GAMEPLAY").ToUpper();
			
			default:
				
				return string.Empty;
				
		}
	}
}
