/*
 * Two play-mode checks drive the booted game through simulated touches and scripted UI steps, then
 * read scene state. The first drags a finger so the aiming ray shows its dots and line and the
 * player animator's isTarget is set. It then lifts the finger and expects a shot spawned under
 * WeaponOBJ at the weapon's position. The second clicks a main-menu button and expects it to
 * shrink at once, then swap panels half a second later.
 */
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void Mouse_aiming_shows_the_dots_and_the_line_to_the_wall_then_shoots_under_WeaponOBJ()
    {
        Play.Boot(scene: "MouseLaster");
        Play.Finger(960, 540, TouchPhase.Began);
        var ray = UnityTool.ParabolaRay.init;
        var animator = GameObject.FindWithTag("Player").GetComponent<Animator>();
        Play.Finger(700, 400, TouchPhase.Moved);
        Assert.True(ray.parabolaRayDot.activeSelf);
        Assert.True(animator.GetBool("isTarget"));
        // The dot container should hold one child per density step.
        Assert.Equal(ray.density, ray.parabolaRayDot.transform.childCount);
        // Index density is the line's last point: its x should be 4.5, and its y no more than 0.5
        // above the point before it.
        Vector3 end = ray.line.GetPosition(ray.density);
        Assert.Equal(4.5f, end.x, 2);
        float before = ray.line.GetPosition(ray.density - 1).y;
        Assert.InRange(end.y, before, before + 0.5f);

        Play.Finger(700, 400, TouchPhase.Ended);
        Input.SetTouches();
        Engine.Step(1f / 60);
        Assert.False(animator.GetBool("isTarget"));
        Assert.False(ray.parabolaRayDot.activeSelf);
        var shot = GameObject.Find("WeaponOBJ").transform.GetChild(0);
        Assert.Equal("Shot(Clone)", shot.name);
        Assert.Equal(ray.weapon.transform.position, shot.position);
    }

    [Fact]
    public void Button_animation_pulses_then_opens_and_closes_its_panels_after_its_early_event()
    {
        Play.Boot();
        Play.Do("wait 3", "click Canvas/Main/Weapons");
        // Right after the click, the button is still mid-pulse (scale below 1) and the shop panel
        // is still closed.
        Assert.True(Play.At("Canvas/Main/Weapons").transform.localScale.x < 1);
        Assert.Equal(ReadProp.init.Prop.Count, UIManager.init.shopWeapon.Length);
        Assert.False(Play.At("Canvas/Shop").activeSelf);
        Play.Do("wait 0.5");
        // After half a second the button is back at full scale and the shop has replaced the main
        // panel.
        Assert.Equal(1f, Play.At("Canvas/Main/Weapons").transform.localScale.x);
        Assert.True(Play.At("Canvas/Shop").activeSelf);
        Assert.False(Play.At("Canvas/Main").activeSelf);
    }
}
