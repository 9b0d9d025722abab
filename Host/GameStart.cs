// Boots the game as Unity would: fresh world, resources, scenes, then the first scene.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameStart
{
    /// <summary>
    /// Public AudioClip fields of AudioHolder, by name, plus bgm; FirstScene.Build assigns the
    /// clips through these names.
    /// </summary>
    public static readonly string[] Clips = typeof(AudioHolder).GetFields().Where(f => f.FieldType == typeof(AudioClip)).Select(f => f.Name).Append("bgm").ToArray();

    /// <summary>
    /// Order matters: assets are registered before the prefabs that load them, and every scene is
    /// registered before the first one is loaded.
    /// </summary>
    public static void Boot(string firstScene = "First")
    {
        Engine.Reset();
        foreach (var file in new[] { "Prop.json", "Recharge.json" })
        {
            string path = Path.Combine(Application.streamingAssetsPath, file);
            if (!File.Exists(path)) continue;
            // Every "Icon": "..." value in Prop.json and Recharge.json becomes a Sprite registered
            // at that path; a missing file is skipped.
            foreach (Match m in Regex.Matches(File.ReadAllText(path), "\"Icon\"\\s*:\\s*\"([^\"]+)\""))
                Resources.Register(m.Groups[1].Value, new Sprite(m.Groups[1].Value));
        }
        foreach (var name in new[] { "UIFlow/UIFlow", "UIFlow/GreenFlush" }) Resources.Register(name, new Material(name));
        // One mono second at 44100 Hz per clip, or 60 seconds (2,646,000 samples) for bgm.
        foreach (var clip in Clips) Resources.Register("Audio/" + clip, AudioClip.Create(clip, 44100 * (clip == "bgm" ? 60 : 1), 1, 44100, false));
        using (Engine.AssetScope()) FirstScene.Prefabs();
        LevelScenes.Register();
        SceneManager.RegisterScene("First", FirstScene.Build);
        SceneManager.LoadScene(firstScene);
    }
}
