// Example start that does Unity's part (builds the scenes in code; art is blank): loads a scene, then runs typed commands.
using System;
using UnityEngine;

/// <summary>
/// dotnet run --project host -- game|editor [--screen WxH] [--lang en|zh] [--prefs FILE]
/// then one command a line on standard input until EOF ("help" lists them). Debug.Log goes to standard error.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "game";
        for (int i = 0; i < args.Length; i++)
        {
            string next = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i])
            {
                case "game": case "editor": scene = args[i]; break;
                case "--screen":
                    string[] wh = next.Split('x');
                    Screen.width = int.Parse(wh[0]);
                    Screen.height = int.Parse(wh[1]);
                    i++;
                    break;
                case "--lang":
                    Application.systemLanguage = next.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
                    i++;
                    break;
                case "--prefs": PlayerPrefs.path = next; i++; break;
                default:
                    Console.Error.WriteLine("usage: host game|editor [--screen WxH] [--lang en|zh] [--prefs FILE]  (then commands on stdin; try help)");
                    return 2;
            }
        }
        if (scene == "game") GameScene.Load(); else EditorScene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Shell.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        return 0;
    }
}
