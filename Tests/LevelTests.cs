/*
 * Plays levels end to end and checks gameplay: the start sequence, aiming and throwing, damage and
 * combo, shields, monster waves, the shooter's shell, victory and defeat, pausing, retreating, the
 * bomb and gravitation. Most tests begin with Play.Save, which relaunches a save set to a given
 * day with given weapons owned, then click Start and wait about six seconds for the intro. Throws
 * are drags from one fixed screen point, and Until steps the game in 0.05 second waits until a
 * condition holds. The helpers that list zombies and thrown weapons search the scene each time
 * they are read.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Path prefixes and the Start click shared by the tests; Settle is trimmed of its slash
    /// wherever the settlement root itself is looked up.
    /// </summary>
    const string Level = "Canvas/Level/", Settle = "Canvas/Level/Settlement/", Start = "click Canvas/Main/Start";

    /// <summary>
    /// A 0.3 second drag from (377, 292), where aiming begins, to the release point, which sets the
    /// aim: in the combo test (200, 302) and (200, 292) hit while (200, 352) misses.
    /// </summary>
    static string Throw(int x, int y) => $"drag 377 292 {x} {y} 0.3";
    /// <summary>
    /// Destroyed entries in AiGenerate's array convert to false through Unity's object bool
    /// conversion, so only live zombies are kept.
    /// </summary>
    static Zombie[] Zombies => AiGenerate.aiGenerate.zombie.Where(z => z).Select(z => z.GetComponent<Zombie>()).ToArray();
    /// <summary>
    /// Weapons still under WeaponOBJ; a needle that sticks in a zombie becomes that zombie's child
    /// instead, as the hit test shows.
    /// </summary>
    static Weapon[] Thrown => GameObject.Find("WeaponOBJ").GetComponentsInChildren<Weapon>();
    /// <summary>
    /// The null-conditional returns null for an Image that has no sprite instead of throwing.
    /// </summary>
    static string Sprite(string path) => Play.At(path).GetComponent<Image>().sprite?.name;

    /// <summary>
    /// t counts game time in 0.05 second steps, so a condition that never holds fails the assertion
    /// after the given seconds instead of looping forever.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; !done(); t += 0.05f)
        {
            Assert.True(t < seconds, "timed out");
            Play.Do("wait 0.05");
        }
    }

    [Fact]
    public void Begin_shows_the_day_fills_the_weapon_bar_selects_the_saved_weapon_runs_the_player_in_and_starts_the_timer()
    {
        // Day 12 owning weapon 1006, with current weapon 1 saved before Start.
        Play.Save(12, 1006);
        Data.init.SetCurrentWeapon(1);
        Play.Do(Start);
        Assert.True(Play.At("Canvas/Loading-Page").activeSelf);
        Assert.Equal("Jan", Play.Text("Canvas/Loading-Page/Level/Month"));
        // The day is drawn with digit sprites: for 12, Left shows 1, Center shows 2 and Right is
        // hidden.
        Assert.Equal("Number/1", Sprite("Canvas/Loading-Page/Level/Day/Left"));
        Assert.Equal("Number/2", Sprite("Canvas/Loading-Page/Level/Day/Center"));
        Assert.False(Play.At("Canvas/Loading-Page/Level/Day/Right").activeSelf);

        // Two seconds in, the player is still running in with the benpao animation, left of x -6,
        // and play has not begun.
        Play.Do("wait 2");
        Assert.Equal("benpao", Player.init.skeletonAnimation.AnimationName);
        Assert.True(Player.init.transform.position.x < -6);
        Assert.False(UIManager.init.isPlay);

        Play.Do("wait 4");
        // By six seconds the run-in has stopped at x -5.4, the weapon bar shows the needle and
        // missile with the third slot hidden, and weapon index 5 is selected with 10 shots.
        Assert.Equal(-5.4f, Player.init.transform.position.x, 3);
        Assert.Equal("Icon/Needle1", Sprite(Level + "Weapon/0/Image"));
        Assert.Equal("Icon/Missile1", Sprite(Level + "Weapon/1/Image"));
        Assert.False(Play.At(Level + "Weapon/2").activeSelf);
        Assert.Equal(5, UIManager.init.currentWeapon);
        Assert.True(ParabolaRay.init.weapon[5].activeSelf);
        Assert.Equal("x 10", Play.Text(Level + "ItemIcon/Text"));
        // The timer starts between 85 and 88 and drops by exactly 2 over a 2 second wait.
        int left = int.Parse(Play.Text(Level + "Timer"));
        Assert.InRange(left, 85, 88);
        Play.Do("wait 2");
        Assert.Equal(left - 2, int.Parse(Play.Text(Level + "Timer")));
    }

    [Fact]
    public void Aiming_shows_the_dots_and_weapons_fly_by_their_locus_as_often_as_their_frequency_until_the_ammo_runs_out()
    {
        // Day 1 owning 1002 and bomb 1015.
        Play.Save(1, 1002, 1015);
        Play.Do(Start, "wait 6");
        // Feeding the touch one frame at a time lets the aim dots be seen mid-gesture; SetTouches
        // with no touches then ends the gesture before the waits.
        Play.Finger(377, 292, TouchPhase.Began);
        Play.Finger(250, 292, TouchPhase.Moved);
        Play.Finger(200, 292, TouchPhase.Moved);
        Assert.True(ParabolaRay.init.parabolaRayDot.activeSelf);
        Play.Finger(200, 292, TouchPhase.Ended);
        Input.SetTouches();
        Play.Do("wait 0.3");
        Assert.False(ParabolaRay.init.parabolaRayDot.activeSelf);
        // One throw puts two weapons in the air, both near y -1.6 and already past x -4.5.
        Assert.Equal(2, Thrown.Length);
        Assert.All(Thrown, w => Assert.Equal(-1.6f, w.transform.position.y, 1));
        Assert.All(Thrown, w => Assert.True(w.transform.position.x > -4.5f));

        Play.Do("wait 0.6");
        Play.Finger(377, 292, TouchPhase.Began);
        Play.Finger(200, 292, TouchPhase.Moved);
        // With a second finger pressed on the frame the first lifts, the player still plays the
        // touzhi throw animation.
        var second = new Touch { fingerId = 1, position = new Vector2(1500, 800), phase = TouchPhase.Began };
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(200, 292), phase = TouchPhase.Ended }, second);
        Engine.Step(1f / 60);
        Input.SetTouches();
        Assert.Equal("touzhi", Player.init.skeletonAnimation.AnimationName);

        // Slot 2 holds the 1015 bomb, which drops below y -1.8 and leaves 3 shots after the first
        // throw.
        Play.Do("click " + Level + "Weapon/2", "wait 0.5", Throw(200, 292), "wait 0.4");
        Assert.True(Thrown.Single(w => w.name == "Boom1015(Clone)").transform.position.y < -1.8f);
        Assert.Equal("x 3", Play.Text(Level + "ItemIcon/Text"));
        // Three more throws spend the rest to 0; the next shows the out-of-ammo tip and spawns no
        // bomb.
        for (int i = 0; i < 3; i++) Play.Do("wait 0.6", Throw(200, 292));
        Assert.Equal("0", Play.Text(Level + "Weapon/2/Text"));
        Play.Do("wait 1", Throw(200, 292), "wait 0.1");
        Assert.Equal("Out of ammo! Switch weapons", Play.Text("Canvas/Tips"));
        Assert.DoesNotContain(Thrown, w => w.name == "Boom1015(Clone)");
    }

    /// <summary>
    /// Reads the one floating damage number under ObjectPool; Single fails when none or several are
    /// showing.
    /// </summary>
    static int Damage() => int.Parse(GameObject.Find("ObjectPool").GetComponentsInChildren<TextMeshPro>().Single().text);

    [Fact]
    public void Hits_deal_upgraded_effect_times_part_times_combo_show_damage_and_combo_and_a_miss_clears_the_combo()
    {
        Play.Save(1);
        // Needle 1001 at level 3: the first hit takes 28 of the zombie's 40 HP, leaving 12, and
        // the shown number may be 27 to 29.
        Data.init.WeaponUpgrade(1001, 3, 0, 0, 0);
        Play.Do(Start, "wait 6", Throw(200, 302), "wait 1.3");
        var zombie = Zombies.Single();
        Assert.Equal(40 - 28, zombie.currenthp);
        Assert.InRange(Damage(), 27, 29);
        Play.Do("wait 0.7");
        // After the bar catches up its fill is 12 / 40 = 0.3, with the Hits label still hidden.
        Assert.InRange(Play.At("HUD/HealthBar(Clone)/Fill").GetComponent<Image>().fillAmount, 0.27f, 0.301f);
        // The needle that hit stays as a child of the zombie, showing sprite Needle1001_2.
        Assert.Equal("Needle1001_2", zombie.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Play.At(Level + "Hits").activeSelf);

        // A second hit in the combo does 120% damage, about 60 to 63 shown, brings the zombie to 0
        // and shows 2 Hits.
        Play.Do(Throw(200, 292), "wait 1");
        Assert.Equal(0, zombie.currenthp);
        Assert.InRange(Damage(), 60, 63);
        Assert.Equal("<color=#EFC121>2</color> Hits （<color=#EFC121>120%</color> Attack）", Play.Text(Level + "Hits"));
        Assert.True(Play.At(Level + "Hits").activeSelf);

        // A throw at (200, 352) misses, which resets the combo to 0 and hides the label.
        Play.Do(Throw(200, 352), "wait 1.5");
        Assert.Equal(0, Player.init.combo);
        Assert.False(Play.At(Level + "Hits").activeSelf);
    }

    [Fact]
    public void A_shield_stops_and_bounces_a_needle_and_blows_up_a_rocket_without_harm()
    {
        // Day 8 owning 1006; two throws first, then a wait for the shielded type 2 zombie.
        Play.Save(8, 1006);
        Play.Do(Start, "wait 6", Throw(200, 292), "wait 0.6", Throw(200, 292));
        Until(() => Zombies.Any(z => z.type == 2));
        var shielded = Zombies.Single(z => z.type == 2);
        Play.Do("wait 1", Throw(200, 302));
        // A needle against the shield is flagged reflex and then moves back to a smaller x, the
        // zombie keeps 160 HP and the combo drops to 0.
        Until(() => Thrown.Single().GetComponent<AiHurt>().reflex, 3);
        var needle = Thrown.Single();
        float x = needle.transform.position.x;
        Play.Do("wait 0.2");
        Assert.True(needle.transform.position.x < x);
        Assert.Equal(160, shielded.currenthp);
        Assert.Equal(0, Player.init.combo);

        // Slot 1 is the rocket: on the shield it is gone once the camera shakes left of 0, HP
        // stays 160, and the camera is back at 0 half a second later.
        Play.Do("wait 1", "click " + Level + "Weapon/1", "wait 0.5", Throw(200, 302));
        Until(() => Camera.main.transform.position.x < 0, 3);
        Assert.DoesNotContain(Thrown, w => w.name.StartsWith("Rocket"));
        Assert.Equal(160, shielded.currenthp);
        Play.Do("wait 0.5");
        Assert.Equal(0, Camera.main.transform.position.x);
    }

    [Fact]
    public void A_wave_spawns_after_its_wait_walks_in_and_hurts_the_player_in_range()
    {
        // A fresh save, so the level is day 1.
        Play.Boot();
        Play.Do("wait 3", Start);
        // Nothing has spawned 1.4 seconds after play begins, and the first zombie appears 0.2
        // seconds later.
        Until(() => UIManager.init.isPlay);
        Play.Do("wait 1.4");
        Assert.Empty(Zombies);
        Play.Do("wait 0.2");
        var zombie = Zombies.Single();
        Assert.Equal("Zombie2001(Clone)", zombie.name);
        Assert.Equal("ZombieSpot", zombie.transform.parent.name);
        // Zombie 2001 under ZombieSpot has 40 HP, speed 1 and range 1.5; it enters beyond x 9 and
        // moves 1 unit in one second.
        Assert.Equal((40f, 1f, 1.5f), (zombie.currenthp, zombie.speed, zombie.range));
        float x = zombie.transform.position.x;
        Assert.True(x > 9);
        Play.Do("wait 1");
        Assert.Equal(x - 1, zombie.transform.position.x, 1);

        // It hits for 10 once it stops 1.5 units from the player at -5.4, near x -3.9, checked as
        // between -4 and -3.8.
        Until(() => Player.init.playerHealth < 100);
        Assert.Equal(90, Player.init.playerHealth);
        Assert.InRange(zombie.transform.position.x, -4, -3.8f);
    }

    [Fact]
    public void The_shooter_fires_a_shell_that_hurts_the_player()
    {
        // Day 11 brings a type 4 shooter, Zombie2004, which fires shells under the shell object.
        Play.Save(11);
        Play.Do(Start);
        Until(() => GameObject.Find("shell").GetComponentInChildren<Shell>());
        var shooter = Zombies.Single(z => z.type == 4);
        Assert.Equal("Zombie2004(Clone)", shooter.name);
        // The shooter stands within 11.5 units right of the player at x -5.4.
        Assert.InRange(shooter.transform.position.x, -5.4f, -5.4f + 11.5f);
        // Holding empty ground still leaves the shooter's current animation entry the same object
        // between frames.
        Play.Finger(960, 800, TouchPhase.Began);
        Play.Finger(960, 800, TouchPhase.Stationary);
        var idle = shooter.skeletonAnimation.state.GetCurrent(0);
        Play.Finger(960, 800, TouchPhase.Stationary);
        Assert.Same(idle, shooter.skeletonAnimation.state.GetCurrent(0));
        Play.Finger(960, 800, TouchPhase.Ended);
        Input.SetTouches();
        // The shell takes 8 health, leaving 92, and no Shell remains afterwards.
        Until(() => Player.init.playerHealth < 100, 5);
        Assert.Equal(92, Player.init.playerHealth);
        Assert.Null(GameObject.Find("shell").GetComponentInChildren<Shell>());
    }

    [Fact]
    public void Victory_pays_the_reward_saves_the_next_day_logs_the_level_and_next_level_starts_it()
    {
        Play.Boot();
        Play.Do("wait 3");
        // Winning day 1 pays 50 coins, saves and shows day 2, and logs OutLevel 1 0 and
        // Hitweakness {0=3}.
        Play.Do(Play.WinDayOne);
        Assert.True(Play.At(Settle + "PromptBox/Victory").activeSelf);
        Assert.False(Play.At(Settle + "PromptBox/Fail").activeSelf);
        Assert.Equal("50", Play.Text(Settle + "PromptBox/Victory/Reward/Coin"));
        Assert.Equal("50", Play.Text(Level + "CoinBar/Text"));
        Assert.Equal(50, Data.init.GetMoney());
        Assert.Equal(2, Data.init.GetCurrentLevel());
        Assert.Equal("<b>2</b>", Play.Text("Canvas/Main/Start/number"));
        Assert.Contains("[SDK] OutLevel 1 0", Play.Log);
        Assert.Contains("[SDK] LogEvent Hitweakness {0=3}", Play.Log);

        // Next Level starts day 2 at once: StartLevel 2 is logged, the settlement hides, and 2 of
        // its 4 monsters are on the field.
        Play.Do("click " + Settle + "PromptBox/Victory/NextLevel", "wait 6");
        Assert.Contains("[SDK] StartLevel 2", Play.Log);
        Assert.False(Play.At(Settle.TrimEnd('/')).activeSelf);
        Assert.Equal("/4", Play.Text(Level + "LevelStatsBar/Text/MaxCount"));
        Assert.Equal(2, Zombies.Length);
    }

    [Fact]
    public void Defeat_by_wounds_or_by_time_shows_fail_restart_replays_back_leaves_its_page_and_home_returns()
    {
        Play.Boot();
        // Doing nothing for 70 seconds lets the zombies kill the player; the day stays 1 and
        // OutLevel 1 1 is logged once.
        Play.Do("wait 3", Start, "wait 70");
        Assert.Equal(0, Player.init.playerHealth);
        Assert.True(Play.At(Settle + "PromptBox/Fail").activeSelf);
        Assert.False(Play.At(Settle + "PromptBox/Victory").activeSelf);
        Assert.Equal(1, Data.init.GetCurrentLevel());
        Assert.Single(Play.Log, "[SDK] OutLevel 1 1");

        // Restart opens the level page; Back returns to the level, which replays from full health.
        Play.Do("click " + Settle + "PromptBox/Fail/Restart", "wait 0.5");
        Assert.True(Play.At("Canvas/LevelPage").activeSelf);
        Play.Do("click Canvas/LevelPage/Back");
        Assert.False(Play.At("Canvas/LevelPage").activeSelf);
        Assert.True(Play.At("Canvas/Level").activeSelf);
        Play.Do("wait 6");
        Assert.False(Play.At(Settle.TrimEnd('/')).activeSelf);
        Assert.Equal(100, Player.init.playerHealth);
        // Holding empty ground for 60 seconds keeps health at 100, yet the timer runs out, which
        // is also a loss: the timer hides, Fail shows and a second OutLevel 1 1 is logged.
        Play.Do("hold 960 800 60", "wait 2");
        Assert.Equal(100, Player.init.playerHealth);
        Assert.False(Play.At(Level + "Timer").activeSelf);
        Assert.True(Play.At(Settle + "PromptBox/Fail").activeSelf);
        Assert.Equal(2, Play.Log.Count(l => l == "[SDK] OutLevel 1 1"));

        // Home returns to Main and unloads MainScene.
        Play.Do("click " + Settle + "Home_Settlement", "wait 1");
        Assert.True(Play.At("Canvas/Main").activeSelf);
        Assert.False(Play.At("Canvas/Level").activeSelf);
        Assert.False(SceneManager.GetSceneByName("MainScene").isLoaded);
    }

    [Fact]
    public void Pause_freezes_the_level_continue_resumes_and_back_to_menu_leaves_it()
    {
        Play.Boot();
        // Pause sets timeScale to 0, so the zombie's x and the timer stay fixed through a 2 second
        // wait.
        Play.Do("wait 3", Start, "wait 6", "click " + Level + "Pause", "wait 0.5");
        Assert.True(Play.At(Level + "PausePage").activeSelf);
        Assert.Equal(0, Time.timeScale);
        var zombie = Zombies.Single();
        (float x, string timer) = (zombie.transform.position.x, Play.Text(Level + "Timer"));
        Play.Do("wait 2");
        Assert.Equal((x, timer), (zombie.transform.position.x, Play.Text(Level + "Timer")));

        // Continue resumes the level, and 1.5 seconds moves the zombie more than 1 unit;
        // BackToMenu returns to Main, unloads MainScene and puts timeScale back to 1.
        Play.Do("click " + Level + "PausePage/Continue", "wait 0.5");
        Assert.False(Play.At(Level + "PausePage").activeSelf);
        Play.Do("wait 1.5");
        Assert.True(zombie.transform.position.x < x - 1);
        Assert.NotEqual(timer, Play.Text(Level + "Timer"));

        Play.Do("click " + Level + "Pause", "wait 0.5", "click " + Level + "PausePage/BackToMenu", "wait 0.5");
        Assert.True(Play.At("Canvas/Main").activeSelf);
        Assert.False(Play.At("Canvas/Level").activeSelf);
        Assert.False(SceneManager.GetSceneByName("MainScene").isLoaded);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Holding_empty_ground_retreats_scrolling_the_backgrounds_pushing_zombies_back_and_playing_houtui()
    {
        // Day 7; seven seconds in, the houtui hint is showing.
        Play.Save(7);
        Play.Do(Start, "wait 7");
        Assert.True(Player.init.houtui.activeSelf);
        var played = new System.Collections.Generic.List<string>();
        // Collects completed Spine animation names so the houtui animation can be checked.
        Player.init.skeletonAnimation.state.Complete += e => played.Add(e.Animation.Name);
        var (far, near) = (Player.init.background[0].transform, Player.init.background[6].transform);
        var (x0, x6) = (far.localPosition.x, near.localPosition.x);
        var zombies = Zombies.Select(z => (z, z.transform.position.x)).ToArray();

        Play.Do("hold 960 800 1.5");
        Assert.True(far.localPosition.x > x0 + 0.5f);
        // The nearest layer scrolls 230 / 60, about 3.83 times as far as the farthest layer.
        Assert.Equal(230f / 60, (near.localPosition.x - x6) / (far.localPosition.x - x0), 2);
        // Each zombie ends at a larger x; afterwards the hint is hidden and AiGenerate is not
        // moving.
        Assert.All(zombies, z => Assert.True(z.z.transform.position.x > z.x));
        Assert.Contains("houtui", played);
        Assert.False(Player.init.houtui.activeSelf);
        Assert.False(AiGenerate.aiGenerate.isMoving);
    }

    /// <summary>
    /// Fog components on MainScene's root objects; Where(f =&gt; f) drops roots that have none.
    /// </summary>
    static Fog[] Fogs => SceneManager.GetSceneByName("MainScene").GetRootGameObjects().Select(g => g.GetComponent<Fog>()).Where(f => f).ToArray();

    [Fact]
    public void Bomb_blast_hurts_all_zombies_in_range_and_shakes_the_camera_while_the_fog_drifts_and_the_mask_fades()
    {
        // Day 8 owning bomb 1011 in slot 2.
        Play.Save(8, 1011);
        Play.Do(Start);
        // The fade mask starts nearly opaque and is fully clear after six seconds.
        var mask = Play.At("Canvas/FadeMask").GetComponent<Image>();
        Assert.True(mask.color.a > 0.9f);
        Play.Do("wait 6");
        Assert.True(mask.color.a <= 0);
        // Each fog should move 0.3 units right or left, by its right flag, within 0.025, over the
        // click and the half second wait.
        var fogs = Fogs.Select(f => (f, drifted: f.transform.position.x + (f.right ? 0.3 : -0.3))).ToArray();
        Play.Do("click " + Level + "Weapon/2", "wait 0.5");
        Assert.All(fogs, f => Assert.Equal(f.drifted, f.f.transform.position.x, 0.025));

        // A bomb at (40, 240) takes both zombies below 40 HP, shakes the camera back to 0 within
        // half a second and counts one combo; the next throw leaves the combo at 0.
        Play.Do(Throw(40, 240));
        Until(() => Camera.main.transform.position.x < 0, 2);
        Assert.Equal(2, Zombies.Count(z => z.currenthp < 40));
        Play.Do("wait 0.5");
        Assert.Equal(0, Camera.main.transform.position.x);
        Assert.Equal(1, Player.init.combo);
        Play.Do("wait 0.3", Throw(40, 240), "wait 1");
        Assert.Equal(0, Player.init.combo);
    }

    [Fact]
    public void Gravitation_pulls_zombies_in_range_toward_it_for_its_cd_time()
    {
        Play.Save(8, 1013);
        // Day 8 owning gravitation weapon 1013 in slot 2, thrown at (60, 250).
        Play.Do(Start, "wait 6", "click " + Level + "Weapon/2", "wait 0.5", Throw(60, 250));
        Until(() => Zombies.Any(z => z.left || z.right), 2);
        // While pulled, the two zombies move at -0.5 and 2.5 instead of 1; this still holds 2.5
        // seconds later, and within another second both are back to 1.
        Assert.Equal(new[] { -0.5f, 2.5f }, Zombies.Select(z => z.speed).OrderBy(s => s));
        Play.Do("wait 2.5");
        Assert.Equal(new[] { -0.5f, 2.5f }, Zombies.Select(z => z.speed).OrderBy(s => s));
        Play.Do("wait 1");
        Assert.All(Zombies, z => Assert.Equal(1f, z.speed));
    }
}
