/*
 * Inspector settings for the glyph attack: the glyph prefab, the box glyphs spawn in, allowed
 * hazard types and the attack animation's timing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoodleWizardGlyphFireProperties : MonoBehaviour
{
    public GameObject glyphProjectile;
    public BoxCollider2D glyphSpawnArea;

    public float baseNumOfGlyphsToFire = 3;

    public float maxNumOfGlyphsToFire = 10;

    public float glyphProjectileSpeed;

    public List<HazardType> groundHazardTypes;
    public List<HazardType> wallHazardTypes;
    public List<HazardType> ceilingHazardTypes;
    public List<HazardType> openAirHazardTypes;

    public string glyphAttackAnimationName = "GlyphFire";
    /// <summary>
    /// Frame numbers of the attack clip on which glyphs are spawned and then fired.
    /// </summary>
    public int spawnGlyphsOnFrame = 22;
    public int fireGlyphsOnFrame = 84;
}
