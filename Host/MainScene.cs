// The level scene "MainScene" (loaded additively over the first scene's Canvas and camera), and the
// registration of the level prefabs and of the "MainScene" and "MouseLaster" scenes.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;
using static LevelPrefabs;

public static class LevelScenes
{
    public static void Register()
    {
        LevelPrefabs.Register();
        SceneManager.RegisterScene("MainScene", MainScene);
        SceneManager.RegisterScene("MouseLaster", MouseLasterScene.Create);
    }

    static void MainScene()
    {
        var bg = Go("Background").transform;
        // Nine backgrounds in three rows of three: i % 3 picks x as +1, 0 or -1 times the spacing.
        // Rows 0 and 1 use 18.17 at y 0, row 2 uses 12.84 at y -4.05, and only the first row gets
        // z 3. So BG0 sits at (18.17, 0, 3), BG5 at (-18.17, 0, 0) and BG7 at (0, -4.05, 0).
        var bgs = Enumerable.Range(0, 9).Select(i => At(Go("BG" + i, bg, typeof(SpriteRenderer)),
            (1 - i % 3) * (i < 6 ? 18.17f : 12.84f), i < 6 ? 0 : -4.05f, i < 3 ? 3 : 0)).ToArray();
        // Only the left fog has right set.
        At(Go("Fog", null, typeof(SpriteRenderer), typeof(Fog)), -4, 1).GetComponent<Fog>().right = true;
        At(Go("Fog", null, typeof(SpriteRenderer), typeof(Fog)), 4, 2);
        // Ground is a 60 by 1 solid box at y -4; the wall is 1 by 110 at the origin and goes to
        // Player.wall.
        Box(At(Go("Ground"), 0, -4), 60, 1);
        var wall = Box(Go("Wall"), 1, 110);
        Go("WeaponOBJ");
        Go("shell");
        At(Go("RightSide"), 8.9f, 0);

        var pl = Box(At(Go("Player", null, typeof(SkeletonAnimation), typeof(AudioSource), typeof(Player)), -5.4f, -2.3f), 1.4f, 2.4f);
        pl.tag = "Player";
        var sk = pl.GetComponent<SkeletonAnimation>();
        // touzhi lasts 0.5 s and fires START with fs at 0.05 s and js at 0.45 s; any other
        // animation, daiji included, lasts the default 1 s.
        sk.skeletonDataAsset = Skeleton().Duration("touzhi", 0.5f).Event("touzhi", 0.05f, "START", "fs").Event("touzhi", 0.45f, "START", "js");
        sk.loop = true;
        sk.AnimationName = "daiji";
        Go("Point", pl.transform);
        var player = pl.GetComponent<Player>();
        player.background = bgs;
        player.wall = wall;
        player.yindao = Go("yindao", pl.transform, typeof(SpriteRenderer));
        player.houtui = Go("houtui", pl.transform, typeof(SpriteRenderer));
        player.yindao.SetActive(false);
        player.houtui.SetActive(false);

        var ray = Go("ParabolaRay", At(Go("WeaponPoint", pl.transform), 0.5f, 0.7f).transform, typeof(ParabolaRay)).GetComponent<ParabolaRay>();
        ray.weaponPrefabs = Weapons;
        // One hidden held sprite per weapon prefab, named Hold plus the prefab name and kept in
        // the same order, so an index into weaponPrefabs matches weapon.
        ray.weapon = Weapons.Select(w => Go("Hold" + w.name, ray.transform, typeof(SpriteRenderer))).ToArray();
        foreach (var w in ray.weapon) w.SetActive(false);
        ray.parabolaRayDot = Go("ParabolaRayDot");
        ray.sphere = Dot;
        ray.rayPointCenter = pl.transform;
        (ray.density, ray.power, ray.test) = (20, 1, 60);

        var ai = Go("ZombieSpot", null, typeof(AiGenerate)).GetComponent<AiGenerate>();
        // Spawn point 10 right of and 2.7 below the ZombieSpot origin.
        ai.aiPos = At(Go("AiPos", ai.transform), 10, -2.7f).transform;
        ai.shijiezuobiao = Go("Shijiezuobiao", ai.transform);
    }
}
