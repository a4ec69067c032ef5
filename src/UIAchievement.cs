/*
 * Shows and awards five achievements kept in PlayerPrefs. InitAchievement runs on Start and picks
 * each menu's sprite by whether the key gameKey_AchievementN exists. CheckedAndUnlockAchievement
 * is called by the game's result screen after a map score is saved; it tests the stored LevelIndex
 * and the per-map scores, and writes that key when the test passes. Map scores are ranks where 1
 * is best, and 0 or a missing key means the map has no result.
 */
using UnityEngine;

public class UIAchievement : MonoBehaviour
{
    public GUIQuadObj[] achievementMenus;

    private void Start()
    {
        InitAchievement();
    }

    private void InitAchievement()
    {
        // Menu slot i stands for achievement i + 1, and null slots are skipped. Only the presence
        // of the key matters here, not its value.
        for (int i = 0; i < achievementMenus.Length; i++)
        {
            if (achievementMenus[i] == null) continue;
            string lockedSuffix = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Achievement" + (i + 1)) ? "" : "-h";
            Command.UpdateMenusByXml(achievementMenus[i], "biaodan-wenzi-achievwment" + lockedSuffix);
        }
    }

    /// <summary>
    /// This method only ever writes the key when a condition holds, storing the index itself as the
    /// value, so it never locks an achievement again. An index outside 1 to 5 falls into the
    /// default case and is unlocked with no check.
    /// </summary>
    public static void CheckedAndUnlockAchievement(int achievementIndex)
    {
        bool unlocked = false;
        int amtStar = 0;
        switch (achievementIndex)
        {
            case 1:
                // Needs LevelIndex 11 or more and a nonzero score on each of maps 8 to 11. For
                // example, a missing Map10Score reads as 0 and fails the test.
                if (PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") >= 11)
                {
                    unlocked = true;
                    for (int i = 8; i <= 11; i++)
                    {
                        amtStar = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + i + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + i + "Score") : 0;
                        if (amtStar == 0)
                        {
                            unlocked = false;
                            break;
                        }
                    }
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") >= 14)
                {
                    unlocked = true;
                    for (int i = 8; i <= 15; i++)
                    {
                        amtStar = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + i + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + i + "Score") : 0;
                        if (amtStar == 0)
                        {
                            unlocked = false;
                            break;
                        }
                    }
                }
                break;
            case 3:
                // Passes if any map from 1 to the stored LevelIndex has rank 1. A missing
                // LevelIndex reads as 0, so the loop does not run and the achievement stays
                // locked.
                for (int i = 1; i <= PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex"); i++)
                {
                    amtStar = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + i + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + i + "Score") : 0;
                    if (amtStar == 1)
                    {
                        unlocked = true;
                        break;
                    }
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") >= 14)
                {
                    unlocked = true;
                    for (int i = 8; i < 15; i++)
                    {
                        amtStar = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + i + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + i + "Score") : 0;
                        // Each of maps 8 to 14 must be ranked 1 or 2; an unplayed map (0) or a
                        // rank 3 fails.
                        if (amtStar > 2 || amtStar == 0)
                        {
                            unlocked = false;
                            break;
                        } 
                    }
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") >= 14)
                {
                    unlocked = true;
                    for (int i = 8; i <= 14; i++)
                    {
                        amtStar = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + i + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + i + "Score") : 0;
                        // Stricter than case 4: every map from 8 to 14 must hold rank 1.
                        if (amtStar != 1)
                        {
                            unlocked = false;
                            break;
                        } 
                    }
                }
                break;
            default:
                unlocked = true;
                break;
        }
        if (unlocked)
        {
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Achievement" + achievementIndex, achievementIndex);
        }
    }
}
