using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as the scripts do in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts where a user starts: a fresh device (English, 1080x1920, no saved data, ad switches off),
/// then the host's scene and the same typed commands the host takes.
/// </summary>
public abstract class HostTest
{
    protected const string Main = "TrueUIManager/MainPage/", Game = "TrueUIManager/GamePage/", Over = "TrueUIManager/GameOverPage/";
    protected const string Select = "TrueUIManager/SelectPage/", Node0 = "LevelRoot/1001(Clone)/rope1/node0";
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");

    protected HostTest()
    {
        PlayerPrefs.path = prefs;
        Screen.width = 1080;
        Screen.height = 1920;
        Application.systemLanguage = SystemLanguage.English;
        SDKManager.csjSwitch = SDKManager.upltvSwitch = false;
        GameData.firemoveStartSpeed = 3f;
        GameData.firemoveMaxSpeed = 8f;
        GameData.fireRunOutSensitivity = 3.5f;
        GameData.fireBurningSensitivity = 5f;
    }

    protected static string Run(params string[] lines) { return string.Join("\n", lines.Select(Shell.Run)); }
    protected static GameObject Go(string path) { return Shell.Find(path); }
    protected static T Get<T>(string path) { return Shell.Find(path).GetComponent<T>(); }
    protected static string TextOf(string path) { return Get<UnityEngine.UI.Text>(path).text; }
    protected static string SpriteOf(string path) { return Get<UnityEngine.UI.Image>(path).sprite.name; }
    protected static bool Active(string path) { GameObject go = Go(path); return go != null && go.activeInHierarchy; }

    /// <summary>A tap at the object's screen point.</summary>
    protected static string TapOn(string path)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(Go(path).transform.position);
        return Run("tap " + s.x + " " + s.y);
    }

    /// <summary>Saved stars, as an earlier play would have left them.</summary>
    protected void Stars(int stars, params int[] levels) { foreach (int id in levels) PlayerPrefs.SetInt(id.ToString(), stars); }

    protected static void StartGame() { GameScene.Load(); Run("wait 0.1"); }

    /// <summary>Chapter 1 clicked on the menu: a new player gets its first level, then closes the guide.</summary>
    protected static void StartFirstLevel()
    {
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1", "click " + Game + "newManGuideNew/CloseButton");
    }

    /// <summary>Lit at the rope's start and tilted along it (+x) until the fire is out and the result shows.</summary>
    protected static void BurnAlong(string level = "1001")
    {
        Run("tilt 0 0.7071 0 0.7071");
        TapOn("LevelRoot/" + level + "(Clone)/rope1/node0");
        Run("wait 16");
    }
}
