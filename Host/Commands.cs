// Typed commands standing in for the touch screen and the display (used by Program and the tests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Length of one simulated frame at 60 per second; every click and every touch sample advances
    /// the engine by exactly this much.
    /// </summary>
    const float Frame = 1f / 60;
    const string Usage = "usage: click PATH | drag X1 Y1 X2 Y2 [SECONDS] | hold X Y SECONDS | wait SECONDS | screen | background | foreground | quit";

    /// <summary>
    /// Splits on any whitespace and parses every argument after the command as an invariant-culture
    /// float; one that fails becomes NaN, which makes nums false, so drag, hold and wait fall
    /// through to the usage text. For example "drag 0 0 100 0" drags over the default 0.5 seconds,
    /// while "wait soon" returns Usage. Success gives an empty string, except for click and screen,
    /// which report.
    /// </summary>
    public static string Run(string line)
    {
        var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        var n = a.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        bool nums = !n.Any(float.IsNaN);
        switch (a[0])
        {
            // The rest of the line is re-joined with single spaces, so a path may contain spaces,
            // though runs of spaces collapse to one.
            case "click" when a.Length >= 2: return Click(string.Join(" ", a.Skip(1)));
            case "drag" when nums && (n.Length == 4 || n.Length == 5):
                Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), n.Length == 5 ? n[4] : 0.5f); return "";
            case "hold" when nums && n.Length == 3: Hold(new Vector2(n[0], n[1]), n[2]); return "";
            case "wait" when nums && n.Length == 1: Engine.Run(n[0]); return "";
            case "screen": return Screen();
            case "background": Engine.Pause(true); return "";
            case "foreground": Engine.Pause(false); return "";
            case "quit": Engine.Quit(); return "";
        }
        return Usage;
    }

    /// <summary>
    /// Root objects of every loaded scene, in scene index order.
    /// </summary>
    static IEnumerable<GameObject> Roots() =>
        Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects());

    /// <summary>
    /// The part before the first slash must equal a root object's name (the first match wins); the
    /// rest is looked up under that root with Transform.Find. The checks run in order and the first
    /// failure comes back as text. An exception from a handler is logged and the click still
    /// counts, and one frame is stepped so its effects apply before returning.
    /// </summary>
    static string Click(string path)
    {
        int slash = path.IndexOf('/');
        var root = Roots().FirstOrDefault(g => g.name == (slash < 0 ? path : path.Substring(0, slash)));
        var t = root == null ? null : slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
        if (t == null) return "no object " + path;
        var b = t.GetComponent<Button>();
        if (b == null) return path + " has no Button";
        if (!t.gameObject.activeInHierarchy) return path + " is not active";
        if (!b.interactable) return path + " is not interactable";
        try { b.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        Engine.Step(Frame);
        return "clicked " + path;
    }

    /// <summary>
    /// Sets the touches the next frame will see, then steps one frame; called with none, it clears
    /// the screen.
    /// </summary>
    static void Touches(params Touch[] t) { Input.SetTouches(t); Engine.Step(Frame); }
    static Touch Finger(Vector2 p, TouchPhase phase) => new Touch { fingerId = 0, position = p, phase = phase };

    static void Drag(Vector2 from, Vector2 to, float seconds)
    {
        Touches(Finger(from, TouchPhase.Began));
        // Rounds seconds to whole frames with a floor of one: 0.5 s gives 30 Moved samples, the
        // last exactly at the end point, so with Began, Ended and the clearing frame the drag
        // takes 33 frames.
        int n = Math.Max(1, (int)Math.Round(seconds / Frame));
        for (int i = 1; i <= n; i++) Touches(Finger(from + (to - from) * ((float)i / n), TouchPhase.Moved));
        Touches(Finger(to, TouchPhase.Ended));
        Touches();
    }

    static void Hold(Vector2 at, float seconds)
    {
        Touches(Finger(at, TouchPhase.Began));
        // A zero or very short hold gives no Stationary frames, only Began, Ended and the clearing
        // frame.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Touches(Finger(at, TouchPhase.Stationary));
        Touches(Finger(at, TouchPhase.Ended));
        Touches();
    }

    /// <summary>
    /// Slash-separated path from the root, the same form Click accepts.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static string Screen()
    {
        var lines = new List<string>();
        void Walk(Transform t)
        {
            // An inactive object hides its whole subtree, so nothing below it is listed.
            if (!t.gameObject.activeInHierarchy) return;
            // A UI Text is preferred; TextMeshPro is read only when there is no Text.
            string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMeshPro>()?.text;
            if (!string.IsNullOrEmpty(text)) lines.Add(PathOf(t) + ": " + text);
            // Objects with a 2D collider are listed with their screen position, rounded, in the
            // coordinates that drag and hold take; without a main camera they are left out.
            if (t.GetComponent<Collider2D>() != null && Camera.main != null)
            {
                var p = Camera.main.WorldToScreenPoint(t.position);
                lines.Add($"{PathOf(t)} @ ({Math.Round(p.x)}, {Math.Round(p.y)})");
            }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        foreach (var root in Roots()) Walk(root.transform);
        return string.Join(Environment.NewLine, lines);
    }
}
