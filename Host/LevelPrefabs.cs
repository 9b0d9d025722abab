// The level's prefab assets: zombies (Resources "Zombie/2001".."Zombie/2005"), one thrown weapon per
// Prop.json entry with its hit effect, the Bomb blast, the Gravitation field, the Shell and the aiming dot.
using System.IO;
using System.Linq;
using System.Text.Json;
using Spine.Unity;
using UnityEngine;
using static Build;

public static class LevelPrefabs
{
    /// <summary>
    /// One prefab per Prop.json entry, in file order; MainScene hands this array to ParabolaRay.
    /// </summary>
    public static GameObject[] Weapons;
    public static GameObject Dot;

    public static void Register()
    {
        // Unlike the icon scan in GameStart, a missing Prop.json here makes File.ReadAllText
        // throw; the root must hold a Prop array whose entries have Type, ID and EffectType.
        var props = JsonDocument.Parse(File.ReadAllText(System.IO.Path.Combine(Application.streamingAssetsPath, "Prop.json")))
            .RootElement.GetProperty("Prop").EnumerateArray().ToArray();
        using (Engine.AssetScope())
        {
            Dot = Go("Dot", null, typeof(SpriteRenderer));
            var hit = Go("HitEffect", null, typeof(SpriteRenderer), typeof(AudioSource));
            var blast = Go("BombBlast", null, typeof(SpriteRenderer), typeof(AudioSource), typeof(Bomb));
            var field = Go("GravitationField", null, typeof(SpriteRenderer), typeof(Gravitation));
            // A 0.3 by 0.3 trigger box on a kinematic body; the type 4 zombie gets it as its
            // bullet.
            var shell = Box(Go("Shell", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Shell)), 0.3f, 0.3f, true);
            shell.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // Registers Zombie/2001 to Zombie/2005, one per type.
            for (int t = 1; t <= 5; t++) Resources.Register("Zombie/200" + t, Zombie(t, shell));
            Weapons = props.Select(p =>
            {
                int type = p.GetProperty("Type").GetInt32(), id = p.GetProperty("ID").GetInt32();
                bool force = p.GetProperty("EffectType").GetInt32() == 1;
                // Type 1 gives Needle and type 2 Rocket, both with the hit effect; any other type
                // is Ball when EffectType is 1, else Boom, and type 3 takes the gravitation field
                // or the blast to match. For example Type 3, ID 7, EffectType 1 gives Ball7 with
                // the field. A type above 3 still gets a Ball or Boom name but the hit effect.
                return Weapon((type == 1 ? "Needle" : type == 2 ? "Rocket" : force ? "Ball" : "Boom") + id, type != 3 ? hit : force ? field : blast);
            }).ToArray();
        }
    }

    public static GameObject At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Box(GameObject go, float w, float h, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return go;
    }

    static GameObject Zombie(int type, GameObject shell)
    {
        var z = Go("Zombie200" + type, null, typeof(SkeletonAnimation), typeof(Zombie));
        // Type 3 walks with FX, the rest with XZ. The walk fires a DJ event carrying xz at 0.1 s,
        // and the DJ and GJ animations fire DJ carrying dj.
        string walk = type == 3 ? "FX" : "XZ";
        var sk = z.GetComponent<SkeletonAnimation>();
        sk.skeletonDataAsset = Skeleton().Event(walk, 0.1f, "DJ", "xz").Event("DJ", 0.1f, "DJ", "dj").Event("GJ", 0.1f, "DJ", "dj");
        sk.loop = true;
        sk.AnimationName = walk;
        // HUD anchor 1.8 above the zombie's origin.
        At(Go("HUD", z.transform), 0, 1.8f);
        Part(z, "Head", 0, 1.1f, 0.6f, 0.6f);
        Part(z, "Body", 0, 0, 0.9f, 1.6f);
        // Only type 2 has a Shield, a tall thin part to the left.
        if (type == 2) Part(z, "Shield", -0.8f, 0, 0.4f, 1.6f);
        if (type == 4)
        {
            var zb = z.GetComponent<Zombie>();
            zb.bullet = shell;
            (zb.a, zb.b, zb.x) = (-0.2f, 2.4f, 0.1f);
            At(Go("Bullet", z.transform), -0.4f, 0.6f);
        }
        return z;
    }

    /// <summary>
    /// A trigger polygon of w by h centred on its position and tagged with its own name; the 0.6 by
    /// 0.6 Head has corners at plus or minus 0.3.
    /// </summary>
    static void Part(GameObject z, string tag, float x, float y, float w, float h)
    {
        var go = At(Go(tag, z.transform, typeof(PolygonCollider2D)), x, y);
        go.tag = tag;
        var c = go.GetComponent<PolygonCollider2D>();
        c.isTrigger = true;
        c.points = new[] { new Vector2(-w / 2, -h / 2), new Vector2(w / 2, -h / 2), new Vector2(w / 2, h / 2), new Vector2(-w / 2, h / 2) };
    }

    static GameObject Weapon(string name, GameObject effect)
    {
        // A 0.6 by 0.2 trigger with gravity off; its frame animation takes three sprites named
        // after the weapon, such as Needle1_0 to Needle1_2, at 0.05 s each, and neither starts by
        // itself nor loops.
        var w = Box(Go(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource), typeof(FrameAniamtion), typeof(AiHurt), typeof(Weapon)), 0.6f, 0.2f, true);
        w.GetComponent<Rigidbody2D>().gravityScale = 0;
        w.GetComponent<AiHurt>().effect = new[] { effect };
        var fa = w.GetComponent<FrameAniamtion>();
        (fa.autoPlay, fa.loop, fa.sprite, fa.time, fa.bg) = (false, false, true, 0.05f, Sprites(name + "_", 3));
        return w;
    }
}
