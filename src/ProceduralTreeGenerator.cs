/*
 * Scatters tree prefabs along terrain segments whose first tile matches this generator's theme,
 * and puts them all under one freshly rebuilt root object. Generate seeds Unity's global random
 * generator and rebuilds the root through FindRoot. It then walks each matching segment from left
 * to right, calling RandomizeTree at each step. RandomizeTree picks a prefab by dice roll and
 * hands it to SetupPlacement for offset, rotation and parenting. Every random draw happens in a
 * fixed order after the seed, so the same seed, prefabs and segments give the same layout.
 */
using UnityEngine;

public class ProceduralTreeGenerator : MonoBehaviour
{
    [SerializeField]
    private int randomSeed;
    [SerializeField]
    private ProceduralPrefab[] prefabs = new ProceduralPrefab[0];
    [SerializeField]
    private Vector2 xOffset = Vector2.zero;
    [SerializeField]
    private Vector2 yOffset = Vector2.zero;
    [SerializeField]
    private Vector2 rotationOffset = Vector2.zero;
    [SerializeField]
    private Vector2 padding = new Vector2(Game.TILE_SIZE, Game.TILE_SIZE);
    [SerializeField]
    private Theme worldAssociation = Theme.None;

    /// <summary>
    /// Starts procedural object generation.
    /// </summary>
    public void Generate()
    {
        // With no theme set, the method returns before seeding or touching the root, so trees from
        // an earlier run stay in place.
        if(worldAssociation == Theme.None) return;

        var startPos = 0.0f;
        // Setting the global seed also fixes the sequence that any other code using
        // UnityEngine.Random draws from afterwards.
        Random.seed = this.randomSeed;

        var segments = ProceduralBuilder.GatherSegments();
        // FindRoot runs before the loop, so trees from an earlier run are destroyed first and
        // every new tree shares one parent.
        var root = this.FindRoot();

        foreach(var segment in segments)
        {
            // Only the first tile's TileInfo decides the theme of the whole segment, so that tile
            // must carry a TileInfo component.
            var localTheme = segment[0].GetComponent<TileInfo>().WorldAssociation;

            if(localTheme != this.worldAssociation) continue;

            // Judged by use, bounds.x is the left edge where placement starts, bounds.y is the
            // right limit, and bounds.z is the height the trees stand on.
            var bounds = ProceduralBuilder.GetSegmentBounds(segment);
            startPos = bounds.x;

            // Example with bounds.x 0, bounds.y 10 and Padding (2, 4): a tree at 0 is followed by
            // a random step of, say, 3; an empty roll at 3 then steps exactly 2 to 5; this
            // continues until startPos reaches 10.
            while(startPos < bounds.y)
            {
                var tree = this.RandomizeTree(root, new Vector2(startPos, bounds.z));

                // An empty roll moves on by only the minimum padding, so the next attempt comes
                // soon instead of after a random stride.
                if(tree == null)
                    startPos += this.Padding.x;
                else
                    startPos += Random.Range(this.Padding.x, this.Padding.y);
            }
        }
    }

    /// <summary>
    /// Finds existing tree parent root result, otherwise it creates one.
    /// </summary>
    /// <returns>Tree result root container.</returns>
    public GameObject FindRoot()
    {
        // The theme is part of the root's name, so generators for different themes keep separate
        // roots and only this theme's earlier trees are removed.
        var obj = GameObject.Find("Procedural Generated Trees - " + this.worldAssociation);

        // DestroyImmediate removes the old root at once rather than at frame end, before a new
        // root with the same name is created.
        if(obj != null)
            Object.DestroyImmediate(obj);

        // The new root sits at the origin with no rotation, so each tree's local position below
        // equals its world position.
        return new GameObject
        {
            name = "Procedural Generated Trees - " + this.worldAssociation
        };
    }

    /// <summary>
    /// Randomizes a list of prefabs based on their associated probabilities.
    /// </summary>
    /// <param name="root">Root tree object.</param>
    /// <param name="atPosition">Position of the tree.</param>
    /// <returns>Instantiated tree object.</returns>
    public GameObject RandomizeTree(GameObject root, Vector2 atPosition)
    {
        // go through all prefabs
        foreach(var program in this.prefabs)
        {
            // determine the probability of instantiation
            var rand = Random.Range(1, 101);

            // if rand is within probable range
            if(rand <= program.Probability)
            {
                // get tree object from prefab and set it active
                var grass = Instantiate(program.Prefab) as GameObject;
                // The clone is activated explicitly, so a prefab stored inactive still yields a
                // visible tree.
                grass.SetActive(true);
                grass.name = "Procedural Tree - " + grass.name;

                // setup placement
                return this.SetupPlacement(grass, atPosition, root);
            }
        }

        // Prefabs are tried in array order, and the first whose roll of 1 to 100 is at or below
        // its Probability wins. With two entries at 50, the first is chosen half the time, the
        // second a quarter of the time, and a quarter of calls reach this null.
        return null;
    }

    /// <summary>
    /// Randomly repositions a tree.
    /// </summary>
    /// <param name="tree">Object to randomly reposiiton.</param>
    /// <param name="atPosition">Position to place object.</param>
    /// <param name="root">Root container to place into.</param>
    /// <returns>Tree object with new changed properties.</returns>
    private GameObject SetupPlacement(GameObject tree, Vector2 atPosition, GameObject root)
    {
        // randomize rotation
        var rotation = Random.Range(this.RotationOffset.x, this.RotationOffset.y);

        // randomize translation
        var yOffset = Random.Range(this.YOffset.x, this.YOffset.y); 
        // Float Random.Range may return either end of its range, so a range of (0, 0) means no
        // offset at all.
        var xOffset = Random.Range(this.XOffset.x, this.XOffset.y);
        // The tree prefab must carry a tk2dSprite, because its bounds supply the height used
        // below.
        var sprite = tree.GetComponent<tk2dSprite>();

        // setup tree properties
        tree.transform.parent = root.transform;
        // Half the sprite's bounds height is added, so a sprite centred on its pivot rests its
        // base on atPosition.y. For example, a 4-unit-tall sprite on ground at 2 with no yOffset
        // is centred at 4.
        tree.transform.localPosition = new Vector3(atPosition.x + xOffset, 
                                                    atPosition.y + (sprite.GetBounds().size.y / 2.0f) + yOffset, 
                                                    11.2f);
        // Rotation is only around the z axis, in degrees drawn from RotationOffset, so the tree
        // stays in the 2D plane.
        tree.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotation);

        return tree;
    }

    /// <summary>
    /// Gets or sets the random seed.
    /// </summary>
    public int RandomSeed
    {
        get
        {
            return randomSeed;
        }
        set
        {
            randomSeed = value;
        }
    }

    /// <summary>
    /// Gets or sets the different procedural prefabs.
    /// </summary>
    public ProceduralPrefab[] Prefabs
    {
        get
        {
            return prefabs;
        }
        set
        {
            prefabs = value;
        }
    }

    /// <summary>
    /// Gets or sets the min and max of the translating on the x axis.
    /// </summary>
    public Vector2 XOffset
    {
        get
        {
            return xOffset;
        }
        set
        {
            xOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets the min and max of the translating on the y axis.
    /// </summary>
    public Vector2 YOffset
    {
        get
        {
            return yOffset;
        }
        set
        {
            yOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets the min and max of the rotation applied to the procedural trees.
    /// </summary>
    public Vector2 RotationOffset
    {
        get
        {
            return rotationOffset;
        }
        set
        {
            rotationOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets the min and max of the padding between trees.
    /// </summary>
    public Vector2 Padding
    {
        get
        {
            // Padding.x serves both as the fixed step after an empty roll and as the minimum step
            // after a placed tree.
            return padding;
        }
        set
        {
            padding = value;
        }
    }

    /// <summary>
    /// Gets or sets the world theme association.
    /// </summary>
    public Theme WorldAssociation
    {
        get
        {
            return worldAssociation;
        }
        set
        {
            worldAssociation = value;
        }
    }
}
