/*
 * Stores the game's shop and unlock state in ObscuredPrefs keys built from enum names, and reports
 * what is owned and what it costs. The coin methods keep a spendable bank and a lifetime
 * total-collected count, and that count triggers a coin achievement. The character, theme,
 * variant, power-up and enemy methods write 1 or 0 flags, and the HasUnlocked checks read them
 * back; some items count as owned whatever their flag says. Methods that change purchases raise
 * PurchasedItem and methods that change the bank raise CoinUpdate, so menus can redraw. Costs and
 * upgrade texts come from fixed tables indexed by character level.
 */
using UnityEngine;
using HAN;
using CodeStage.AntiCheat.ObscuredTypes;

public class Unlocks : MonoBehaviour
{
    public static int SuperCoinAmount = 10;

    /// <summary>
    /// Raised after an unlock, a character level change or a reset so subscribers can redraw. Each
    /// raise site checks for null first, because invoking an event that has no subscribers throws
    /// NullReferenceException.
    /// </summary>
    public static event System.Action PurchasedItem;
    /// <summary>
    /// Raised by AddCoin and RemoveCoinsFromBank after the bank is written. AddToCoinBank and
    /// ResetBank do not raise it.
    /// </summary>
    public static event System.Action CoinUpdate;

    #region Debug
    /// <summary>
    /// Returns stored progress to a fresh state: zero coins, level 0 for all seven characters, and
    /// every stored unlock flag cleared. Finn's unlock flag is not touched, and clearing Jake's has
    /// no effect, because HasUnlockedCharacter always reports both as owned. The default themes,
    /// variants, power-ups and enemies also stay available through their hard-coded checks after
    /// the lock calls. Each ResetLevelForCharacter raises PurchasedItem, so listeners fire seven
    /// times and then once more at the end.
    /// </summary>
    public static void ResetData()
    {
        // Reset everything.
        ResetBank();
        ResetLevelForCharacter(CharacterName.Finn);
        ResetLevelForCharacter(CharacterName.Jake);
        ResetLevelForCharacter(CharacterName.IceKing);
        ResetLevelForCharacter(CharacterName.BMO);
        ResetLevelForCharacter(CharacterName.FlamePrincess);
        ResetLevelForCharacter(CharacterName.Marcelene);
        ResetLevelForCharacter(CharacterName.FionaCake);

        ResetCharactersUnlocked(CharacterName.Jake);
        ResetCharactersUnlocked(CharacterName.IceKing);
        ResetCharactersUnlocked(CharacterName.BMO);
        ResetCharactersUnlocked(CharacterName.FlamePrincess);
        ResetCharactersUnlocked(CharacterName.Marcelene);
        ResetCharactersUnlocked(CharacterName.FionaCake);

        LockAllThemes();
        LockAllThemeVariants();
        LockAllPowerUps();
        LockAllEnemies();

        if(Unlocks.PurchasedItem != null)
        {
            Unlocks.PurchasedItem();
        }
    }

    /// <summary>
    /// Returns a fixed 99999999 and reads no stored key. CanAfford compares against this number,
    /// not against the Game_Coin_Bank entry.
    /// </summary>
    public static int GetTotalCoins()
    {
        return 99999999;
    }
    #endregion

    #region Coins
    /// <summary>
    /// Adds amount to both the spendable bank and the lifetime total, then saves. A negative amount
    /// lowers both counts with no floor at 0. No CoinUpdate is raised here.
    /// </summary>
    public static void AddToCoinBank(int amount)
    {
        // A missing key reads as 0, so the first deposit starts from an empty bank.
        int current = ObscuredPrefs.GetInt("Game_Coin_Bank");
        int final = current + amount;
        ObscuredPrefs.SetInt("Game_Coin_Bank", final);

        // Also track total coins collected.
        int total = ObscuredPrefs.GetInt("Game_Coin_Bank_Total_Collected");
        // Only deposits change this total; RemoveCoinsFromBank never lowers it, so it counts every
        // coin ever collected.
        ObscuredPrefs.SetInt("Game_Coin_Bank_Total_Collected", total + amount);

        // Runs on every deposit once the lifetime total reaches 1000. For example, a total of 995
        // plus a deposit of 10 gives 1005 and requests the achievement, and each later deposit
        // requests it again.
        if( (total + amount) >= 1000)
        {
            Game.UnlockAchievementId("ATGW_heycoins");
        }

        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Works like AddToCoinBank(1), but also raises CoinUpdate after saving so a live coin counter
    /// can update with each coin.
    /// </summary>
    public static void AddCoin()
    {
        int current = ObscuredPrefs.GetInt("Game_Coin_Bank");
        int final = current + 1;
        ObscuredPrefs.SetInt("Game_Coin_Bank", final);

        // Also track total coins collected.
        int total = ObscuredPrefs.GetInt("Game_Coin_Bank_Total_Collected");
        int totalFinal = total + 1;
        ObscuredPrefs.SetInt("Game_Coin_Bank_Total_Collected", totalFinal);

        // For example, a lifetime total of 999 becomes 1000 here and the achievement is requested;
        // every later coin requests it again.
        if(totalFinal >= 1000)
        {
            Game.UnlockAchievementId("ATGW_heycoins");
        }

        ObscuredPrefs.Save();

        if(Unlocks.CoinUpdate != null)
        {
            Unlocks.CoinUpdate();
        }
    }

    /// <summary>
    /// Subtracts amount from the bank with a floor of 0: a bank of 30 charged 50 ends at 0, not
    /// -20. The lifetime total stays as it is. UpgradeButton checks CanAfford before it calls this.
    /// </summary>
    public static void RemoveCoinsFromBank(int amount)
    {
        int current = ObscuredPrefs.GetInt("Game_Coin_Bank");
        int final = Mathf.Max(0, current - amount);
        ObscuredPrefs.SetInt("Game_Coin_Bank", final);
        ObscuredPrefs.Save();

        if(Unlocks.CoinUpdate != null)
        {
            Unlocks.CoinUpdate();
        }
    }

    /// <summary>
    /// Returns true when amount is no more than GetTotalCoins(), so an amount equal to that total
    /// counts as affordable. Nothing is subtracted here.
    /// </summary>
    public static bool CanAfford(int amount)
    {
        int current = GetTotalCoins();
        if (current >= amount) return true;
        return false;
    }

    /// <summary>
    /// Zeroes both the bank and the lifetime total without calling Save or raising CoinUpdate. In
    /// ResetData, the Save calls inside ResetCharactersUnlocked come after this.
    /// </summary>
    public static void ResetBank()
    {
        ObscuredPrefs.SetInt("Game_Coin_Bank", 0);
        ObscuredPrefs.SetInt("Game_Coin_Bank_Total_Collected", 0);
    }
    #endregion

    #region Characters
    /// <summary>
    /// Sets Character_&lt;name&gt;_Unlocked to 1, saves, then raises PurchasedItem. The key uses
    /// the enum member's name, so renaming a member leaves flags stored under the old name unread.
    /// </summary>
    public static void AddToCharactersUnlocked(CharacterName character)
    {
        ObscuredPrefs.SetInt("Character_" + character.ToString() + "_Unlocked", 1);
        ObscuredPrefs.Save();
        
        if(Unlocks.PurchasedItem != null)
        {
            Unlocks.PurchasedItem();
        }
    }

    /// <summary>
    /// Clears the flag and saves but raises no event; ResetData raises PurchasedItem once at its
    /// end.
    /// </summary>
    public static void ResetCharactersUnlocked(CharacterName character)
    {
        ObscuredPrefs.SetInt("Character_" + character.ToString() + "_Unlocked", 0);
        ObscuredPrefs.Save();
    }
    
    /// <summary>
    /// Finn and Jake count as owned without any stored flag. Every other character needs its flag
    /// to be exactly 1, so a missing key, read as 0, means locked.
    /// </summary>
    public static bool HasUnlockedCharacter(CharacterName character)
    {
        if(character == CharacterName.Finn)
            return true;
        else if(character == CharacterName.Jake)
            return true;
        else if(ObscuredPrefs.GetInt("Character_" + character.ToString() + "_Unlocked") == 1)
            return true;
        else
        	return false;
    }
    #endregion
    
    #region Character Upgrades
    /// <summary>
    /// Every listed character has a cap of 5, and an unlisted value gets 0. The text and cost
    /// tables below hold seven entries, indexes 0 to 6, so every level up to this cap has an entry.
    /// </summary>
    public static int MaxUpgradeLevelForCharacter(CharacterName character)
    {
        switch(character)
        {
            case CharacterName.Finn:
                return 5;
            break;
            case CharacterName.Jake:
                return 5;
            break;
            case CharacterName.IceKing:
                return 5;
            break;
            case CharacterName.BMO:
                return 5;
            break;
            case CharacterName.Marcelene:
                return 5;
            break;
            case CharacterName.FlamePrincess:
                return 5;
            break;
            case CharacterName.FionaCake:
                return 5;
            break;
        }

        return 0;
    }
    
    /// <summary>
    /// Returns the stored level, or 0 when it was never set. The setters below share the same
    /// Character_Level_&lt;name&gt; key.
    /// </summary>
    public static int GetLevelForCharacter(CharacterName character)
    {
        return ObscuredPrefs.GetInt("Character_Level_" + character.ToString());
    }
    
    /// <summary>
    /// Writes the level as given: it is not clamped to MaxUpgradeLevelForCharacter, Save is not
    /// called and no event is raised. A stored level of 7 or more later throws in the text and cost
    /// lookups.
    /// </summary>
    public static void SetLevelForCharacter(CharacterName character, int level)
    {
        ObscuredPrefs.SetInt("Character_Level_" + character.ToString(), level);
    }

    /// <summary>
    /// Jumps straight to the cap, with no Save and no event.
    /// </summary>
    public static void SetToMaxLevelCharacter(CharacterName character)
    {
        ObscuredPrefs.SetInt("Character_Level_" + character.ToString(), MaxUpgradeLevelForCharacter(character));
    }
    
    public static void IncreaseLevelForCharacter(CharacterName character)
    {
        // Increase characters upgrade level by one, up to the character's max level.
        int current = GetLevelForCharacter(character);
        // For example, at level 4 this stores Min(5, 5) = 5. At level 5 the level stays 5, but
        // PurchasedItem still fires. Save is not called here.
        ObscuredPrefs.SetInt("Character_Level_" + character.ToString(), Mathf.Min(MaxUpgradeLevelForCharacter(character), current + 1) );
        
        if(Unlocks.PurchasedItem != null)
        {
            Unlocks.PurchasedItem();
        }
    }
    
    /// <summary>
    /// Sets the level to 0 and raises PurchasedItem on every call, without Save.
    /// </summary>
    public static void ResetLevelForCharacter(CharacterName character)
    {
        ObscuredPrefs.SetInt("Character_Level_" + character.ToString(), 0);

        if(Unlocks.PurchasedItem != null)
        {
            Unlocks.PurchasedItem();
        }
    }
        
    /// <summary>
    /// Looks up a localised string for key through Language.Get, using the same fixed second
    /// argument that UpgradeButton passes for its title.
    /// </summary>
    static string GetUpgrade(string key)
    {
        return Language.Get(key, "TITLE, STORY, GAMEPLAY");
    }
    
    /// <summary>
    /// Returns the entry at index level from the character's table, and builds all seven entries on
    /// every call. For example, Finn at level 2 gets the localised SHOP_DESC_INCREASE_ATTACK_SPEED,
    /// and level 5, the cap, gets string.Empty. Negative levels clamp to index 0, a level of 7 or
    /// more throws IndexOutOfRangeException, and an unlisted character returns null.
    /// </summary>
    public static string GetUpgradeTextForCharacterLevel(CharacterName character, int level)
    {
        switch(character)
        {
            case CharacterName.Finn:
                // The five localised entries cover levels 0 to 4. Indexes 5 and 6 are empty, so a
                // character at its cap of 5 gets no description.
                string[] contentNames = new string[]
                {
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_UNLOCK_CHARGE_ATTACK"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_SPEED"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_POWER"),
                    GetUpgrade("SHOP_DESC_HEART2"),
                    string.Empty,
                    string.Empty
                };

                return contentNames[Mathf.Max(0, level)];
            break;
            case CharacterName.Jake:
                string[] contentNames2 = new string[]
                {
                    GetUpgrade("SHOP_DESC_UNLOCK_WALL_CLING"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_POWER"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_RUN_SPEED"),
                    string.Empty,
                    string.Empty
                };

                return contentNames2[Mathf.Max(0, level)];
            break;
            case CharacterName.IceKing:
                string[] contentNames3 = new string[]
                {
                    GetUpgrade("SHOP_DESC_UNLOCK_FREEZE_CHARGE"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_SPEED"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_FREEZE_TIME"),
                    string.Empty,
                    string.Empty
                };

                return contentNames3[Mathf.Max(0, level)];
            break;
            case CharacterName.BMO:
                string[] contentNames4 = new string[]
                {
                    GetUpgrade("SHOP_DESC_SENSE_HIDDEN"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_RATE"),
                    GetUpgrade("SHOP_DESC_INCREASE_RUN_SPEED"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_POWER"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    string.Empty,
                    string.Empty
                };

                return contentNames4[Mathf.Max(0, level)];
            break;
            case CharacterName.Marcelene:
                string[] contentNames5 = new string[]
                {
                    GetUpgrade("SHOP_DESC_UNLOCK_CHARGE_ATTACK"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_STRONGER_CHARGE_ATTACK"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_SENSE_HIDDEN"),
                    string.Empty,
                    string.Empty
                };

                return contentNames5[Mathf.Max(0, level)];
            break;
            case CharacterName.FlamePrincess:
                string[] contentNames6 = new string[]
                {
                    GetUpgrade("SHOP_DESC_INFERNO_BAR"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_ATTACK_POWER"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INFERNO_BAR"),
                    string.Empty,
                    string.Empty
                };

                return contentNames6[Mathf.Max(0, level)];
            break;
            case CharacterName.FionaCake:
                // Uses the same layout as the other tables: five texts for levels 0 to 4, then two
                // empty entries.
                string[] contentNames7 = new string[]
                {
                    GetUpgrade("SHOP_DESC_UNLOCK_CHARGE_ATTACK"),
                    GetUpgrade("SHOP_DESC_INCREASE_RUN_SPEED"),
                    GetUpgrade("SHOP_DESC_HEART1"),
                    GetUpgrade("SHOP_DESC_INCREASE_RUN_SPEED"),
                    GetUpgrade("SHOP_DESC_HEART2"),
                    string.Empty,
                    string.Empty
                };

                return contentNames7[Mathf.Max(0, level)];
            break;
        }
        
        return null;
    }
    #endregion
    
    #region Themes
    /// <summary>
    /// Grasslands, CandyKingdom and IceKingdom are always owned. Any other theme needs its
    /// Game_Unlocked_&lt;theme&gt; flag set to 1.
    /// </summary>
    public static bool HasUnlockedTheme(Theme theme)
    {
        if(theme == Theme.Grasslands)
            return true;

        if(theme == Theme.CandyKingdom)
            return true;

        if(theme == Theme.IceKingdom)
            return true;

        return ObscuredPrefs.GetInt("Game_Unlocked_" + theme.ToString()) == 1;
    }
    
    /// <summary>
    /// Also flags Color0 so that the theme's first colour is owned. Neither Save nor any event is
    /// triggered here.
    /// </summary>
    public static void UnlockTheme(Theme theme)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + theme.ToString(), 1);
        UnlockThemeVariant(theme, Variant.Color0);
    }

    /// <summary>
    /// Clears only the theme flag. Variant flags, including the Color0 flag set by UnlockTheme,
    /// keep their values.
    /// </summary>
    public static void LockTheme(Theme theme)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + theme.ToString(), 0);
    }

    /// <summary>
    /// Checks the free defaults first, then a per-variant flag. Grasslands owns Color0 to Color2
    /// for free, and CandyKingdom and IceKingdom own Color0 and Color1. DoodleKingdom, Dungeon and
    /// Nightosphere own Color0 only while the theme itself is unlocked. Everything else reads
    /// Game_Unlocked_&lt;theme&gt;_&lt;variant&gt;; for example, Grasslands Color3 is owned only
    /// after UnlockThemeVariant writes that key.
    /// </summary>
    public static bool HasUnlockedThemeVariant(Theme theme, Variant variant)
    {
        if(theme == Theme.Grasslands)
        {
            if (variant == Variant.Color0 || variant == Variant.Color1 || variant == Variant.Color2) 
                return true;
        }

        if(theme == Theme.CandyKingdom)
        {
            if (variant == Variant.Color0 || variant == Variant.Color1) 
                return true;
        }

        if(theme == Theme.IceKingdom)
        {
            if (variant == Variant.Color0 || variant == Variant.Color1) 
                return true;   
        }

        // Reached only when no default above matched. For example, Dungeon Color0 with Dungeon
        // locked fails here and falls through to its stored variant flag.
        if (theme == Theme.DoodleKingdom && variant == Variant.Color0 && HasUnlockedTheme(Theme.DoodleKingdom))
            return true;
        else if (theme == Theme.Dungeon && variant == Variant.Color0 && HasUnlockedTheme(Theme.Dungeon))
            return true;
        else if (theme == Theme.Nightosphere && variant == Variant.Color0 && HasUnlockedTheme(Theme.Nightosphere))
            return true;

        return ObscuredPrefs.GetInt("Game_Unlocked_" + theme.ToString() + "_" + variant.ToString()) == 1;
    }

    /// <summary>
    /// Writes the variant flag with no Save and no event.
    /// </summary>
    public static void UnlockThemeVariant(Theme theme, Variant variant)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + theme.ToString() + "_" + variant.ToString(), 1);
    }

    public static void LockThemeVariant(Theme theme, Variant variant)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + theme.ToString() + "_" + variant.ToString(), 0);
    }
    #endregion

    #region Power-Ups
    /// <summary>
    /// ApplePie and CandyBomb are always owned; the others need their flag set to 1. This key
    /// shares the Game_Unlocked_ prefix with the theme and enemy keys, so a member name shared by
    /// two of those enums would read and write the same flag.
    /// </summary>
    public static bool HasUnlockedPowerUp(Collectables collectable)
    {
        if(collectable == Collectables.ApplePie || collectable == Collectables.CandyBomb)
            return true;

        return ObscuredPrefs.GetInt("Game_Unlocked_" + collectable.ToString()) == 1;
    }

    public static void UnlockPowerUp(Collectables collectable)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + collectable.ToString(), 1);
    }

    public static void LockPowerUp(Collectables collectable)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + collectable.ToString(), 0);
    }
    #endregion

    #region Enemies
    /// <summary>
    /// Three enemies are always owned. Booty_Bandit and Bubble count as owned whenever
    /// DoodleKingdom is unlocked, even without their own flag. All other enemies read
    /// Game_Unlocked_&lt;enemy&gt;.
    /// </summary>
    public static bool HasUnlockedEnemy(EnemyType enemy)
    {
        switch(enemy)
        {
            case EnemyType.Anti_Kid_Block:
            case EnemyType.Pink_Cyclop:
            case EnemyType.Gunter:
            return true;
            break;
        }
        
        if(enemy == EnemyType.Booty_Bandit && HasUnlockedTheme(Theme.DoodleKingdom))
            return true;
        
        if(enemy == EnemyType.Bubble && HasUnlockedTheme(Theme.DoodleKingdom))
            return true;

        return ObscuredPrefs.GetInt("Game_Unlocked_" + enemy.ToString()) == 1;
    }

    public static void UnlockEnemy(EnemyType enemy)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + enemy.ToString(), 1);
    }

    public static void LockEnemy(EnemyType enemy)
    {
        ObscuredPrefs.SetInt("Game_Unlocked_" + enemy.ToString(), 0);
    }
    #endregion

    #region Lock All
    /// <summary>
    /// Locks only the three themes that HasUnlockedTheme does not always treat as owned.
    /// </summary>
    public static void LockAllThemes()
    {
        LockTheme(Theme.DoodleKingdom);
        LockTheme(Theme.Dungeon);
        LockTheme(Theme.Nightosphere);
    }

    /// <summary>
    /// Clears the Color0 to Color3 flags for all six themes. The free defaults in
    /// HasUnlockedThemeVariant still report as owned afterwards.
    /// </summary>
    public static void LockAllThemeVariants()
    {
        LockThemeVariant(Theme.Grasslands, Variant.Color0);
        LockThemeVariant(Theme.Grasslands, Variant.Color1);
        LockThemeVariant(Theme.Grasslands, Variant.Color2);
        LockThemeVariant(Theme.Grasslands, Variant.Color3);
        LockThemeVariant(Theme.CandyKingdom, Variant.Color0);
        LockThemeVariant(Theme.CandyKingdom, Variant.Color1);
        LockThemeVariant(Theme.CandyKingdom, Variant.Color2);
        LockThemeVariant(Theme.CandyKingdom, Variant.Color3);
        LockThemeVariant(Theme.IceKingdom, Variant.Color0);
        LockThemeVariant(Theme.IceKingdom, Variant.Color1);
        LockThemeVariant(Theme.IceKingdom, Variant.Color2);
        LockThemeVariant(Theme.IceKingdom, Variant.Color3);
        LockThemeVariant(Theme.Dungeon, Variant.Color0);
        LockThemeVariant(Theme.Dungeon, Variant.Color1);
        LockThemeVariant(Theme.Dungeon, Variant.Color2);
        LockThemeVariant(Theme.Dungeon, Variant.Color3);
        LockThemeVariant(Theme.DoodleKingdom, Variant.Color0);
        LockThemeVariant(Theme.DoodleKingdom, Variant.Color1);
        LockThemeVariant(Theme.DoodleKingdom, Variant.Color2);
        LockThemeVariant(Theme.DoodleKingdom, Variant.Color3);
        LockThemeVariant(Theme.Nightosphere, Variant.Color0);
        LockThemeVariant(Theme.Nightosphere, Variant.Color1);
        LockThemeVariant(Theme.Nightosphere, Variant.Color2);
        LockThemeVariant(Theme.Nightosphere, Variant.Color3);
    }

    /// <summary>
    /// Clears the flags of all six power-ups. ApplePie and CandyBomb stay owned through the
    /// hard-coded check in HasUnlockedPowerUp.
    /// </summary>
    public static void LockAllPowerUps()
    {
        LockPowerUp(Collectables.CandyArmor);
        LockPowerUp(Collectables.CandyBomb);
        LockPowerUp(Collectables.CandyRocket);
        LockPowerUp(Collectables.LumpyPotion);
        LockPowerUp(Collectables.PeppermintButler);
        LockPowerUp(Collectables.ApplePie);
    }

    /// <summary>
    /// Clears all twelve enemy flags. Anti_Kid_Block, Pink_Cyclop and Gunter stay owned, and
    /// Booty_Bandit and Bubble stay owned while DoodleKingdom is unlocked.
    /// </summary>
    public static void LockAllEnemies()
    {
        LockEnemy(EnemyType.Anti_Kid_Block);
        LockEnemy(EnemyType.Anti_Kid_Crystal);
        LockEnemy(EnemyType.Anti_Kid_Thorn);
        LockEnemy(EnemyType.Pink_Cyclop);
        LockEnemy(EnemyType.Roly_Poly);
        LockEnemy(EnemyType.Lava_Thing);
        LockEnemy(EnemyType.Hopper);
        LockEnemy(EnemyType.Gunter);
        LockEnemy(EnemyType.Orange_Cyclop);
        LockEnemy(EnemyType.Anti_Kid_Bouncer);
        LockEnemy(EnemyType.Booty_Bandit);
        LockEnemy(EnemyType.Bubble);
    }
    #endregion

    #region Unlock Catagories

    /// <summary>
    /// Only DoodleKingdom has a pack. For it, this sets the pack flag and unlocks the theme, all
    /// four colour variants and two enemies. Any other theme writes nothing but still raises
    /// PurchasedItem. None of these writes calls Save.
    /// </summary>
    public static void UnlockCreatorPack(Theme theme)
    {
        if(theme == Theme.DoodleKingdom)
        {
            // Creator pack unlocked.
            ObscuredPrefs.SetInt("Game_Unlocked_CreatorPack_" + theme.ToString(), 1);
            UnlockTheme(Theme.DoodleKingdom);
            // UnlockTheme above already flagged Color0, so this write repeats it.
            UnlockThemeVariant(Theme.DoodleKingdom, Variant.Color0);
            UnlockThemeVariant(Theme.DoodleKingdom, Variant.Color1);
            UnlockThemeVariant(Theme.DoodleKingdom, Variant.Color2);
            UnlockThemeVariant(Theme.DoodleKingdom, Variant.Color3);
            UnlockEnemy(EnemyType.Booty_Bandit);
            UnlockEnemy(EnemyType.Bubble);
        }
        
        if(Unlocks.PurchasedItem != null)
        {
            Unlocks.PurchasedItem();
        }
    }

    /// <summary>
    /// Reads only the pack flag, so it stays false for every theme except DoodleKingdom.
    /// </summary>
    public static bool HasUnlockedCreatorPack(Theme theme)
    {
        return ObscuredPrefs.GetInt("Game_Unlocked_CreatorPack_" + theme.ToString()) == 1;
    }
    #endregion

    #region Costs
    /// <summary>
    /// Coin price to unlock each character. Finn and any unlisted value cost 0.
    /// </summary>
    public static int GetUnlockCostForCharacter(CharacterName character)
    {
        switch(character)
        {
            case CharacterName.Finn:
                return 0;
            break;
            case CharacterName.Jake:
                return 50;
            break;
            case CharacterName.IceKing:
                return 300;
            break;
            case CharacterName.BMO:
                return 400;
            break;
            case CharacterName.Marcelene:
                return 600;
            break;
            case CharacterName.FlamePrincess:
                return 500;
            break;
            case CharacterName.FionaCake:
                return 700;
            break;
        }

        return 0;
    }
    
    /// <summary>
    /// Returns the price at index level, with the same 0 to 6 range and clamping as
    /// GetUpgradeTextForCharacterLevel. For example, Finn at level 3 costs 150 and FionaCake at
    /// level 4 costs 500. Negative levels use index 0, a level of 7 or more throws
    /// IndexOutOfRangeException, and unlisted characters cost 0.
    /// </summary>
    public static int GetUpgradeCostForCharacterLevel(CharacterName character, int level)
    {
        switch(character)
        {
            case CharacterName.Finn:
                int[] contentCodes = new int[]
                {
                    50,
                    100,
                    100,
                    150,
                    300,
                    300,
                    300,
                };

                return contentCodes[Mathf.Max(0, level)];
            break;
            case CharacterName.Jake:
                int[] contentCodes2 = new int[]
                {
                    50,
                    100,
                    100,
                    150,
                    300,
                    300,
                    300,
                };

                return contentCodes2[Mathf.Max(0, level)];
            break;
            case CharacterName.IceKing:
                int[] contentCodes3 = new int[]
                {
                    100,
                    150,
                    200,
                    300,
                    300,
                    300,
                    300,
                };

                return contentCodes3[Mathf.Max(0, level)];
            break;
            case CharacterName.BMO:
                int[] contentCodes4 = new int[]
                {
                    100,
                    150,
                    200,
                    300,
                    300,
                    300,
                    300,
                };

                return contentCodes4[Mathf.Max(0, level)];
            break;
            case CharacterName.Marcelene:
                int[] contentCodes5 = new int[]
                {
                    100,
                    150,
                    200,
                    300,
                    300,
                    300,
                    300,
                };

                return contentCodes5[Mathf.Max(0, level)];
            break;
            case CharacterName.FlamePrincess:
                int[] contentCodes6 = new int[]
                {
                    100,
                    150,
                    200,
                    300,
                    300,
                    300,
                    300,
                };

                return contentCodes6[Mathf.Max(0, level)];
            break;
            case CharacterName.FionaCake:
                // FionaCake's prices rise by 100 per level, from 100 at level 0 to 700 at level 6.
                int[] contentCodes7 = new int[]
                {
                    100,
                    200,
                    300,
                    400,
                    500,
                    600,
                    700,
                };

                return contentCodes7[Mathf.Max(0, level)];
            break;
        }

        return 0;
    }

    /// <summary>
    /// Prices run from 500 for CandyKingdom to 10000 for Nightosphere. Grasslands, DoodleKingdom
    /// and unlisted values cost 0.
    /// </summary>
    public static int GetCostForTheme(Theme theme)
    {
        switch(theme)
        {
            case Theme.Grasslands:
                return 0;
                break;
            case Theme.CandyKingdom:
                return 500;
            break;
            case Theme.IceKingdom:
                return 1000;
            break;
            case Theme.Dungeon:
                return 5000;
            break;
            case Theme.DoodleKingdom:
                return 0;
            break;
            case Theme.Nightosphere:
                return 10000;
            break;
        }

        return 0;
    }

    /// <summary>
    /// Every variant from Color0 to Color3 costs 100, except DoodleKingdom's, which cost 0. A
    /// variant outside those four breaks out of its case and reaches the final return 0, and so
    /// does an unlisted theme.
    /// </summary>
    public static int GetCostForThemeVariant(Theme theme, Variant variant)
    {
        switch(theme)
        {
            case Theme.Grasslands:
                
                if (variant == Variant.Color0) return 100;
                else if (variant == Variant.Color1) return 100;
                else if (variant == Variant.Color2) return 100;
                else if (variant == Variant.Color3) return 100;

            break;
            case Theme.CandyKingdom:
                
                if (variant == Variant.Color0) return 100;
                else if (variant == Variant.Color1) return 100;
                else if (variant == Variant.Color2) return 100;
                else if (variant == Variant.Color3) return 100;
            
            break;
            case Theme.IceKingdom:
                
                if (variant == Variant.Color0) return 100;
                else if (variant == Variant.Color1) return 100;
                else if (variant == Variant.Color2) return 100;
                else if (variant == Variant.Color3) return 100;
            
            break;
            case Theme.Dungeon:
                
                if (variant == Variant.Color0) return 100;
                else if (variant == Variant.Color1) return 100;
                else if (variant == Variant.Color2) return 100;
                else if (variant == Variant.Color3) return 100;
            
            break;
            case Theme.DoodleKingdom:
                
                if (variant == Variant.Color0) return 0;
                else if (variant == Variant.Color1) return 0;
                else if (variant == Variant.Color2) return 0;
                else if (variant == Variant.Color3) return 0;
            
            break;
            case Theme.Nightosphere:
                
                if (variant == Variant.Color0) return 100;
                else if (variant == Variant.Color1) return 100;
                else if (variant == Variant.Color2) return 100;
                else if (variant == Variant.Color3) return 100;
            
            break;
        }

        return 0;
    }
    
    /// <summary>
    /// ApplePie and CandyBomb, the two power-ups that are always owned, cost 50. Unlisted values
    /// cost 0.
    /// </summary>
    public static int GetCostForPowerUp(Collectables collectable)
    {
        switch(collectable)
        {
            case Collectables.CandyArmor:
                return 400;
            break;
            case Collectables.CandyBomb:
                return 50;
            break;
            case Collectables.CandyRocket:
                return 600;
            break;
            case Collectables.LumpyPotion:
                return 700;
            break;
            case Collectables.PeppermintButler:
                return 500;
            break;
            case Collectables.ApplePie:
                return 50;
            break;
        }

        return 0;
    }
    
    /// <summary>
    /// Booty_Bandit and Bubble cost 0, and UnlockCreatorPack flags both of them. Unlisted values
    /// also cost 0.
    /// </summary>
    public static int GetCostForEnemy(HAN.EnemyType enemyType)
    {
        switch(enemyType)
        {
            case EnemyType.Anti_Kid_Block:
                return 100;
            break;

            case EnemyType.Anti_Kid_Bouncer:
                return 700;
            break;

            case EnemyType.Anti_Kid_Crystal:
                return 500;
            break;

            case EnemyType.Anti_Kid_Thorn:
                return 500;
            break;

            case EnemyType.Pink_Cyclop:
                return 1000;
            break;

            case EnemyType.Roly_Poly:
                return 300;
            break;

            case EnemyType.Lava_Thing:
                return 600;
            break;

            case EnemyType.Hopper:
                return 700;
            break;

            case EnemyType.Gunter:
                return 700;
            break;

            case EnemyType.Orange_Cyclop:
                return 300;
            break;

            case EnemyType.Booty_Bandit:
                return 0;
            break;

            case EnemyType.Bubble:
                return 0;
            break;
        }

        return 0;
    }
    #endregion
}
