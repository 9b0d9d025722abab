using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the game as the start does, on a save of its own, and plays typed commands.</summary>
static class Play
{
    /// <summary>
    /// Collects engine log lines; each Boot clears it, so assertions see only the latest launch.
    /// </summary>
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
        // Log lines are routed into Log so tests can assert on the "[SDK]" calls.
        Engine.LogSink = Log.Add;
        GameStart.Boot(scene);
    }

    /// <summary>A save at this day owning these weapons (the launch equips the best of each line), relaunched on Main.</summary>
    public static void Save(int day, params int[] owned)
    {
        string save = NewSave();
        Boot(save);
        Do("wait 3");
        Data.init.SetCurrentLevel(day);
        foreach (int id in owned) Data.init.WeaponUpgrade(id, 1, 0, 0, 0);
        Do("quit");
        // Seeding before the second boot makes spawns repeat from run to run.
        Random.InitState(1);
        Boot(save);
        Do("wait 3");
    }

    /// <summary>Relaunches the save as if the player left it that many minutes ago.</summary>
    public static void Relaunch(string save, double minutesAway)
    {
        // The launch takes this time as the moment the player left.
        PlayerPrefs.SetString("DateTime", System.DateTime.Now.AddMinutes(-minutesAway).ToString());
        Boot(save);
        Do("wait 3");
    }

    /// <summary>From Main on day 1: start the level and throw the needle three times; the settlement shows Victory.</summary>
    public static readonly string[] WinDayOne = { "click Canvas/Main/Start", "wait 6", "drag 377 292 200 292 0.3", "wait 5",
        "drag 377 292 200 292 0.3", "wait 1.5", "drag 377 292 200 292 0.3", "wait 8" };

    /// <summary>
    /// Runs the commands in order and returns their outputs joined by newlines.
    /// </summary>
    public static string Do(params string[] commands) => string.Join("\n", commands.Select(Commands.Run));

    public static GameObject At(string path)
    {
        // The path must contain a slash: the first segment is found with GameObject.Find, and the
        // rest with Transform.Find, which also reaches inactive children.
        int slash = path.IndexOf('/');
        return GameObject.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
    }

    /// <summary>One frame with finger 0 at (x, y) in this phase, for a check in the middle of a gesture.</summary>
    public static void Finger(float x, float y, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
        // One 60 fps frame with only this touch down.
        Engine.Step(1f / 60);
    }

    public static string Text(string path) => At(path).GetComponent<UnityEngine.UI.Text>().text;
}
