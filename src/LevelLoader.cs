/*
 * Brings a level in gradually. Start counts the prepared tile list and starts LoadTiles, which
 * switches on and reparents tiles a few per frame and holds anything tagged Enemy back for a
 * second pass. It then turns on the optional parallax portal and raises LoadingFinished. Refresh
 * prepares the list beforehand by collecting the children, then detaching and hiding them.
 * DestroyTiles runs the reverse once: it waits for loading to finish, destroys the listed tiles in
 * batches, then destroys the portal and the loader itself. tileCount and indexCount are shared by
 * both passes, so the destroy pass restarts the index at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelLoader : MonoBehaviour
{
    public string levelName;
    public GameObject parallaxPortal;

    private bool loadTiles;
    private bool loadEnemies;

    // Tiles
    public List<Transform> tiles = new List<Transform>();
    /// <summary>
    /// Captured once in Start. Both the load pass and the destroy pass stop when indexCount reaches
    /// it.
    /// </summary>
    private int tileCount;
    private int indexCount;

    // Spawn enemies after tiles are done spawning
    public List<GameObject> enemies = new List<GameObject>();
    /// <summary>
    /// Read only after the tile pass, so it includes the Enemy-tagged tiles that pass appended to
    /// enemies.
    /// </summary>
    private int enemyCount;
    private int enemyIndex;

    // Destroyer vars
    public bool destroyTiles;
    public bool destroyTilesCalled;
    public bool markAsDupe;

    // finished flag
    public bool finishedLoading;

    // finished custom event
    public static event Action<LevelLoader> LoadingFinished;

    void Start()
    {
        levelName = gameObject.name;
        tiles.TrimExcess();
        tileCount = tiles.Count;
        indexCount = 0;
        StartCoroutine("LoadTiles");
    }

    /// <summary>
    /// The flag turns repeat calls into no-ops, so at most one destroy routine runs for this
    /// loader.
    /// </summary>
    public void DestroyTiles()
    {
        if (!destroyTilesCalled)
        {
            destroyTilesCalled = true;
            StartCoroutine("DestroyTilesRoutine");
        }
    }

    IEnumerator LoadTiles()
    {
        loadTiles = tileCount > 0;
        while (loadTiles)
        {
            int stepsPerTile = 15;

            stepsPerTile = 15;

            // i runs from 0 to 15, so up to 16 tiles are handled per frame. A 0.06 s pause follows
            // each tile whose name marks it as graphics, wall tiles or the portal, and skipped
            // entries cost no time.
            for (int i = 0; i <= stepsPerTile; i++)
            {
                if (loadTiles)
                {
                    if (ActivateNextTile())
                    {
                        yield return new WaitForSeconds(0.06f);
                    }
                }
            }

            yield return null;
        }

        enemyCount = enemies.Count;
        if (enemyCount > 0)
        {
            loadEnemies = true;
        }
        while(loadEnemies)
        {
            int stepsPerTile = 3;

            // ActivateNextEnemy always returns true, so every enemy is followed by a 0.07 s wait.
            // For example, 10 enemies take at least 0.7 s.
            for (int i = 0; i <= stepsPerTile; i++)
            {
                if (loadEnemies)
                {
                    if (ActivateNextEnemy())
                    {
                        yield return new WaitForSeconds(0.07f);
                    }
                }
            }

            yield return null;
        }
        // Parallax Portal
        if (parallaxPortal)
        {
			yield return new WaitForSeconds(0.01f);

            parallaxPortal.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.1f);
        }

        // Level loading done
        if (LoadingFinished != null)
        {
            LoadingFinished(this);
        }
        finishedLoading = true;
    }

    bool ActivateNextEnemy()
    {
        GameObject tile = enemies[enemyIndex];
        tile.transform.parent = transform;
        tile.SetActive(true);
        enemyIndex++;

        if (enemyIndex >= enemyCount)
        {
            loadEnemies = false;
        }

        return true;
    }

    bool ActivateNextTile()
    {
        // Null entries are stepped over without any wait.
        if (tiles[indexCount] == null)
        {
            indexCount++;
            if (indexCount >= tileCount)
            {
                loadTiles = false;
            }
            return false;
        }
        
        GameObject tile = tiles[indexCount].gameObject;

        // Enemy-tagged tiles are not switched on here. They join enemies and are activated and
        // parented in the enemy pass.
        if (tile.tag == "Enemy")
        {
            enemies.Add(tile);
            indexCount++;
            if (indexCount >= tileCount)
            {
                loadTiles = false;
            }
            return false;
        }

        tile.SetActive(true);
        tile.transform.parent = transform;

        indexCount++;

        bool wait = false;
        if (tile.name.Contains("Graphics") || tile.name.Contains("graphics") || tile.name.Contains("ParallaxPortal")
            || tile.name.Contains("wall_tiles"))
        {
            wait = true;
        }

        if (indexCount >= tileCount)
        {
            loadTiles = false;
        }

        return wait;
    }

    IEnumerator DestroyTilesRoutine()
    {
        // Destroying must not overlap LoadTiles, because both use indexCount.
        while (!finishedLoading)
        {
            yield return null;
        }

        destroyTiles = true;
        indexCount = 0;
        while (destroyTiles)
        {
            int stepsPerTile = 10;

            stepsPerTile = 10;

            // i runs from 0 to 10, so up to 11 tiles are destroyed per frame.
            for (int i = 0; i <= stepsPerTile; i++)
            {
                if (destroyTiles)
                {
                    DestroyNextTile();
                }
            }
            yield return null;
        }
    }

    void DestroyNextTile()
    {
        if (indexCount < tileCount && tiles[indexCount] != null)
        {
            GameObject tile = tiles[indexCount].gameObject;

            Destroy(tile);
        }

        indexCount++;

        if (indexCount >= tileCount)
        {
            destroyTiles = false;

            if (parallaxPortal)
            {
                Destroy(parallaxPortal);
            }
            // The loader object is removed 0.133 s after its last tile.
            Destroy(gameObject, 0.133f);
        }
    }

    public void Refresh()
    {
        bool isTutorialLevel = false;

        if (gameObject.name == CampaignGameStart.tutorialLevelName)
        {
            isTutorialLevel = true;
        }

        // Each direct child is added once. In the tutorial level, its batched mesh renderer and
        // its sprites are also reset to sorting order 0.
        foreach (Transform tile in transform)
        {
            if (!tiles.Contains(tile))
            {
                tiles.Add(tile);
            }
            // Reset layer orders
            if (isTutorialLevel)
            {
                tk2dStaticSpriteBatcher staticSpriteBatcher = tile.GetComponentInChildren<tk2dStaticSpriteBatcher>();
                if (staticSpriteBatcher && staticSpriteBatcher.GetComponent<MeshRenderer>())
                {
                    staticSpriteBatcher.GetComponent<MeshRenderer>().sortingOrder = 0;
                }

                tk2dSprite[] sprites = tile.GetComponentsInChildren<tk2dSprite>();
                if (sprites.Length > 0)
                {
                    foreach (tk2dSprite sprite in sprites)
                    {
                        sprite.SortingOrder = 0;
                    }
                }
            }
        }

        // Hiding and unparenting every tile is what lets LoadTiles later switch them on and
        // reattach them one at a time.
        foreach (Transform tile in tiles)
        {
            tile.gameObject.SetActive(false);
            tile.parent = null;
        }

        tiles.TrimExcess();
    }
}
