// The MouseLaster example scene: UnityTool.ParabolaRay aims with the mouse, draws dots and a
// line up to the wall's 3D BoxCollider and spawns a shot under WeaponOBJ.
using UnityEngine;
using static Build;
using static LevelPrefabs;

public static class MouseLasterScene
{
    public static void Create()
    {
        var cam = At(Go("Main Camera", null, typeof(Camera)), 0, 0, -10);
        // Camera.main returns the camera tagged MainCamera; Weapon relies on it for camera shake.
        cam.tag = "MainCamera";
        GameObject shot;
        using (Engine.AssetScope()) shot = Box(Go("Shot", null, typeof(SpriteRenderer)), 0.3f, 0.3f, true);
        var ray = At(Go("ParabolaRay", null, typeof(LineRenderer), typeof(UnityTool.ParabolaRay)), -6, -2).GetComponent<UnityTool.ParabolaRay>();
        ray.weapon = Go("Weapon", ray.transform, typeof(SpriteRenderer));
        (ray.shot, ray.aa, ray.bb, ray.hits) = (shot, Go("A"), Go("B"), Go("Hits", null, typeof(SpriteRenderer)));
        (ray.parabolaRayDot, ray.sphere, ray.line) = (Go("ParabolaRayDot"), Dot, ray.GetComponent<LineRenderer>());
        (ray.density, ray.space, ray.test) = (30, 0.4f, 30);
        At(Go("Player", null, typeof(Animator)), -6.5f, -2.5f).tag = "Player";
        // Weapon finds WeaponOBJ by this exact name to reparent explosion effects.
        Go("WeaponOBJ");
        var wall = Box(At(Go("Wall", null, typeof(BoxCollider)), 5, 0), 1, 100);
        wall.GetComponent<BoxCollider>().size = new Vector3(1, 100, 10);
    }
}
