/*
 * Serializable containers for saved progress. LevelSavedProperties holds one level's score, coins,
 * stars and lock state. SaveData holds the totals, the selected level, two price values, per-level
 * entries in a private integer-keyed dictionary reached through the methods below, and a
 * string-keyed integer store.
 */
using Nordatia;
using System;
using System.Collections.Generic;
using UIAddons;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
[Serializable]
public class LevelSavedProperties
{
    public int LevelNumber;
    public float thisLevelScore;
    public int thisLevelCoins;
    public int StarsEarned;
    public bool isLevelWon;
    public bool isLevelLocked;
    public bool isTutorialLvl;
}
[Serializable]
public class SaveData
{
    public int totalScore;
    public int totalCoins;
    public int totalBones;
    public int selectedLevel = 1;
    public double totalGameTime;
    public int KTM_PRICE = 45000;
    public int BLACK_BULL_PRICE = 85000;
    Dictionary<int, LevelSavedProperties> LevelProperties = new Dictionary<int, LevelSavedProperties>();
    public Dictionary<string, int> PlayPrefSaveData = new Dictionary<string, int>();
    public Dictionary<int, LevelSavedProperties> GetLevelPropDictionary()
    {
        return LevelProperties;
    }
    public LevelSavedProperties GetLevelProperties(int currentLvlNumber)
    {
        // Throws KeyNotFoundException when no entry has that key.
        return LevelProperties[currentLvlNumber];
    }
    /// <summary>
    /// Stores under the level number minus one, adding or replacing the entry; for example, level 3
    /// goes to key 2.
    /// </summary>
    public void SetLevelProperties(int currentLvlNumber, LevelSavedProperties lsp)
    {
        currentLvlNumber--;
        LevelProperties[currentLvlNumber] = lsp;
    }
    public LevelSavedProperties CreateLevelProperties(int currentLvlNumber, LevelSavedProperties lsp)
    {
        // Uses the number as given for the key; Dictionary.Add throws ArgumentException if that
        // key already exists.
        LevelProperties.Add(currentLvlNumber, lsp);
        return LevelProperties[currentLvlNumber];
    }
    /// <summary>
    /// Walks keys 0 to Count-1 in order and returns the first locked one, or the last key if none
    /// is locked. For example, keys 0 to 4 with key 3 locked give 3, none locked give 4, and an
    /// empty dictionary gives 0; a missing key in that range throws.
    /// </summary>
    public int GetLevelsUnlocked()
    {
        int tempVal = 0;
        for (int i = 0; i < LevelProperties.Count; i++)
        {
            if (LevelProperties[i].isLevelLocked)
            {
                return i;
            }
            else
            {
                tempVal = i;
            }
        }
        return tempVal;
    }
}
}
