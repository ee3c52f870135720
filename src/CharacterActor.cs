/*
 * Adds unlock state, a character name, extra knockback and a health-upgrade flag to Actor;
 * ApplyHealthUpgrades is an empty virtual method.
 */
using UnityEngine;

/// <summary>
/// Provides abilities that are shared by all Candyland characters.
/// </summary>
public class CharacterActor : Actor
{
  public bool isUnlocked;
  public Vector2 extraKnockbackOnDamageTaken;
  public CharacterName characterName;
  public bool appliedHealthUpgrades;
  
  public virtual void ApplyHealthUpgrades()
  {
    
  }
}
