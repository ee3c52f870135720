/*
 * Fades a decoy covering hidden terrain out while the player stands in this tile or any tile
 * connected to it, and back in once the player leaves that group. Each tile finds its four
 * neighbours by short linecasts on the HiddenTile layer. Trigger events then search the group for
 * the player and chain a reveal or hide through the neighbours. While a BMO of level 1 or higher
 * is the active character, unrevealed decoys sit at half opacity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HiddenTile : MonoBehaviour 
{
	private const float TILE_SIZE = 2.6f;
	public enum HiddenTileType { Edge, Interior, None }
	public GameObject decoy;
	private tk2dSprite[] sprites;
	public bool revealed = false;
	private int bmoCharacterLevel;

	/// <summary>
	/// These are shared by every tile, so a chain reveal across many tiles plays the reveal or hide
	/// sound at most once per 0.2 seconds.
	/// </summary>
	private static float lastReveal = 0;
	private static float lastHide = 0;
	private static float soundBuffer = 0.2f;

	/// <summary>
	/// Marks a tile already visited by the current player search so the recursion over neighbours
	/// ends; LateUpdate clears it.
	/// </summary>
	public bool checkedForPlayer;

	private bool characterChecked = false;
	private float lastCheck = 0;
	private float alpha;
	public float fadeSpeed = 0.5f;

	/// <summary>
	/// Neighbour slots in the order north, east, south, west; a slot is null where no hidden tile
	/// was found.
	/// </summary>
	public HiddenTile[] adjacent = new HiddenTile[4];

	private Vector2 cachedPosition = Vector2.zero;
	private Vector2 pointA = Vector2.zero;
	private Vector2 pointB = Vector2.zero;

	private void OnEnable()
	{
		LevelLoader.LoadingFinished += HandleLoadingFinished;
		bmoCharacterLevel = Unlocks.GetLevelForCharacter(CharacterName.BMO);
	}

	private void OnDisable()
	{
		LevelLoader.LoadingFinished -= HandleLoadingFinished;
	}

	private void HandleLoadingFinished(LevelLoader levelLoaded)
	{
		if (levelLoaded.levelName == transform.parent.gameObject.name) {
			DetectAdjacentHiddenTiles();
		}
	}

	public void Start()
	{
		sprites = decoy.GetComponentsInChildren<tk2dSprite>();

		cachedPosition =  new Vector2(transform.position.x, transform.position.y);

		DetectAdjacentHiddenTiles();

		// Broken out
		pointA.x = transform.position.x - (TILE_SIZE / 2f);
		// pointA is the top-left and pointB the bottom-right corner of a 2.6-unit square centred
		// on the tile, e.g. a tile at (0,0) spans (-1.3,1.3) to (1.3,-1.3).
		pointA.y = transform.position.y + (TILE_SIZE / 2f);
		pointB.x = transform.position.x + (TILE_SIZE / 2f);
		pointB.y = transform.position.y - (TILE_SIZE / 2f);

		//Disable them in the game
		if(GetComponent<TileInfo>() != null && GetComponent<TileInfo>().WorldAssociation != Theme.DesignMode)
		{
			// Edge colliders under the decoy are switched off except in design mode; tiles without
			// a TileInfo keep them.
			EdgeCollider2D[] hackyCols = decoy.GetComponentsInChildren<EdgeCollider2D>(true);
			foreach(EdgeCollider2D ec in hackyCols)
			{
				ec.enabled = false;
			}
		}
	}
	public void Activate() {

		sprites = decoy.GetComponentsInChildren<tk2dSprite>();
		
		cachedPosition =  new Vector2(transform.position.x, transform.position.y);
		
		DetectAdjacentHiddenTiles();
		
		// Broken out
		pointA.x = transform.position.x - (TILE_SIZE / 2f);
		pointA.y = transform.position.y + (TILE_SIZE / 2f);
		pointB.x = transform.position.x + (TILE_SIZE / 2f);
		pointB.y = transform.position.y - (TILE_SIZE / 2f);
	}

	/// <summary>
	/// Keeps the last hit whose collider's parent is a different object, so this tile's own
	/// colliders are skipped. A parent without a HiddenTile writes null, and no valid hit leaves
	/// the slot unchanged.
	/// </summary>
	private void PopulateAdjacentSlot(RaycastHit2D[] hits, ref HiddenTile adjacent)
	{
		for (int i = 0; i < hits.Length; i++) {
			if (hits[i].collider.transform.parent != null) {
				if (hits[i].collider.transform.parent.gameObject != gameObject) {
					adjacent = hits[i].collider.transform.parent.GetComponent<HiddenTile>();
				}
			}
		}
	}

	private void DetectAdjacentHiddenTiles()
	{
		//NORTH
		RaycastHit2D[] hits = Physics2D.LinecastAll(cachedPosition, cachedPosition + (Vector2.up * TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
		PopulateAdjacentSlot(hits, ref adjacent[0]);
		//EAST
		hits = Physics2D.LinecastAll(cachedPosition, cachedPosition + (Vector2.right * TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
		PopulateAdjacentSlot(hits, ref adjacent[1]);
		//SOUTH
		hits = Physics2D.LinecastAll(cachedPosition, cachedPosition + (-Vector2.up * TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
		PopulateAdjacentSlot(hits, ref adjacent[2]);
		//WEST
		hits = Physics2D.LinecastAll(cachedPosition, cachedPosition + (-Vector2.right * TILE_SIZE), 1 << LayerMask.NameToLayer("HiddenTile"));
		PopulateAdjacentSlot(hits, ref adjacent[3]);
	}

	private bool IsPlayerWithinBounds()
	{
		// Set before searching so that neighbours recursing back here skip this tile; the flag
		// stays set until this tile's LateUpdate.
		checkedForPlayer = true;

		// Broken out
		Collider2D playerCheck = Physics2D.OverlapArea(pointA, pointB, LayerMask.GetMask("Player"));
		if(playerCheck != null)
		{
			return true;
		}

		for(int i = 0; i < adjacent.Length; i++)
		{
			if(adjacent[i] != null && adjacent[i].checkedForPlayer == false)
			{
				if(adjacent[i].IsPlayerWithinBounds())
				{
					return true;
				}
			}
		}
		return false;
	}

	public void LateUpdate() {
		// Polls the active character about every 0.03 seconds and fades only on a switch between
		// BMO and another hero, tracked by characterChecked.
		if(Time.time - lastCheck > 0.03f)
		{
			lastCheck = Time.time;
			CharacterName currentCharacterName = BadServiceLocator.GetHotSwapWheel().ActiveCharacterName;
			if(currentCharacterName == CharacterName.BMO && characterChecked == false && bmoCharacterLevel >= 1)
			{
				characterChecked = true;
				if(revealed == false)
				{
					StopCoroutine("FadeAlphaIn");
					// Unrevealed tiles fade to half opacity for BMO; a revealed tile is left as it
					// is.
					StartCoroutine("FadeAlphaOut", 0.5f);
				}
			}
			else if(currentCharacterName != CharacterName.BMO && characterChecked == true && bmoCharacterLevel >= 1)
			{
				characterChecked = false;
				if(revealed == false)
				{
					StopCoroutine("FadeAlphaOut");
					StartCoroutine("FadeAlphaIn", 1);
				}
			}
		}
		checkedForPlayer = false;
	}

	public void OnTriggerExit2D(Collider2D collider)
	{
		if(IsPlayerWithinBounds() == false)
		{
			Hide();
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(IsPlayerWithinBounds() == true)
		{
			Reveal();
		}
	}

	private IEnumerator FadeAlphaOut(float target = 0)
	{
		if(Time.time - lastReveal > soundBuffer)
		{
			Audio.PlaySoundEffect("sfx_hiddenterrain_reveal");
		}
		lastReveal = Time.time;
		// The fade starts from the alpha of the last non-null sprite. Alpha moves by deltaTime /
		// fadeSpeed each frame, so with fadeSpeed 0.5 a full 1-to-0 fade takes about 0.5 seconds.
		for (int i = 0; i < sprites.Length; i++) {
			if(sprites[i] != null){
				alpha = sprites[i].color.a;
			}
		}
		while( alpha > target )
		{
			alpha -= Time.deltaTime / fadeSpeed;
			if(alpha < target)
			{
				alpha = target;
			}
			for (int i = 0; i < sprites.Length; i++){
				if(sprites[i] != null)
				{
					sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, alpha);
				}
			}
			yield return null;
		}
	}

	private IEnumerator FadeAlphaIn(float target = 1)
	{
		if(Time.time - lastHide > soundBuffer)
		{
			Audio.PlaySoundEffect("sfx_hiddenterrain_hide");
		}
		lastHide = Time.time;
		for (int i = 0; i < sprites.Length; i++) {
			if(sprites[i] != null){
				alpha = sprites[i].color.a;
			}
		}
		while ( alpha < target )
		{
			alpha += Time.deltaTime / fadeSpeed;
			if(alpha > target)
			{
				alpha = target;
			}
			for (int i = 0; i < sprites.Length; i++){
				if(sprites[i] != null)
				{
					sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, alpha);
				}
			}
			yield return null;
		}
	}

	public void Reveal()
	{
		// DoSpriteReveal sets revealed before neighbours are visited, so a neighbour that calls
		// back here returns at once and the chain ends.
		if (revealed)
			return;
		DoSpriteReveal();
		RevealAdjacent();
	}

	private void RevealAdjacent()
	{
		for (int i = 0; i < adjacent.Length; i++) {
			if(adjacent[i] != null)
			{
				adjacent[i].Reveal();
			}
		}
	}

	public void Hide()
	{
		if (revealed == false)
			return;
		DoSpriteHide();
		HideAdjacent();
	}

	private void HideAdjacent()
	{
		for (int i = 0; i < adjacent.Length; i++) {
			if(adjacent[i] != null)
			{
				adjacent[i].Hide();
			}
		}
	}

	private void DoSpriteReveal()
	{
		if (revealed)
			return;

		revealed = true;
		StopCoroutine("FadeAlphaIn");
		StartCoroutine("FadeAlphaOut", 0);
	}

	private void DoSpriteHide()
	{
		if (revealed == false)
			return;

		revealed = false;
		StopCoroutine("FadeAlphaOut");
		// Hiding while BMO of level 1 or higher is active fades the decoy back only to 0.5,
		// matching the BMO tint; otherwise it returns to full opacity.
		if(BadServiceLocator.GetHotSwapWheel().ActiveCharacterName == CharacterName.BMO && Unlocks.GetLevelForCharacter(CharacterName.BMO) >= 1)
		{
			StartCoroutine("FadeAlphaIn", 0.5f);
		}
		else
		{
			StartCoroutine("FadeAlphaIn", 1);
		}
	}
}
