// Small builders the start's scenes share (scene objects, UI, placeholder assets).
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Cache shared by Sprite and Sprites: one Sprite per name for the whole process, so asking
    /// twice for the same name gives the same object.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// Parenting passes false for worldPositionStays, so the new object keeps its default local
    /// position, rotation and scale under the parent.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] comps)
    {
        var go = new GameObject(name, comps);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform always comes first, ahead of the requested components; with active false the
    /// object is fully built and only then deactivated.
    /// </summary>
    public static GameObject Ui(string name, Transform parent, bool active = true, params Type[] comps)
    {
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(comps);
        var go = Go(name, parent, all.ToArray());
        if (!active) go.SetActive(false);
        return go;
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        var t = Ui(name, parent, true, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(Transform parent, string name, Sprite sprite = null)
    {
        var i = Ui(name, parent, true, typeof(Image)).GetComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    /// <summary>
    /// The button also gets an Image. Listeners are added in the order given; with none, the button
    /// has no handler.
    /// </summary>
    public static Button Btn(Transform parent, string name, params UnityAction[] onClick)
    {
        var b = Ui(name, parent, true, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }

    public static Sprite Sprite(string name)
    {
        // An entry that compares equal to null is replaced by a new Sprite under the same name.
        if (!sprites.TryGetValue(name, out var s) || s == null) sprites[name] = s = new Sprite(name);
        return s;
    }

    /// <summary>
    /// Names are the prefix plus the index, so Sprites("Number/", 3) gives Number/0, Number/1 and
    /// Number/2, each from the cache.
    /// </summary>
    public static Sprite[] Sprites(string prefix, int n)
    {
        var a = new Sprite[n];
        for (int i = 0; i < n; i++) a[i] = Sprite(prefix + i);
        return a;
    }

    public static SkeletonDataAsset Skeleton() => new SkeletonDataAsset();

    public static SkeletonGraphic Graphic(Transform parent, string name, SkeletonDataAsset data = null)
    {
        var g = Ui(name, parent, true, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>();
        // Without data, each call gets its own new SkeletonDataAsset.
        g.skeletonDataAsset = data ?? Skeleton();
        return g;
    }
}
