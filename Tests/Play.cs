using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the game as the start does, on a save of its own, and plays typed commands.</summary>
static class Play
{
    public static readonly List<string> Log = new List<string>();

    public static string NewSave()
    {
        string save = Path.GetTempFileName();
        File.WriteAllText(save, "{}");
        return save;
    }

    public static void Boot(string save = null, string scene = "First")
    {
        PlayerPrefs.FilePath = save ?? NewSave();
        Log.Clear();
        Engine.LogSink = Log.Add;
        GameStart.Boot(scene);
    }

    public static string Do(params string[] commands) => string.Join("\n", commands.Select(Commands.Run));

    public static GameObject At(string path)
    {
        int slash = path.IndexOf('/');
        return GameObject.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
    }

    public static string Text(string path) => At(path).GetComponent<UnityEngine.UI.Text>().text;
}
