/*
 * Holds a character's level and current health as a ScriptableObject; Init sets all three
 * properties in one call after creation.
 */
using UnityEngine;

public class CharacterStats : ScriptableObject
{
  public int Level { get; set; }
  public int CurrentHealth { get; set; }
  public CharacterName Character { get; set; }

  public CharacterStats() { }

  public void Init(CharacterName character, int level, int currentHealth)
  {
    Character = character;
    Level = level;
    CurrentHealth = currentHealth;
  }
}
