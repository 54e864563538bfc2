/*
 * Keeps a static map of level records, keyed by numeric id. The map is filled from a Resources
 * text asset that holds one JSON object per line. Read and ReadEnglish choose the Chinese or
 * English asset, and each reload clears the map first, so switching language replaces every entry.
 * Get returns null for an unknown id.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

public class LevelConfig : MonoBehaviour
{
    public string id;
    public string levelName;
    public string des;
    public string picture;

    static Dictionary<int, LevelConfig> allConfig = new Dictionary<int, LevelConfig>();
    public static Dictionary<int, LevelConfig> AllConfig
    {
        get
        {
            return allConfig;
        }
    }

    public static void Read()
    {
        TextAsset jsonStr = Resources.Load("JsonConfig/LevelConfig") as TextAsset;
        Load(jsonStr.text);
    }
    public static void ReadEnglish()
    {
        TextAsset jsonStr = Resources.Load("JsonConfig/LevelConfig_En") as TextAsset;
        Load(jsonStr.text);
    }
    public static void Load(string jsonStr)
    {
        allConfig.Clear();
        // Blank lines are skipped. A duplicate id makes Dictionary.Add throw, and an id that is
        // not numeric makes int.Parse throw.
        string[] lineJsons = jsonStr.Split('\n');
        for (int i = 0; i < lineJsons.Length; i++)
        {
            if (lineJsons[i] == null || lineJsons[i].Trim().Length == 0) continue;
            LevelConfig lineConfig = JsonMapper.ToObject<LevelConfig>(lineJsons[i]);
            Debug.Log(lineConfig.id);
            allConfig.Add(int.Parse(lineConfig.id), lineConfig);
        }
    }

    /// <summary>
    /// Returns null when the id was not loaded, so callers must check before reading fields.
    /// </summary>
    public static LevelConfig Get(int id)
    {
        LevelConfig item = null;
        if (allConfig.TryGetValue(id, out item))
        {
            return item;
        }

        return null;
    }

    /// <summary>
    /// 存在返回true
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool Contains(int id)
    {
        if (allConfig.ContainsKey(id))
        {
            return true;
        }
        return false;
    }

}
