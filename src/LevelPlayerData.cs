/*
 * Builds each level's player record from the level config plus PlayerPrefs, and answers chapter
 * queries over those records. A chapter (big level) n owns the level ids strictly between n*1000
 * and n*1000+1000, so chapter 3 covers 3001 to 3999. LoadAllLevelPlayerData must run after the
 * level config has been read and before any other member, because every query reads
 * levelPlayerDataDic. Star counts are written through SetLevelDataChange, which updates
 * PlayerPrefs and the dictionary together and then refreshes the main page total.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPlayerData
{
    /// <summary>
    /// Filled only by LoadAllLevelPlayerData, which replaces it with a new dictionary on each load.
    /// </summary>
    public static Dictionary<int, Level> levelPlayerDataDic; //Key:关卡编号

    public class Level //关卡参数
    {
        public int id;
        /// <summary>
        /// Negative one marks a level from id 2000 up that has no saved entry. Levels below 2000
        /// with no entry get 0, and star totals only add counts above 0.
        /// </summary>
        public int starCount = 0; //获得星星数目
        public string levelName = string.Empty; //关卡名 预留字段
        public string levelDes = string.Empty; //关卡描述 预留字段
        /// <summary>
        /// Left at its default, the first member 正常解锁, for ids below 2000.
        /// </summary>
        public UnlockCondition unlockCondition;
    }

    public enum UnlockCondition
    {
        正常解锁,
        观看视频,
        预留定义
    }

    /// <summary>
    /// Ids that LoadAllLevelPlayerData marks as unlocked by watching a video; the list is rebuilt
    /// on each load.
    /// </summary>
    public static List<int> watchVideoUnlockLevel;

    public static void LoadAllLevelPlayerData()
    {
        // The video list has to exist before the loop below checks it.
        InitWatchVideoUnlockLevelData();
        Debug.Log("视频解锁关卡数:"+watchVideoUnlockLevel.Count);
        levelPlayerDataDic = new Dictionary<int, Level>();
        foreach (KeyValuePair<int, LevelConfig> keyValue in LevelConfig.AllConfig)
        {
            //遍历所有关卡配置表封装玩家参数 从PlayerPref拿数据
            Level tempLevel = new Level();
            // The config id is a string, so a non-numeric id makes int.Parse throw a
            // FormatException and stops the load.
            tempLevel.id = int.Parse(keyValue.Value.id);
            // From 2000 up, a level with no saved stars gets -1 and an unlock condition; below
            // 2000 it gets 0 and no condition. For example, an unsaved 2004 gets -1 and 观看视频,
            // while an unsaved 1005 gets 0.
            if (tempLevel.id >= 2000)
             {
                if (PlayerPrefs.HasKey(tempLevel.id.ToString()))
                    {
                        tempLevel.starCount = PlayerPrefs.GetInt(tempLevel.id.ToString());

                    }
                else if (!PlayerPrefs.HasKey(tempLevel.id.ToString()))
                    {
                        tempLevel.starCount = -1;

                    }
               //采用观看视频解锁方式解锁关卡
               if (watchVideoUnlockLevel.Contains(tempLevel.id))
               {
                    tempLevel.unlockCondition = UnlockCondition.观看视频;
                    Debug.Log("p1");

                }
                else
                {
                    tempLevel.unlockCondition = UnlockCondition.正常解锁;
                }
            }
            else
            {
                if (PlayerPrefs.HasKey(tempLevel.id.ToString()))
                {
                    tempLevel.starCount = PlayerPrefs.GetInt(tempLevel.id.ToString());

                }
                else
                {
                    tempLevel.starCount = 0;
                   
                }
            }
            // A repeated id in the config makes Add throw an ArgumentException.
            levelPlayerDataDic.Add(int.Parse(keyValue.Value.id), tempLevel);
        }
    }

    /// <summary>
    /// 配置采用观看视频解锁方式解锁关卡
    /// </summary>
    public static void InitWatchVideoUnlockLevelData()
    {
        watchVideoUnlockLevel = new List<int>();
        watchVideoUnlockLevel.Add(2004);
        watchVideoUnlockLevel.Add(2005);
        watchVideoUnlockLevel.Add(2006);
        
    }

    /// <summary>
    /// Must hold the same thresholds as isBigLevelUnlock, because this number is shown as the
    /// unlock cost. Ids outside 1 to 9 return 0.
    /// </summary>
    public static int GetBigLevelUnlockStars(int bigLevelID)//获得 [大关卡] 解锁所需的星星数量
    {
        switch (bigLevelID)
        {
            case 1: return 0;
            case 2: return 30;
            case 3: return 60;
            case 4: return 90;
            case 5: return 120;
            case 6: return 140;
            case 7: return 160;
            case 8: return 180;
            case 9: return 200;
        }
        return 0;
    }

    /// <summary>
    /// The PlayerPrefs key is the level id string. With a saved value, only a larger value is
    /// written: saved 2 and new 3 writes 3, while new 1 is ignored. With no saved value, any value
    /// is written. The id must already be in levelPlayerDataDic or the indexer throws. The main
    /// page total is refreshed even when nothing changed.
    /// </summary>
    public static void SetLevelDataChange(string levelID, int newValue)//改变对应 [关卡] 的星星数量，只有改变为比之前更大的数值时，才会生效
    {
        if (PlayerPrefs.HasKey(levelID))
        {
            if (newValue > PlayerPrefs.GetInt(levelID))
            {
                PlayerPrefs.SetInt(levelID, newValue);
                levelPlayerDataDic[int.Parse(levelID)].starCount = newValue;    
            }
        }
        else
        {
            PlayerPrefs.SetInt(levelID, newValue);
            levelPlayerDataDic[int.Parse(levelID)].starCount = newValue;
        }
        GameData.mainPageLogic.SetTotalStarProgress();
    }

    /// <summary>
    /// Returns the first level of the chapter, in dictionary enumeration order, whose count is 0 or
    /// -1. Returns null when every level there has stars.
    /// </summary>
    public static Level GetPlayerProgress(int currentBigLevelID)
    {
        Level levelData = null;
        foreach (KeyValuePair<int, Level> keyValue in levelPlayerDataDic)
        {
            if (keyValue.Value.id < currentBigLevelID * 1000 + 1000 && keyValue.Value.id > currentBigLevelID * 1000)
            {
                if (keyValue.Value.starCount == 0 || keyValue.Value.starCount == -1)
                {
                    levelData = keyValue.Value;
                    break;
                }
            }
        }
        return levelData;
    }

    /// <summary>
    /// Overwrites levelData on each match, so it returns the last chapter level the enumeration
    /// visits, or null if the chapter has none.
    /// </summary>
    public static Level GetCurrentMaxLevel(int currentBigLevelID)
    {
        Level levelData = null;
        foreach (KeyValuePair<int, Level> keyValue in levelPlayerDataDic)
        {
            if (keyValue.Value.id < currentBigLevelID * 1000 + 1000 && keyValue.Value.id > currentBigLevelID * 1000)
            {
                levelData = keyValue.Value;
            }
        }
        return levelData;
    }

    public static Level GetNextLevel(int currentLevelID)
    {
        // The chapter is the thousands, e.g. 3005 gives 3. The chapter must have levels, or
        // levelData is null.
        int currentBigLevel=currentLevelID / 1000;
        Level levelData = GetCurrentMaxLevel(currentBigLevel);

        // When the level equals that last one, there is no next level and null is returned;
        // otherwise id+1 is looked up, so 3005 gives 3006.
        if (currentLevelID == levelData.id)
        {
            return null;
        }

        return levelPlayerDataDic[currentLevelID+1];
    }

    /// <summary>
    /// Reads GameData.currentStarsNum, so SetTotalStarProgress must have run first. With 95 stars,
    /// chapters 1 to 4 are open; ids outside 1 to 9 count as locked.
    /// </summary>
    public static bool isBigLevelUnlock(int bigLevelID)
    {
        switch (bigLevelID)
        {
            case 1: return true;
            case 2: if (GameData.currentStarsNum >= 30) { return true; } break;
            case 3: if (GameData.currentStarsNum >= 60) { return true; } break;
            case 4: if (GameData.currentStarsNum >= 90) { return true; } break;
            case 5: if (GameData.currentStarsNum >= 120) { return true; } break;
            case 6: if (GameData.currentStarsNum >= 140) { return true; } break;
            case 7: if (GameData.currentStarsNum >= 160) { return true; } break;
            case 8: if (GameData.currentStarsNum >= 180) { return true; } break;
            case 9: if (GameData.currentStarsNum >= 200) { return true; } break;
        }
        return false;
    }

    /// <summary>
    /// The new dictionary shares the Level objects, since Level is a class, so changes made through
    /// it show in levelPlayerDataDic.
    /// </summary>
    public static Dictionary<int, Level> GetBigLevelDic(int id)
    {
        Dictionary<int, Level> currentBigLevelDic = new Dictionary<int, Level>();

        foreach (KeyValuePair<int, Level> keyValue in levelPlayerDataDic)
        {
            if (keyValue.Value.id > id * 1000 && keyValue.Value.id < id * 1000 + 1000)
            {
                currentBigLevelDic.Add(keyValue.Value.id,keyValue.Value);
            }
        }

        return currentBigLevelDic;

    }
}
