/*
 * Turns map tiles into tk2d batched sprites for a level layout and keeps a cache of sprite recipes
 * for each theme, variant and tile. On a cache miss, CaptureRecipeForTile asks
 * CreateGameObjectForTile for a temporary GameObject. It copies every batched and ordinary sprite
 * on that object into SpriteRecipe values, appends them to the output list and then destroys the
 * object. On a hit, each stored SpriteRecipe replays itself at the destination transform's local x
 * and y. The typed helpers for enemies, launchers, treadmills, pickups and start points only map
 * their own enum to a HAN.Tile and call the same entry point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

/// <summary>
/// Every member shown is static. Callers use the builder through its type name, and its cache lives
/// in static fields rather than on a component instance.
/// </summary>
public class DesignBuilder : MonoBehaviour
{
	/// <summary>
	/// Cache indexed first by (int)Theme, then by (int)Variant; each inner Recipe holds the sprite
	/// lists per tile. It starts null and AddBatchedSpritesForTile grows it on demand. Nothing
	/// shown ever removes an entry, so a captured recipe is reused for as long as the static field
	/// lives.
	/// </summary>
	private static List<List<Recipe>> allRecipes;

	/// <summary>
	/// Alpha given to every sprite of a tile flagged isHiddenByStamp in CreateGameObjectForTile.
	/// The color is copied into each SpriteRecipe, so every later replay of that tile keeps this
	/// alpha without rebuilding it.
	/// </summary>
	private static float hiddenAlpha = 0.55f;

	/// <summary>
	/// Default sort used by every capture. It returns the recipe's stored sortingOrder, which
	/// AddBatchedSpriteToList negates into the sprite's z offset. A recipe with sortingOrder 7 ends
	/// up 7 units toward negative z from its own matrix position.
	/// </summary>
	private static SpriteRecipe.SortingOrderOverride SortOriginal = (recipe) =>
	{
		return recipe.sortingOrder;
	};
	
	/// <summary>
	/// Sort that CreateGameObjectForTile substitutes for the locked treasure chests outside
	/// DesignMode. matrix[2, 3] is the z part of the recipe's stored translation. When it is
	/// exactly 0 the order is raised by 500, so a sprite with order 3 is offset to z -503 instead
	/// of -3. A sprite with any nonzero z translation keeps its own order.
	/// </summary>
	private static SpriteRecipe.SortingOrderOverride SortVines = (recipe) =>
	{
		if (recipe.matrix[2, 3] == 0f)
			return 500f + recipe.sortingOrder;
		
		return recipe.sortingOrder;
	};

	/// <summary>
	/// Main entry point. It grows the cache so the theme and variant slots exist, then either
	/// captures the tile or replays its stored recipes. Capture happens on the first request, and
	/// also whenever the tile's stored list is still empty. Both paths append to destinationList
	/// and read destinationTransform.localPosition, so the caller must move that transform to the
	/// target cell before each call.
	/// </summary>
	public static void AddBatchedSpritesForTile(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Theme theme, HAN.Tile tile, Variant variant = default(Variant))
	{
		// Initialize lists
		if (allRecipes == null)
		{
			// Created lazily on the first call; no other shown code initialises the cache, so
			// every path into it passes through here.
			allRecipes = new List<List<Recipe>>();
		}
		
		int intTheme = (int)theme;
		// Pads the outer list with empty lists until the theme index exists. For theme value 3 on
		// an empty cache this adds four lists, indices 0 to 3, so index 3 is valid. Slots for
		// themes never requested stay as empty lists.
		while (allRecipes.Count <= (int)intTheme)
		{
			allRecipes.Add(new List<Recipe>());
		}
		
		int intVariant = (int)variant;
		// Same padding for the variant level, except that each slot gets its own new Recipe, so
		// recipes are never shared between variants or between themes.
		while (allRecipes[intTheme].Count <= (int)intVariant)
		{
			allRecipes[intTheme].Add(new Recipe());	
		}
		
		// A reference to the cached Recipe, so capturing into it below fills the shared cache in
		// place rather than a copy.
		Recipe recipe = allRecipes[intTheme][intVariant];		

		List<SpriteRecipe> spriteRecipes = recipe.GetSpriteRecipesForTile (tile);
		// A null list means the tile's index is beyond anything stored yet; an empty list means a
		// lower slot created as padding or a capture that found nothing. Either way the tile is
		// captured. A tile whose build yields no sprites stays empty, so its temporary GameObject
		// is built and destroyed again on every call.
		if (spriteRecipes == null || spriteRecipes.Count == 0)
		{
			// Capture both fills the cache and produces output. Each SpriteRecipe constructor
			// appends itself to destinationList when that list is non-null, so the first placement
			// of a tile is not left blank.
			CaptureRecipeForTile(destinationList, destinationTransform, recipe, theme, tile, variant);
		}
		else
		{
			// Replays in capture order. Each recipe adds one new tk2dBatchedSprite, offset to the
			// destination's current local position.
			for (int i = 0; i < spriteRecipes.Count; ++i)
			{
				spriteRecipes[i].AddBatchedSpriteToList(destinationList, destinationTransform);
			}
		}
	}
	
	/// <summary>
	/// Maps an EnemyType to the tile that sits the same distance from HAN.Tile.EnemyWorm, so the
	/// enemy tiles must be declared in the same order as EnemyType: an enemy with value 3 becomes
	/// EnemyWorm + 3. Enemies are always built with the DesignMode theme and Variant.None, so they
	/// share one cache slot whatever the level's theme.
	/// </summary>
	public static void AddBatchedSpritesForEnemy(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, HAN.EnemyType enemy)
	{
		// simple enough to convert between these
		HAN.Tile converted = (HAN.Tile)((int)HAN.Tile.EnemyWorm + (int)enemy);
		AddBatchedSpritesForTile(destinationList, destinationTransform, Theme.DesignMode, converted, Variant.None);
	}
	
	public static void AddBatchedSpritesForSpringLauncher(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Theme theme, HAN.Direction direction)
	{
		// Up is the fallback. Any direction other than right, down or left, including up itself,
		// keeps SpringLauncherUp.
		HAN.Tile converted = HAN.Tile.SpringLauncherUp;
		switch (direction)
		{
		case HAN.Direction.right:
			converted = HAN.Tile.SpringLauncherRight;
			break;
		case HAN.Direction.down:
			converted = HAN.Tile.SpringLauncherDown;
			break;
		case HAN.Direction.left:
			converted = HAN.Tile.SpringLauncherLeft;
			break;
		}
		// The theme is passed through, so each theme caches its own launcher, while the variant is
		// always None.
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
	}
	
	/// <summary>
	/// Lays out a treadmill of width tiles by stepping destinationTransform along x. It places one
	/// left end, width - 2 middle pieces and one right end, each a separately cached tile. For
	/// width 4 starting at x 0 with tileWidth 1, the pieces land at 0, 1, 2 and 3 and the transform
	/// is left at 4. Width 2 or less gives no middle pieces but still a left and a right end.
	/// </summary>
	public static void AddBatchedSpritesForTreadmill (List<tk2dBatchedSprite> destinationList, Transform destinationTransform, float tileWidth, Theme theme, HAN.Direction direction, int width)
	{
		// left (always)
		HAN.Tile converted = HAN.Tile.TreadmillLeft;
		
		// reverse all the things!
		if (direction == HAN.Direction.left)
			converted = HAN.Tile.TreadmillReverseLeft;

		// left
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
		// SetLocalX moves the caller's own transform. The next piece reads this new x inside
		// AddBatchedSpriteToList, which is how the pieces end up side by side; the caller's
		// transform stays moved after the method returns.
		destinationTransform.SetLocalX(destinationTransform.localPosition.x + tileWidth);
		
		// middle pieces
		if (direction == HAN.Direction.left)
			converted = HAN.Tile.TreadmillReverseMiddle;
		else
			converted = HAN.Tile.TreadmillMiddle;
		
		// middle
		for (int count = 1; count < width -1; count++)
		{
			// Runs width - 2 times, because count starts at 1 and stops before width - 1; for
			// width 5 that is counts 1, 2 and 3.
			AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
			destinationTransform.SetLocalX(destinationTransform.localPosition.x + tileWidth);	
		}
		
		// right (always)
		if (direction == HAN.Direction.left)
			converted = HAN.Tile.TreadmillReverseRight;
		else
			converted = HAN.Tile.TreadmillRight;
			
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
		// The last step leaves the transform one tile past the right end. For width 2 or more that
		// is the start x plus width times tileWidth; width 1 still advances two tiles.
		destinationTransform.SetLocalX(destinationTransform.localPosition.x + tileWidth);
	}
	
	// hero pickups are special because there are 8 of them
	// and each goes with a different hero
	public static void AddBatchedSpritesForHeroPickup(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Theme theme, HAN.HeroType hero)
	{
		// simple enough to convert between these
		HAN.Tile converted = (HAN.Tile)((int)HAN.Tile.HeroPickupFinn + (int)hero);
		// The tile is found by offsetting HAN.Tile.HeroPickupFinn by the hero's value, so HeroType
		// order must match the pickup tiles' order. HeroType.Finn is then redirected to
		// HeroPickupFinnPrime. CreateGameObjectForTile builds the same pickup for both tiles, but
		// they are cached in separate tile slots.
		if (hero == HAN.HeroType.Finn)
			converted = HAN.Tile.HeroPickupFinnPrime;
		
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
	}
	
	/// <summary>
	/// Offsets from HAN.Tile.ApplePie by the power-up's value, relying on matching declaration
	/// order. ApplePie itself is redirected to ApplePieStart, which CreateGameObjectForTile builds
	/// exactly like ApplePie but caches under its own slot.
	/// </summary>
	public static void AddBatchedSpritesForPowerUp(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Theme theme, HAN.PowerUpType power)
	{
		// simple enough to convert between these
		HAN.Tile converted = (HAN.Tile)((int)HAN.Tile.ApplePie + (int)power);
		if (power == HAN.PowerUpType.ApplePie)
			converted = HAN.Tile.ApplePieStart;
		
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
	}
	
	/// <summary>
	/// Same offset scheme from HAN.Tile.StartFinn. HeroType.Finn is redirected to StartLocation,
	/// which loads the same start point prefab as StartFinn in both theme branches.
	/// </summary>
	public static void AddBatchedSpritesForStartingCharacter(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Theme theme, HAN.HeroType hero)
	{
		// simple enough to convert between these
		HAN.Tile converted = (HAN.Tile)((int)HAN.Tile.StartFinn + (int)hero);
		if (hero == HAN.HeroType.Finn)
			converted = HAN.Tile.StartLocation;
		
		AddBatchedSpritesForTile(destinationList, destinationTransform, theme, converted, Variant.None);
	}

	/// <summary>
	/// Builds the tile once and records every sprite it contains under saveToTile in recipe,
	/// appending output along the way. saveToTile defaults to Air, which here means "save under
	/// tile itself". The railing stamp tiles call back into this method with a different tile but
	/// their own saveToTile, so one cache slot collects the sprites of two separately built
	/// objects.
	/// </summary>
	private static void CaptureRecipeForTile(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, Recipe recipe, Theme theme, HAN.Tile tile, Variant variant = Variant.None, HAN.Tile saveToTile = HAN.Tile.Air)
	{
		if (saveToTile == HAN.Tile.Air)
			saveToTile = tile;
		
		// Starts as the default sort. CreateGameObjectForTile takes it by ref and may replace it,
		// and every recipe captured from this tile then uses that same delegate.
		SpriteRecipe.SortingOrderOverride sortOverride = SortOriginal;
		
		GameObject tileGameObject = CreateGameObjectForTile(theme, tile, ref sortOverride, variant);
		if (tileGameObject != null)
		{
			// Sprites held by static batchers are tk2dBatchedSprite entries in their
			// batchedSprites arrays and are read in this first pass. Separate tk2dBaseSprite
			// components are gathered in the second pass below.
			tk2dStaticSpriteBatcher[] allStaticBatchedSprites = tileGameObject.GetComponentsInChildren<tk2dStaticSpriteBatcher>();
			for (int batcherIndex = 0; batcherIndex < allStaticBatchedSprites.Length; ++batcherIndex)
			{
				for (int spriteIndex = 0; spriteIndex < allStaticBatchedSprites[batcherIndex].batchedSprites.Length; ++spriteIndex)
				{
					// Each entry's stored position is shifted by -10 on z before its matrix is
					// rebuilt, so every piece from a batcher sits 10 units lower in z than in the
					// prefab. For example, a piece at (0.5, 0, 2) is recorded at (0.5, 0, -8).
					Vector3 position = allStaticBatchedSprites[batcherIndex].batchedSprites[spriteIndex].position + new Vector3(0f, 0f, -10.0f); // Move everything back so we can see it
					Quaternion rotation = allStaticBatchedSprites[batcherIndex].batchedSprites[spriteIndex].rotation;
					
					// The relative matrix is overwritten from position and rotation only, with
					// unit scale. Any scale carried in the old matrix is dropped, and only the
					// entry's baseScale, which the SpriteRecipe constructor copies, remains. This
					// edits the batcher's data in place on the temporary object.
					allStaticBatchedSprites[batcherIndex].batchedSprites[spriteIndex].relativeMatrix.SetTRS(position, rotation, Vector3.one);
					
					// The recipe is appended to the cache and, because destinationList is passed,
					// also emitted at once at the destination's current position.
					recipe.AddSpriteRecipeForTile(saveToTile, new SpriteRecipe(destinationList, destinationTransform, allStaticBatchedSprites[batcherIndex].batchedSprites[spriteIndex], sortOverride));
				}
			}
			
			// GetComponentsInChildren includes the root object's own components but skips inactive
			// children by default. The array order fixes the order in which these recipes are
			// stored and later replayed.
			tk2dBaseSprite[] allSprites = tileGameObject.GetComponentsInChildren<tk2dBaseSprite>();
			for (int spriteIndex = 0; spriteIndex < allSprites.Count(); ++spriteIndex)
			{
				// The type test is an exact match. A class derived from tk2dSlicedSprite or
				// tk2dTiledSprite therefore falls through to the plain Sprite case and is recorded
				// without its border, dimension or anchor data.
				if (allSprites[spriteIndex].GetType() == typeof(tk2dSlicedSprite))
				{
					recipe.AddSpriteRecipeForTile(saveToTile, new SpriteRecipe(destinationList, destinationTransform, tk2dBatchedSprite.Type.SlicedSprite, allSprites[spriteIndex], sortOverride));
				}
				else if (allSprites[spriteIndex].GetType() == typeof(tk2dTiledSprite))
				{
					recipe.AddSpriteRecipeForTile(saveToTile, new SpriteRecipe(destinationList, destinationTransform, tk2dBatchedSprite.Type.TiledSprite, allSprites[spriteIndex], sortOverride));
				}
				else
				{
					recipe.AddSpriteRecipeForTile(saveToTile, new SpriteRecipe(destinationList, destinationTransform, tk2dBatchedSprite.Type.Sprite, allSprites[spriteIndex], sortOverride));
				}
			}
		}
		else
		{
			// A missing tile is only logged. Execution continues to Destroy and to the stamp
			// switch, and because the cache slot stays empty the build is tried again on the next
			// request for this tile.
			Debug.LogError("ERROR: Could not create tile for theme: " + theme + " tile: " + tile + " variant: " + variant);
		}
		// Recipes hold copied values and matrices, plus a reference to the sprite collection
		// asset, not references to this object's components, so removing it does not affect them.
		// Unity defers Destroy to the end of the frame, so the object still exists while the stamp
		// pass below builds a second one.
		GameObject.Destroy(tileGameObject);
		
		// save hidden tiles here
		// a "hidden tile" goes back once over with a stamp tile
		switch (tile)
		{
		// Each railing stamp is followed by a second capture of a railing tile whose sprites are
		// also saved under the stamp tile. The stamp's slot therefore holds the spike sprites
		// first and the railing sprites after them. The inner call passes a railing tile, which
		// has no case here, so the recursion goes only one level deep.
		case HAN.Tile.RailingCapLeftStamp:
			CaptureRecipeForTile (destinationList, destinationTransform, recipe, theme, HAN.Tile.RailingMidLeftEdge, variant, tile);
			break;
		case HAN.Tile.RailingCapMidStamp:
			CaptureRecipeForTile (destinationList, destinationTransform, recipe, theme, HAN.Tile.RailingMidWithNothing, variant, tile);
			break;
		case HAN.Tile.RailingCapRightStamp:
			CaptureRecipeForTile (destinationList, destinationTransform, recipe, theme, HAN.Tile.RailingMidRightEdge, variant, tile);
			break;
		case HAN.Tile.RailingCapStampBothSides:
			CaptureRecipeForTile (destinationList, destinationTransform, recipe, theme, HAN.Tile.RailingMidBothEdges, variant, tile);
			break;
		}
	}
	
	/// <summary>
	/// Loads the theme's wall spike prefab and turns it to suit the tile: Left 90, Up 0, Right 180,
	/// and -90 for HazardSpikeDown or any other tile. Returns null when the prefab cannot be loaded
	/// or instantiated as a GameObject; the railing stamps check for that before moving it.
	/// </summary>
	private static GameObject CreateWallSpike(Theme theme, HAN.Tile tile)
	{
		// wall spikes are in their own folder!
		GameObject tileGameObject = null;
		UnityEngine.Object pieceResource = Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_wallSpike");
		if (pieceResource != null)
		{
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			if (tileGameObject != null)
			{
				// Zeroing the position keeps the captured sprite matrices measured from the tile
				// origin, which AddBatchedSpriteToList relies on when it adds the cell position.
				tileGameObject.transform.localPosition = Vector3.zero;
				switch (tile)
				{
				case HAN.Tile.HazardSpikeLeft:
					tileGameObject.transform.SetRotZ(90f);
					break;
				case HAN.Tile.HazardSpikeUp:
					tileGameObject.transform.SetRotZ(0f);
					break;
				case HAN.Tile.HazardSpikeRight:
					tileGameObject.transform.SetRotZ(180f);
					break;
				default:
					tileGameObject.transform.SetRotZ(-90f);
					break;	
				}
			}
		}
		return tileGameObject;
	}
	
	/// <summary>
	/// One long chain decides how to build the tile. Some branches create the object directly
	/// through PieceCreator, CreateWallSpike, ATBuilder or Instantiate; others only set
	/// pieceResource and leave instantiation to the shared step at the end. Three flags adjust that
	/// step: allPieces false keeps an offset the branch applied, isVineTile pushes the object along
	/// z, and isHiddenByStamp fades every sprite. A tile with no matching branch returns null,
	/// which the caller logs.
	/// </summary>
	private static GameObject CreateGameObjectForTile(Theme theme, HAN.Tile tile, ref SpriteRecipe.SortingOrderOverride sortOverride, Variant variant = default(Variant))
	{
		GameObject tileGameObject = null;
		// True by default, so the final step resets the object to the origin; a branch that sets
		// its own position clears it.
		bool allPieces = true;
		bool isVineTile = false;
		bool isHiddenByStamp = false;
		UnityEngine.Object pieceResource = null;
		// Scale factor for the design model sprites of the forward treadmill pieces;
		// spikeBottomRatio below does the same job for the reverse pieces.
		float spikeTopRatio = 0.140625f;
		float spikeBottomRatio = 0.140625f;
		// The four wall spike directions share CreateWallSpike and differ only in the rotation it
		// applies.
		if(tile == HAN.Tile.HazardSpikeLeft || tile == HAN.Tile.HazardSpikeUp || tile == HAN.Tile.HazardSpikeRight || tile == HAN.Tile.HazardSpikeDown)
		{
			tileGameObject = CreateWallSpike(theme, tile);
		}
		else if (tile == HAN.Tile.HazardSpikeSingleUp)
		{
			// Outside DesignMode each spike tile in this chain is assembled from spike pieces by
			// PieceCreator, always with Variant.Color0 whatever variant was requested. In
			// DesignMode every one of these tiles loads the same single spike prefab, which the
			// shared step at the end instantiates.
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Top(), new GL_Spike_TopLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeUpEdge)
		{
			if (theme != Theme.DesignMode)
			{
				// The spike tiles that follow all share the spike background and differ only in
				// which of the top, bottom, left, right and corner pieces they add to it.
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Top() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeSingleRight)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Right(), new GL_Spike_Top(), new GL_Spike_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeRightEdge)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeLeftEdge)
		{
			if (theme != Theme.DesignMode)
			{
				// HazardSpikeLeftEdge is built from the background piece alone, with no border or
				// corner pieces.
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeDownRightEdge)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Right() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeDownLeftEdge)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Bottom(), new GL_Spike_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeSingleDown)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Bottom()  });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeDownRightCorner)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Right(), new GL_Spike_Bottom(), new GL_Spike_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeTopCap)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Top(), new GL_Spike_Right(), new GL_Spike_TopLeftCorner(), new GL_Spike_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeSideEdges)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Right() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeBottomCap)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Right(), new GL_Spike_Bottom(), new GL_Spike_BottomLeftCorner(), new GL_Spike_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeDownLeftCornerBothEdges)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Top(), new GL_Spike_Bottom(), new GL_Spike_TopLeftCorner(), new GL_Spike_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeUpDownEdges)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Top(), new GL_Spike_Bottom() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeLeftRightEdges)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Right(), new GL_Spike_Top(), new GL_Spike_Bottom(), new GL_Spike_TopRightCorner(), new GL_Spike_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		else if (tile == HAN.Tile.HazardSpikeQuad) // this needs all four corners too
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(Variant.Color0, theme, false, new TilePiece[] { new GL_Spike_Background(), new GL_Spike_Left(), new GL_Spike_Right(), new GL_Spike_Top(), new GL_Spike_Bottom(), new GL_Spike_BottomLeftCorner(), new GL_Spike_BottomRightCorner(), new GL_Spike_TopLeftCorner(), new GL_Spike_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Hazard/hazard_spikeSingle");
			}
		}
		
		// regular world
		else if (tile == HAN.Tile.TerrainTop)
		{
			// Terrain tiles use the requested variant and theme. The pieces listed are layered
			// into one object, and each one's sprites become part of the tile's recipe. TerrainTop
			// is the fill plus the top edge.
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper() });
		}
		else if (tile == HAN.Tile.TerrainTopLeft)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch() });
		}
		else if (tile == HAN.Tile.TerrainTopRight)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch() });
		}
		
		else if (tile == HAN.Tile.TerrainMid)
		{
			// TerrainMid is the background alone, the base that every other terrain tile here adds
			// its edge and cap pieces to.
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background() });
		}
		else if (tile == HAN.Tile.TerrainRight)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainLeft)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainBottom)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTopBothEdges)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainBothEdges)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainBottomBothEdges)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomLeft)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTopBottom)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomRight)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainSingle)
		{
			// TerrainSingle combines every edge, cap and cross-hatch piece used by the left and
			// right tiles, plus the bottom edge.
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch() });
		}
		else if (tile == HAN.Tile.TerrainBottomLeft)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainBottomRight)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
		}
		
		else if (tile == HAN.Tile.TerrainTopLeftEdgeCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightSmallCap(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopRightEdgeCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		
		else if (tile == HAN.Tile.TerrainTopLeftCap)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopRightCap)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomLeftCap)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomRightCap)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBothCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomBothCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomRightEdgeCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTopBottomLeftEdgeCaps)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge(), new GL_RightSmallCap(), new GL_LeftSmallCap() });
		}
		
		// one sided railings
		else if (tile == HAN.Tile.RailingMidLeftEdge)
		{
			// One-sided railings are raised to y 0.55, and allPieces is cleared so the final step
			// keeps that offset. Because the object is otherwise at the origin, every captured
			// sprite carries the 0.55 lift into each replay.
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_OneSided_Background(), new GL_OneSided_LeftEdge(), new GL_OneSided_LeftCap() });
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalY(0.55f);
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.RailingMidWithNothing)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_OneSided_Background() });
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalY(0.55f);
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.RailingMidRightEdge)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_OneSided_Background(), new GL_OneSided_RightCap(), new GL_OneSided_RightEdge() });
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalY(0.55f);
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.RailingMidBothEdges)
		{
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_OneSided_Background(), new GL_OneSided_RightCap(), new GL_OneSided_RightEdge(), new GL_OneSided_LeftEdge(), new GL_OneSided_LeftCap() });
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalY(0.55f);
			}
			allPieces = false;
		}
		
		// railing stamps are a spike lowered onto the railing
		else if (tile == HAN.Tile.RailingCapLeftStamp)
		{
			// Stamps reuse the wall spike turned as HazardSpikeLeft, which is 90 degrees, and
			// lowered to y -0.9. allPieces is cleared only when the spike exists, so the final
			// step does not undo the offset.
			tileGameObject = CreateWallSpike(theme, HAN.Tile.HazardSpikeLeft);
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalPosition(0f, -0.9f, 0f);
				allPieces = false;
			}
		}
		else if (tile == HAN.Tile.RailingCapMidStamp)
		{
			tileGameObject = CreateWallSpike(theme, HAN.Tile.HazardSpikeLeft);
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalPosition(0f, -0.9f, 0f);
				allPieces = false;
			}
		}
		else if (tile == HAN.Tile.RailingCapRightStamp)
		{
			tileGameObject = CreateWallSpike(theme, HAN.Tile.HazardSpikeLeft);
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalPosition(0f, -0.9f, 0f);
				allPieces = false;
			}
		}
		else if (tile == HAN.Tile.RailingCapStampBothSides)
		{
			tileGameObject = CreateWallSpike(theme, HAN.Tile.HazardSpikeLeft);
			if (tileGameObject != null)
			{
				tileGameObject.transform.SetLocalPosition(0f, -0.9f, 0f);
				allPieces = false;
			}
		}
		
		// ice kingdom
		else if (tile == HAN.Tile.HazardPitTopLeftCornerInside)
		{
			// Hazard pit tiles use the IceKingdom art unless the theme is DesignMode, so every
			// other theme gets the same pit pieces while still caching them under its own theme
			// slot.
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                            false, 
                                            new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_LeftEdge_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitTopCornerInside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitTopRightCornerInside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_RightEdge_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitMidLeft)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                            false, 
                                            new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_LeftEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPit)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPitMidRight)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_RightEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPitBottomLeftCornerInside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_LeftEdge(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}

		else if (tile == HAN.Tile.HazardPitBottom)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                            false, 
                                            new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPitBottomRightCornerInside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_RightEdge(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPitBottomLeftCornerOutside)
		{
			// Outside corners mix the half-size top pieces with the full-size bottom edge.
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_RightEdge_Half(), 
													new GL_HazardPit_LeftEdge_Half(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitTopLeftCornerOutside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_LeftEdge_Half(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitUpperLeftSmall)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitCornerOutside)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_RightEdge_Half(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitSingle)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background_Half(), 
													new GL_HazardPit_RightEdge_Half(), 
													new GL_HazardPit_LeftEdge_Half(), 
													new GL_HazardPit_Topper_Half(), 
													new GL_HazardPit_DripOne_Half(), 
													new GL_HazardPit_DropTwo_Half(), 
													new GL_HazardPit_Goos_Half() });
		}
		else if (tile == HAN.Tile.HazardPitRight)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_RightEdge(), 
													new GL_HazardPit_LeftEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		else if (tile == HAN.Tile.HazardPitLeft)
		{
			tileGameObject = PieceCreator.Create(variant, 
                                             (theme != Theme.DesignMode ? Theme.IceKingdom : theme), 
                                             false, 
                                             new TilePiece[] { 
													new GL_HazardPit_Background(), 
													new GL_HazardPit_RightEdge(), 
													new GL_HazardPit_LeftEdge(), 
													new GL_HazardPit_BottomEdge(), 
													new GL_HazardPit_DripOne(), 
													new GL_HazardPit_DripTwo(), 
													new GL_HazardPit_DripThree(), 
													new GL_HazardPit_Goos() });
		}
		
		//////////// Vine Tiles
		else if (tile == HAN.Tile.TerrainVinesTop)
		{
			// Vine tiles set isVineTile so the final step moves them 1000 along z. In DesignMode
			// they all load the same vine segment prefab instead of building pieces.
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesTopLeftCorner)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Left(), new GL_Vines_TopLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesTopRightCorner)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Right(), new GL_Vines_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesMiddle)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesLeft)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Right() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesRight)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesBottom)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Bottom(), new GL_Vines_Background() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesSingle)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Top(), new GL_Vines_TopLeftCorner(), new GL_Vines_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesWTollerEnds)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesLeftTopBottomRightCorners)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_BottomRightCorner(), new GL_Vines_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesLeftTopBottomLeftCorners)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Left(), new GL_Vines_Bottom(), new GL_Vines_TopLeftCorner(), new GL_Vines_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesWTollerEndsTopBottomCorners)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Bottom() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesRightTopBottomRightCorners)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_TopRightCorner(), new GL_Vines_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesBottomRightCorner)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Bottom(), new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.TerrainVinesBottomLeftCorner)
		{
			isVineTile = true;
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Bottom(), new GL_Vines_Background(), new GL_Vines_Right(), new GL_Vines_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowLeftTopBottomCorners)
		{
			// The vine elbow tiles reuse piece lists from the vine tiles above but leave
			// isVineTile false, so they are not moved along z.
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Top(), new GL_Vines_TopLeftCorner(), new GL_Vines_TopRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowMidTopBottomCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowRightTopBottomCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_BottomRightCorner(), new GL_Vines_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowAllCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Left(), new GL_Vines_Right(), new GL_Vines_Top(), new GL_Vines_Bottom(), new GL_Vines_TopLeftCorner(), new GL_Vines_TopRightCorner(), new GL_Vines_BottomLeftCorner(), new GL_Vines_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowLeftLeftBottomCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Left(), new GL_Vines_Bottom(), new GL_Vines_TopLeftCorner(), new GL_Vines_BottomLeftCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowMidLeftBottomCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Bottom() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		else if (tile == HAN.Tile.VineElbowRightLeftBottomCorners)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Vines_Background(), new GL_Vines_Top(), new GL_Vines_Right(), new GL_Vines_Bottom(), new GL_Vines_TopRightCorner(), new GL_Vines_BottomRightCorner() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_vines");
			}
		}
		
		/////////////////
		// cave segments
		else if (tile == HAN.Tile.TerrainTunnelTopLeftCorner)
		{
			// Cave tiles each reuse the piece list of a Terrain tile above, but set
			// isHiddenByStamp so every sprite is faded to hiddenAlpha at the end of this method.
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopLeft)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopRight)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch() });
		}
		
		else if (tile == HAN.Tile.TerrainTunnelTopMid)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background() });
		}
		else if (tile == HAN.Tile.TerrainTunnelRight)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainTunnelLeft)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainTunnelBottom)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBothEdges)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelBothEdges)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower() });
		}
		else if (tile == HAN.Tile.TerrainTunnelBottomBothEdges)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomLeft)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottom)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomRight)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelSingleBlock)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_RightCrossHatch(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_LeftCrossHatch() });
		}
		else if (tile == HAN.Tile.TerrainTunnelLeftCorner)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelRightCorner)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopLeftEdgeCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_RightSmallCap(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopRightEdgeCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopLeftCap)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopRightCap)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomLeftCap)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_LeftSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomRightCap)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBothCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomBothCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomRightEdgeCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_RightEdgeUpper(), new GL_RightEdgeLower(), new GL_BottomEdge(), new GL_LeftSmallCap(), new GL_RightSmallCap() });
		}
		else if (tile == HAN.Tile.TerrainTunnelTopBottomLeftEdgeCaps)
		{
			isHiddenByStamp = true;
			tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_Background(), new GL_Topper(), new GL_LeftEdgeUpper(), new GL_LeftEdgeLower(), new GL_BottomEdge(), new GL_RightSmallCap(), new GL_LeftSmallCap() });
		}
		
		///////////
		// tunnel
		else if (tile == HAN.Tile.TerrainTunnelRightEdge)
		{
			// Tunnel tiles use the cave background and tunnel pieces outside DesignMode, and one
			// DesignMode prefab per shape otherwise. They are not faded.
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_CaveBackground(), new GL_Tunnel_LeftEdge(), new GL_Tunnel_Topper() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_tunnel_rightEdge");
			}
		}
		else if (tile == HAN.Tile.TerrainTunnelCenter)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_CaveBackground(), new GL_Tunnel_Topper() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_tunnel_center");
			}
		}
		else if (tile == HAN.Tile.TerrainTunnelLeftEdge)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_CaveBackground(), new GL_Tunnel_RightEdge(), new GL_Tunnel_Topper() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_tunnel_leftEdge");
			}
		}
		else if (tile == HAN.Tile.TerrainTunnelSingle)
		{
			if (theme != Theme.DesignMode)
			{
				tileGameObject = PieceCreator.Create(variant, theme, false, new TilePiece[] { new GL_CaveBackground(), new GL_Tunnel_LeftEdge(), new GL_Tunnel_RightEdge(), new GL_Tunnel_Topper() });
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/Environments/DesignMode/Segments/terrain_tunnel_single");
			}
		}

		// dynamic segments are here
		else if (tile == HAN.Tile.DynamicBlockUp)
		{
			// Moving blocks always use the DesignMode prefab whatever the theme, turned by
			// direction: Up -90, Down 90, Left unrotated, Right 180. These branches instantiate
			// straight away, so the shared step at the end does not instantiate pieceResource
			// again, because tileGameObject is already set.
			pieceResource = Resources.Load("Prefabs/Environments/DesignMode/Segments/moving_block");
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(-90f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.DynamicBlockDown)
		{
			pieceResource = Resources.Load("Prefabs/Environments/DesignMode/Segments/moving_block");
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(90f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.DynamicBlockLeft)
		{
			pieceResource = Resources.Load("Prefabs/Environments/DesignMode/Segments/moving_block");
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.DynamicBlockRight)
		{
			pieceResource = Resources.Load("Prefabs/Environments/DesignMode/Segments/moving_block");
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(180f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		
		// fireball stuffs
		else if (tile == HAN.Tile.HazardFireballFacingRight)
		{
			// Fireballs load a non-interactive prefab and call ShowStamp before capture, so
			// whatever that call changes on the sprites is what gets recorded. The z rotation sets
			// the facing: right 0, left 180, up 90, down 270.
			tileGameObject = GameObject.Instantiate(Resources.Load("Prefabs/Interactables/NonInteractiveFireBall")) as GameObject;
			NonInteractiveFireBall tempNonInteractiveBall = tileGameObject.GetComponent<NonInteractiveFireBall>();
			tempNonInteractiveBall.ShowStamp();
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.HazardFireballFacingLeft)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load("Prefabs/Interactables/NonInteractiveFireBall")) as GameObject;
			NonInteractiveFireBall tempNonInteractiveBall = tileGameObject.GetComponent<NonInteractiveFireBall>();
			tempNonInteractiveBall.ShowStamp();
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(180f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.HazardFireballFacingUp)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load("Prefabs/Interactables/NonInteractiveFireBall")) as GameObject;
			NonInteractiveFireBall tempNonInteractiveBall = tileGameObject.GetComponent<NonInteractiveFireBall>();
			tempNonInteractiveBall.ShowStamp();
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(90f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		else if (tile == HAN.Tile.HazardFireballFacingDown)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load("Prefabs/Interactables/NonInteractiveFireBall")) as GameObject;
			NonInteractiveFireBall tempNonInteractiveBall = tileGameObject.GetComponent<NonInteractiveFireBall>();
			tempNonInteractiveBall.ShowStamp();
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(270f);
			tileGameObject.transform.localScale = Vector3.one;
		}
		
		else if (tile == HAN.Tile.Checkpoint)
		{
			// Checkpoints and cheese coins come from ATBuilder. allPieces stays true for both, so
			// the final step resets them to the origin as well.
			tileGameObject = ATBuilder.CreateCheckpoint(theme);
		}
		else if (tile == HAN.Tile.PiecesOfCheese)
		{
			tileGameObject = ATBuilder.CreateCoin(theme);
			if (tileGameObject != null)
			{
				tileGameObject.transform.localPosition = Vector3.zero;
			}
		}
		else if (tile == HAN.Tile.EndScreenFinishFlag)
		{
			if (theme != Theme.DesignMode)
			{
				// From here on most branches only pick a prefab path, with a separate DesignMode
				// copy under Prefabs/DesignModeVersion. The shared step at the end instantiates it
				// at the origin.
				pieceResource = Resources.Load("Prefabs/Interactables/EndDoor");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/EndDoor");
			}
		}
		
		// Barriers are here
		// the breakable one!
		else if (tile == HAN.Tile.BarrierBreakable)
		{
			// Breakable barriers and falling rocks build their folder name from theme.ToString().
			// A theme without that prefab gives a null resource, and the tile is then only logged
			// by the caller.
			pieceResource = Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/barrier_breakable");
		}
		else if (tile == HAN.Tile.HazardRockFalling)
		{
			pieceResource = Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_fallingRock");
		}
		
		else if (tile == HAN.Tile.BigKey)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/FancyKey");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/FancyKey");
			}
		}
		else if (tile == HAN.Tile.BarrierLockedBig)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/barrier_locked_fancy");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/barrier_locked_fancy");
			}
		}
		else if (tile == HAN.Tile.SmallKey)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load("Prefabs/Interactables/DinkyKey");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/DinkyKey");
			}
		}
		else if (tile == HAN.Tile.BarrierLockedSmall)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/barrier_locked_dinky");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/barrier_locked_dinky");
			}
		}
		else if (tile == HAN.Tile.WarpPortal)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/WarpPortal");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/WarpPortal");
			}
		}
		else if (tile == HAN.Tile.SuperCoin)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/SuperCoin");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/SuperCoin");
			}
		}
		else if (tile == HAN.Tile.SwitchBlockUp)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/SwitchBlock");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/SwitchBlock");
			}
		}
		
		else if (tile == HAN.Tile.SwitchBlockToggle)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/Switch");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/Switch");
			}
		}
		else if (tile == HAN.Tile.TreasureClosed)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/chest_unlocked");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/chest_unlocked");
			}
		}
		else if (tile == HAN.Tile.BarrierLockedTreasureSmall)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/chest_locked_dinky");			
				// Outside DesignMode the locked chests replace the sort delegate through the ref
				// parameter, so every sprite recorded for them uses SortVines instead of
				// SortOriginal.
				sortOverride = SortVines;
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/chest_locked_dinky");
			}
		}
		else if (tile == HAN.Tile.BarrierLockedTreasureBig)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/chest_locked_fancy");			
				sortOverride = SortVines;
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/chest_locked_fancy");
			}
		}
		
		else if (tile == HAN.Tile.CityPersonOne)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Interactables/WavingSnailHappy");			
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/WavingSnailHappy");
			}
		}
		else if (tile == HAN.Tile.EnemyWorm)
		{
			// Every enemy loads one shared design prefab and changes the sprite on its root
			// tk2dSprite to an icon. The worm branch names its sprite collection explicitly, while
			// the other enemies look the name up in the sprite's current collection.
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tk2dSpriteCollectionData spriteData = (tk2dSpriteCollectionData)Resources.Load("Prefabs/CollectionData/designEnemyCollection", typeof(tk2dSpriteCollectionData));
					tempSprite.SetSprite(spriteData, "icon-enemy-worm");
				}
			}
		}
		else if (tile == HAN.Tile.EnemySkeleton)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-skeleton");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyScorpion)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-worm");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyGnome)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-banana-guard");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyBat)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-candy-bat");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyRabbit)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-gunter");
				}
			}
		}
		else if (tile == HAN.Tile.EnemySpiky)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-cupcake-beefcake");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyBee)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-hive");
				}
			}
		}
		else if (tile == HAN.Tile.EnemySkull)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-skelethrow");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyLavaBat)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-flying-snowball");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyVampireBat)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-bug-bat");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyLadybug)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-DoodleEnemy1");
				}
			}
		}
		else if (tile == HAN.Tile.EnemyTermite)
		{
			pieceResource = Resources.Load ("EnemyPrefab/EnemyForDesign");
			
			// make sure to change the sprite!
			if (pieceResource != null)
			{
				tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
				if (tileGameObject != null)
				{
					tk2dSprite tempSprite = tileGameObject.GetComponent<tk2dSprite>();
					tempSprite.SetSprite("icon-enemy-DoodleEnemy2");
				}
			}
		}
		
		// spring launchers!
		else if (tile == HAN.Tile.SpringLauncherUp)
		{
			// Spring launchers load the theme's prefab and rotate it: Up 0, Right 180, Down 90,
			// Left -90. AddBatchedSpritesForSpringLauncher picks which of these tiles to request
			// from a HAN.Direction.
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_SpringLauncher")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(0f);
		}
		else if (tile == HAN.Tile.SpringLauncherRight)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_SpringLauncher")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(180f);
		}
		else if (tile == HAN.Tile.SpringLauncherDown)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_SpringLauncher")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(90f);
		}
		else if (tile == HAN.Tile.SpringLauncherLeft)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_SpringLauncher")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetRotZ(-90f);
		}
		
		// treadmills
		else if (tile == HAN.Tile.TreadmillLeft)
		{
			// Each treadmill piece builds a one-space treadmill. The texture is tiled once at
			// Game.TILE_SIZE, both end caps are collapsed to zero scale so anything captured from
			// them has no size, and the design model sprite is shown at spikeTopRatio. The forward
			// pieces are turned -180 on z.
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			// The forward pieces reset the object to unit scale before turning it.
			tileGameObject.transform.SetScale(1f, 1f, 1f);
			tileGameObject.transform.SetRotZ(-180);
			TreadmillAT behindTm = tileGameObject.GetComponent<TreadmillAT>();
			if (behindTm != null)
			{
				// Only the left forward piece sets spaces to 1; the middle and right pieces keep
				// whatever the prefab holds.
				behindTm.spaces = 1;
				behindTm.texture.Tile = 1f;
				behindTm.texture.Scale = Game.TILE_SIZE;
				behindTm.leftEndCap.SetScale(0f, 0f, 0f);
				behindTm.rightEndCap.SetScale(0f, 0f, 0f);
				// designModelSprite is tested with Unity's object truth check, so a missing or
				// destroyed reference skips showing and scaling it.
				if (behindTm.designModelSprite)
				{
					behindTm.designModelSprite.gameObject.SetActive (true);
					behindTm.designModelSprite.scale = Vector3.one * spikeTopRatio;
				}
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.TreadmillMiddle)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetScale(1f, 1f, 1f);
			tileGameObject.transform.SetRotZ(-180);
			TreadmillAT midTm = tileGameObject.GetComponent<TreadmillAT>();
			if (midTm != null)
			{
				midTm.texture.Tile = 1f;
				midTm.texture.Scale = Game.TILE_SIZE;
				midTm.leftEndCap.SetScale(0f, 0f, 0f);
				midTm.rightEndCap.SetScale(0f, 0f, 0f);
				if (midTm.designModelSprite)
				{
					midTm.designModelSprite.gameObject.SetActive (true);
					midTm.designModelSprite.scale = Vector3.one * spikeTopRatio;
				}
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.TreadmillRight)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			tileGameObject.transform.SetScale(1f, 1f, 1f);
			tileGameObject.transform.SetRotZ(-180);
			TreadmillAT behindTm = tileGameObject.GetComponent<TreadmillAT>();
			if (behindTm != null)
			{
				behindTm.texture.Tile = 1f;
				behindTm.texture.Scale = Game.TILE_SIZE;
				behindTm.leftEndCap.SetScale(0f, 0f, 0f);
				behindTm.rightEndCap.SetScale(0f, 0f, 0f);
				if (behindTm.designModelSprite)
				{
					behindTm.designModelSprite.gameObject.SetActive (true);
					behindTm.designModelSprite.scale = Vector3.one * spikeTopRatio;
				}
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.TreadmillReverseLeft)
		{
			// Reverse pieces repeat the same setup without the scale reset or the -180 turn, and
			// size the design model sprite with spikeBottomRatio.
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			TreadmillAT behindTm = tileGameObject.GetComponent<TreadmillAT>();
			if (behindTm != null)
			{
				behindTm.texture.Tile = 1f;
				behindTm.texture.Scale = Game.TILE_SIZE;
				behindTm.leftEndCap.SetScale(0f, 0f, 0f);
				behindTm.rightEndCap.SetScale(0f, 0f, 0f);
				if (behindTm.designModelSprite)
				{
					behindTm.designModelSprite.gameObject.SetActive (true);
					behindTm.designModelSprite.scale = Vector3.one * spikeBottomRatio;
				}
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.TreadmillReverseMiddle)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			TreadmillAT behindTm = tileGameObject.GetComponent<TreadmillAT>();
			if (behindTm != null)
			{
				behindTm.texture.Tile = 1f;
				behindTm.texture.Scale = Game.TILE_SIZE;
				behindTm.leftEndCap.SetScale(0f, 0f, 0f);
				behindTm.rightEndCap.SetScale(0f, 0f, 0f);
				if (behindTm.designModelSprite)
				{
					behindTm.designModelSprite.gameObject.SetActive (true);
					behindTm.designModelSprite.scale = Vector3.one * spikeBottomRatio;
				}
			}
			allPieces = false;
		}
		else if (tile == HAN.Tile.TreadmillReverseRight)
		{
			tileGameObject = GameObject.Instantiate(Resources.Load ("Prefabs/Environments/" + theme.ToString() + "/Hazard/hazard_treadmill")) as GameObject;
			tileGameObject.transform.localPosition = Vector3.zero;
			TreadmillAT behindTm = tileGameObject.GetComponent<TreadmillAT>();
			if (behindTm != null)
			{
				behindTm.texture.Tile = 1f;
				behindTm.texture.Scale = Game.TILE_SIZE;
				behindTm.leftEndCap.SetScale(0f, 0f, 0f);
				behindTm.rightEndCap.SetScale(0f, 0f, 0f);
				if (behindTm.designModelSprite)
				{
					behindTm.designModelSprite.gameObject.SetActive (true);
					behindTm.designModelSprite.scale = Vector3.one * spikeBottomRatio;
				}
			}
			allPieces = false;
		}
		
		// US Hero Pickup
		else if (tile == HAN.Tile.HeroPickupFinn)
		{
			// Hero pickups come from ATBuilder with the theme; HeroPickupFinn and
			// HeroPickupFinnPrime build the identical pickup.
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.Finn);
		}
		else if (tile == HAN.Tile.HeroPickupFinnPrime)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.Finn);
		}
		else if (tile == HAN.Tile.HeroPickupJake)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.Jake);
		}
		else if (tile == HAN.Tile.HeroPickupMarceline)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.Marcelene);
		}
		else if (tile == HAN.Tile.HeroPickupIceKing)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.IceKing);
		}
		else if (tile == HAN.Tile.HeroPickupFlamePrincess)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.FlamePrincess);
		}
		else if (tile == HAN.Tile.HeroPickupGunter)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.BMO);
		}
		else if (tile == HAN.Tile.HeroPickupCake)
		{
			tileGameObject = ATBuilder.CreateHeroPickup(theme, CharacterName.FionaCake);
		}

		// US Power Ups
		else if (tile == HAN.Tile.ApplePie)
		{
			// ApplePie and ApplePieStart both build the ApplePie power-up through ATBuilder.
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.ApplePie);
		}
		else if (tile == HAN.Tile.ApplePieStart)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.ApplePie);
		}
		else if (tile == HAN.Tile.LumpyPotion)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.LumpyPotion);
		}
		else if (tile == HAN.Tile.PeppermintButler)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.PeppermintButler);
		}
		else if (tile == HAN.Tile.CandyArmor)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.CandyArmor);
		}
		else if (tile == HAN.Tile.CandyBomb)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.CandyBomb);
		}
		else if (tile == HAN.Tile.CandyRocket)
		{
			tileGameObject = ATBuilder.CreatePowerUp(theme, Collectables.CandyRocket);
		}
		
		// US Character Start Points
		else if (tile == HAN.Tile.StartFinn)
		{
			if (theme != Theme.DesignMode)
			{
				// Start points load a character-specific prefab outside DesignMode; in DesignMode
				// every character shares the one StartPoint prefab.
				pieceResource = Resources.Load ("Prefabs/Misc/FinnStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartLocation) // this is combined with above
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/FinnStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartJake)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/JakeStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartMarceline)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/MarceleneStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartIceKing)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/IceKingStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartFlamePrincess)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/FlamePrincessStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartGunter)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/BMOStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		else if (tile == HAN.Tile.StartCake)
		{
			if (theme != Theme.DesignMode)
			{
				pieceResource = Resources.Load ("Prefabs/Misc/FionaCakeStartPoint");
			}
			else
			{
				pieceResource = Resources.Load ("Prefabs/DesignModeVersion/StartPoint");
			}
		}
		
		if (tileGameObject != null)
		{
			if (allPieces)
			{
				// Objects built directly by a branch are reset to the origin unless the branch
				// opted out. This keeps captured localToWorld matrices relative to the tile's own
				// origin, so AddBatchedSpriteToList can add the cell position later.
				tileGameObject.transform.localPosition = Vector3.zero;
			}
			
			// fix the vine sorting problem
			if (isVineTile)
			{
				// This runs after the reset, so it survives it. A vine sprite that would sit at z
				// 0 is recorded with z 1000 in its matrix and keeps that offset on every replay.
				tileGameObject.transform.localPosition += new Vector3(0f, 0f, 1000f);
			}
		}
		else if (pieceResource != null)
		{
			// Reached only when no branch created an object. A branch that both loads and
			// instantiates must assign tileGameObject, otherwise the prefab would be instantiated
			// a second time here.
			tileGameObject = GameObject.Instantiate(pieceResource) as GameObject;
			if (tileGameObject != null)
			{
				tileGameObject.transform.localPosition = Vector3.zero;
			}
		}
		
		// hide the stamped opposite pieces
		if (isHiddenByStamp && tileGameObject != null)
		{
			// The rgb values are kept and only alpha is replaced, so a color of (1, 0.8, 0.6, 1)
			// becomes (1, 0.8, 0.6, 0.55). Capture copies that color into each recipe.
			tk2dBaseSprite[] allHiddenSprites = tileGameObject.GetComponentsInChildren<tk2dBaseSprite>();
			for(int index = 0; index < allHiddenSprites.Length; ++index)
			{
				Color current = allHiddenSprites[index].color;
				allHiddenSprites[index].color = new Color(current.r, current.g, current.b, hiddenAlpha);
			}
		}
		
		return tileGameObject;
	}
	
	private static void ConfigureGameObjectForTile(GameObject theObject, HAN.Tile tile, int bossDoorID, EmitDirection direction, float delay, int spaces)
	{
	}

	/// <summary>
	/// Value-type snapshot of one sprite. It holds the collection, id, color, scale and placement
	/// matrix, the extra layout data for sliced and tiled sprites, and the sort delegate chosen at
	/// capture. Being a struct, it is copied into the cache list and into the delegate call, so
	/// changing a copy never changes the stored recipe.
	/// </summary>
	private struct SpriteRecipe
	{
		public int spriteId;
		public float sortingOrder;
		/// <summary>
		/// Called at replay time rather than at capture, so the sort can depend on the stored
		/// matrix, as SortVines does. A null delegate falls back to sortingOrder.
		/// </summary>
		public SortingOrderOverride sortOverride; // this is a delegate
		public tk2dSpriteCollectionData spriteCollection;
		public float borderTop;
		public float borderRight;
		public float borderBottom;
		public float borderLeft;
		/// <summary>
		/// Meaningful only for sliced and tiled sprites; plain sprites store a zero vector.
		/// </summary>
		public Vector2 dimensions;
		public tk2dBaseSprite.Anchor anchor;
		public string spriteName;
		public Vector3 baseScale;
		/// <summary>
		/// Placement relative to the tile origin. AddBatchedSpriteToList multiplies the cell offset
		/// in front of it.
		/// </summary>
		public Matrix4x4 matrix;
		public tk2dBatchedSprite.Type spriteType;
		public Color spriteColor;
		/// <summary>
		/// Snapshot of a static batcher entry. It copies the entry's id, color, relative matrix
		/// (already rebuilt by CaptureRecipeForTile), base scale, collection, type and name.
		/// </summary>
		public SpriteRecipe(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, tk2dBatchedSprite sprite, SortingOrderOverride sortOverride)
		{
			spriteId = sprite.spriteId;
			spriteColor = sprite.color;
			this.matrix = sprite.relativeMatrix;
			this.baseScale = sprite.baseScale;
			this.spriteCollection = sprite.spriteCollection;
			this.spriteType = sprite.type;
			this.spriteName = sprite.name;
			// Batcher entries get no sort order here, so sortingOrder is 0 and SortOriginal adds
			// nothing on z. The entry's depth comes entirely from its matrix, including the -10
			// shift applied during capture.
			sortingOrder = 0;
            borderTop = 0;
            borderRight = 0;
            borderBottom = 0;
            borderLeft = 0;
			dimensions = new Vector2();
			anchor = tk2dBaseSprite.Anchor.LowerLeft;
			this.sortOverride = sortOverride;
			// When a list is given, the new recipe emits itself at once; passing null only builds
			// the snapshot.
			if (destinationList != null)
			{
				AddBatchedSpriteToList(destinationList, destinationTransform);
			}
		}
		
		/// <summary>
		/// Snapshot of a live sprite component. The matrix is the renderer's localToWorldMatrix, or
		/// the transform's when there is no renderer. Because the tile object sits at the origin,
		/// this is the sprite's placement within the tile.
		/// </summary>
		public SpriteRecipe(List<tk2dBatchedSprite> destinationList, Transform destinationTransform, tk2dBatchedSprite.Type spriteType, tk2dBaseSprite sprite, SortingOrderOverride sortOverride)
		{
			spriteId = sprite.spriteId;
			spriteColor = sprite.color;
			if (sprite.renderer != null)
			{
				this.matrix = sprite.renderer.localToWorldMatrix;
			}
			else
			{
				this.matrix = sprite.transform.localToWorldMatrix;
			}
			// baseScale comes from the sprite's own scale property, which is separate from the
			// transform scale already inside the matrix.
			this.baseScale = sprite.scale;
			this.spriteCollection = sprite.Collection;
			this.spriteType = spriteType;
			this.spriteName = sprite.name;
			this.sortOverride = sortOverride;
			// Sprites on objects named AESpriteTk2d take their order from world z instead of
			// SortingOrder. A sprite at z -2 gets 2 + 500 = 502, and one at z -5 gets 505, so a
			// sprite further toward negative z gets a larger order and, once negated on replay,
			// stays further toward negative z.
			if (sprite.gameObject.name.Equals ("AESpriteTk2d"))
			{
				sortingOrder = -sprite.transform.position.z + 500f;
			}
			else
			{
				sortingOrder = sprite.SortingOrder;
			}
			// The as-cast relies on SlicedSprite being passed only for a real tk2dSlicedSprite,
			// which the exact type test in CaptureRecipeForTile ensures.
			if (spriteType == tk2dBatchedSprite.Type.SlicedSprite)
			{
				tk2dSlicedSprite slicedSprite = sprite as tk2dSlicedSprite;
				this.borderTop = slicedSprite.borderTop;
				this.borderRight = slicedSprite.borderRight;
				this.borderBottom = slicedSprite.borderBottom;
				this.borderLeft = slicedSprite.borderLeft;
				this.dimensions = slicedSprite.dimensions;
				this.anchor = slicedSprite.anchor;
			}
			else if (spriteType == tk2dBatchedSprite.Type.TiledSprite)
			{
				tk2dTiledSprite tiledSprite = sprite as tk2dTiledSprite;
				// Tiled sprites take their scale, dimensions and anchor from the tiled component.
				baseScale = tiledSprite.scale;
				dimensions = tiledSprite.dimensions;
				anchor = tiledSprite.anchor;
				Matrix4x4 scaleMatrix = Matrix4x4.identity;
				scaleMatrix.SetTRS(Vector3.zero, Quaternion.identity, tiledSprite.transform.localScale);
				// With scaleMatrix on the left, the transform's local scale is applied to the
				// whole placed sprite about the tile origin, translation included. With localScale
				// (2, 1, 1), a sprite placed at x 0.5 is recorded at x 1.
				matrix = scaleMatrix * matrix;
				
				// these are all unsupported
				borderTop = 0;
				borderRight = 0;
				borderBottom = 0;
				borderLeft = 0;
			}
			else
			{
				borderTop = 0;
				borderRight = 0;
				borderBottom = 0;
				borderLeft = 0;
				dimensions = new Vector2();
				anchor = tk2dBaseSprite.Anchor.LowerLeft;
			}
			if (destinationList != null)
			{
				AddBatchedSpriteToList(destinationList, destinationTransform);
			}

		}
		
		/// <summary>
		/// Emits one tk2dBatchedSprite for this recipe at the destination's local x and y. The cell
		/// offset is a pure translation with z equal to minus the sort value, multiplied in front
		/// of the stored matrix, so it adds to the recipe's translation and leaves rotation and
		/// scale alone. Cell (4, 2), sortingOrder 3 and a matrix translation of (0.5, 0.25, 1) give
		/// (4.5, 2.25, -2). A null list is ignored.
		/// </summary>
		public void AddBatchedSpriteToList(List<tk2dBatchedSprite> destinationList, Transform destinationTransform)
		{
			if (destinationList == null) return;

			tk2dBatchedSprite addingSprite = new tk2dBatchedSprite();
			if (spriteType == tk2dBatchedSprite.Type.SlicedSprite)
			{
				// Only sliced and tiled recipes set the type and their layout fields; plain
				// sprites keep the type a new tk2dBatchedSprite starts with.
				addingSprite.type = spriteType;
				
				addingSprite.SlicedSpriteBorderTopRight = new Vector2(borderTop, borderRight);
				addingSprite.SlicedSpriteBorderBottomLeft = new Vector2(borderBottom, borderLeft);
				addingSprite.Dimensions = dimensions;
				addingSprite.anchor = anchor;
			}
			else if (spriteType == tk2dBatchedSprite.Type.TiledSprite)
			{
				addingSprite.type = spriteType;
				
				addingSprite.Dimensions = dimensions;
				addingSprite.anchor = anchor;
			}
			
			addingSprite.name = spriteName;
			addingSprite.baseScale = baseScale;

			Matrix4x4 offsetMatrix; // this matrix's translation adjusts the position of the tile
            // new Matrix4x4() is all zeros, but SetTRS below overwrites every element, so the
            // starting value does not matter.
            offsetMatrix = new Matrix4x4();

            float sortFix = sortingOrder;
            // The override is called with this recipe each time, and since the stored fields never
            // change, the same recipe always yields the same z.
            if (sortOverride != null)
            {
                sortFix = sortOverride(this);
            }
			
			// Only localPosition x and y are read; the destination's z, rotation, scale and parent
			// play no part in the placement.
			offsetMatrix.SetTRS(new Vector3(destinationTransform.localPosition.x, destinationTransform.localPosition.y, -sortFix), Quaternion.identity, Vector3.one);
			addingSprite.relativeMatrix = offsetMatrix * matrix;

			addingSprite.spriteId = spriteId;
			addingSprite.spriteCollection = spriteCollection;
			addingSprite.color = spriteColor;
			// Each call adds a new object, so replaying the same recipe twice adds two independent
			// sprites.
			destinationList.Add(addingSprite);
		}

        /// <summary>
        /// Receives the recipe by value, so an override can read the stored fields but cannot
        /// change the cached copy.
        /// </summary>
        public delegate float SortingOrderOverride(SpriteRecipe recipe);
	}

	/// <summary>
	/// Store for one theme and variant, holding the sprite recipes of each tile indexed by the
	/// tile's integer value.
	/// </summary>
	private class Recipe
	{
		/// <summary>
		/// Outer index is (int)HAN.Tile. Lower slots created as padding hold empty lists, which
		/// AddBatchedSpritesForTile treats the same as a tile never captured.
		/// </summary>
		List<List<SpriteRecipe>> spritesPerTile = new List<List<SpriteRecipe>>();
		
		public Recipe()
		{
		}
		
		/// <summary>
		/// Pads up to the tile's index and then appends. Several captures can write to one slot, as
		/// the railing stamps do. Repeat captures of an ordinary tile are avoided because
		/// AddBatchedSpritesForTile captures only when the slot is empty.
		/// </summary>
		public void AddSpriteRecipeForTile(HAN.Tile tile, SpriteRecipe recipe)
		{
			int intTile = (int)tile;
			while (spritesPerTile.Count <= (int)intTile)
			{
				spritesPerTile.Add(new List<SpriteRecipe>());
			}
			spritesPerTile[(int)tile].Add(recipe);
		}
		
		/// <summary>
		/// Returns the live list rather than a copy, or null when the index is beyond anything
		/// stored; the caller only reads and iterates it.
		/// </summary>
		public List<SpriteRecipe> GetSpriteRecipesForTile(HAN.Tile tile)
		{
			int intTile = (int)tile;
			if (spritesPerTile.Count > intTile)
			{
				return spritesPerTile[intTile];
			}
			return null;
		}
	}
}
