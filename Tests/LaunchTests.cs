/*
 * Drives whole launches through Play and checks what the menu shows and what is saved afterwards:
 * table loading and main labels, the language taken from the UI culture, sound and music switches
 * that persist across a relaunch, offline earnings, returning from the background, clearing the
 * save, and recording the first touch. Each test boots on its own temporary save, waits three
 * seconds for loading to finish, then inspects scene objects by path and the SDK lines that Play
 * collects from the log.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void Launch_loads_the_tables_then_shows_main_with_coins_level_labels_purchases_and_music()
    {
        Play.Boot();
        string screen = Play.Do("wait 3", "screen");
        Assert.False(Play.At("Canvas/Loading").activeSelf);
        Assert.Equal(1f, Play.At("Canvas/Loading/Fill").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Contains("Canvas/Main/CoinBar/CoinBar/Text: 0", screen);
        Assert.Contains("Canvas/Main/Start/tip: <b>Day</b>", screen);
        Assert.Contains("Canvas/Main/Start/number: <b>1</b>", screen);
        Assert.Contains("Power:", screen);
        Assert.Equal("$0.99", Play.Text("Canvas/Main/Purchase/PurchaseList/Viewport/Content/Purchase(Clone)/Action/Price"));
        // The purchase rows are built at launch, so their price can be read, but the list itself
        // stays inactive until Purchase is pressed, which keeps it out of the screen dump.
        Assert.DoesNotContain("PurchaseList", screen);
        Assert.Equal("Offline Earnings", Play.Text("Canvas/OfflineMessageBox/PromptBox/Title"));
        Assert.True(AudioHolder.init.musicManager[1].isPlaying);
        Assert.Equal(3, ReadRecharge.init.Recharge.Count);
    }

    [Fact]
    public void Language_follows_the_system_language()
    {
        // The UI culture is put back in finally, so tests run after this one still see the
        // machine's language.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Play.Boot();
            Assert.Contains("Canvas/Main/Start/tip: <b>关卡</b>", Play.Do("wait 3", "screen"));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void Sound_and_music_switches_mute_swap_icons_and_survive_a_relaunch()
    {
        string save = Play.NewSave();
        Play.Boot(save);
        // Each click swaps a switch for its -off twin and mutes its audio; after a relaunch on the
        // same save music is still muted, and clicking Sound-off unmutes sound and stores 1.
        Play.Do("wait 3", "click Canvas/Main/Sound", "click Canvas/Main/Music", "wait 0.5");
        Assert.True(Play.At("Canvas/Main/Sound-off").activeSelf);
        Assert.False(Play.At("Canvas/Main/Sound").activeSelf);
        Assert.True(AudioHolder.init.soundManager[0].mute);
        Assert.True(AudioHolder.init.musicManager[1].mute);
        Play.Do("quit");

        Play.Boot(save);
        Play.Do("wait 3");
        Assert.True(Play.At("Canvas/Main/Music-off").activeSelf);
        Assert.True(AudioHolder.init.musicManager[0].mute);
        Play.Do("click Canvas/Main/Sound-off", "wait 0.5");
        Assert.False(AudioHolder.init.soundManager[0].mute);
        Assert.Equal(1, Data.init.GetSound());
    }

    [Fact]
    public void Offline_earnings_pay_a_minute_rate_from_two_minutes_up_to_the_income_time()
    {
        string save = Play.NewSave();
        Play.Boot(save);
        Play.Do("wait 3", "quit");
        // At 1.5 minutes away no offline prompt appears, since earnings start at two minutes.
        Play.Relaunch(save, 1.5);
        Assert.False(Play.At("Canvas/OfflineMessageBox").activeSelf);

        var level = ReadLevel.init.Level[0];
        Play.Relaunch(save, 10);
        // Ten minutes away pays nine minutes' worth, 9 × OfflineRevenue, shown on the prompt and
        // added to the coins by Claim; 100000 minutes is capped at IncomeTime minutes.
        Assert.Equal((9 * level.OfflineRevenue).ToString(), Play.Text("Canvas/OfflineMessageBox/PromptBox/Image/Coin"));
        Play.Do("click Canvas/OfflineMessageBox/PromptBox/Claim", "wait 2");
        Assert.Equal(9 * level.OfflineRevenue, Data.init.GetMoney());
        Assert.False(Play.At("Canvas/OfflineMessageBox").activeSelf);

        Play.Relaunch(save, 100000);
        Assert.Equal((level.IncomeTime * level.OfflineRevenue).ToString(), Play.Text("Canvas/OfflineMessageBox/PromptBox/Image/Coin"));
    }

    [Fact]
    public void Coming_back_from_the_background_pays_offline_earnings_on_the_menu_and_pauses_a_level()
    {
        Play.Boot();
        Play.Do("wait 3", "background");
        // Backdating the stored time by 125 seconds, just over two minutes, makes the prompt offer
        // 2 coins, which Claim adds to the coin bar.
        Data.init.SetDateTime(System.DateTime.Now.AddSeconds(-125));
        Play.Do("foreground");
        Assert.Equal("2", Play.Text("Canvas/OfflineMessageBox/PromptBox/Image/Coin"));
        Play.Do("click Canvas/OfflineMessageBox/PromptBox/Claim", "wait 2");
        Assert.Equal("2", Play.Text("Canvas/Main/CoinBar/CoinBar/Text"));

        // Inside a level, going to the background and back opens the pause page instead, and the
        // timer holds still until Continue.
        Play.Do("click Canvas/Main/Start", "wait 6", "background", "foreground");
        Assert.True(Play.At("Canvas/Level/PausePage").activeSelf);
        string timer = Play.Text("Canvas/Level/Timer");
        Play.Do("wait 2");
        Assert.Equal(timer, Play.Text("Canvas/Level/Timer"));
        Play.Do("click Canvas/Level/PausePage/Continue", "wait 2");
        Assert.NotEqual(timer, Play.Text("Canvas/Level/Timer"));
    }

    [Fact]
    public void Clear_deletes_the_save()
    {
        string save = Play.NewSave();
        Play.Boot(save);
        Play.Do("wait 3");
        Data.init.AddMoney(500);
        // Clear removes the saved keys at once, so a boot on the same file starts again at 0
        // coins.
        Play.Do("click Canvas/Main/Clear");
        Assert.False(PlayerPrefs.HasKey("Money"));
        Play.Boot(save);
        Assert.Contains("Canvas/Main/CoinBar/CoinBar/Text: 0", Play.Do("wait 3", "screen"));
    }

    [Fact]
    public void First_touch_is_recorded_once()
    {
        string save = Play.NewSave();
        Play.Boot(save);
        // Two drags in one session log FirsOperation once and store 1; after a relaunch on the
        // same save, a further drag logs nothing.
        Play.Do("wait 3", "drag 100 100 200 200 0.1", "drag 100 100 200 200 0.1");
        Assert.Single(Play.Log, l => l.Contains("LogEvent FirsOperation"));
        Assert.Equal(1, Data.init.GetFirstTouch());
        Play.Boot(save);
        Play.Do("wait 3", "drag 100 100 200 200 0.1");
        Assert.DoesNotContain(Play.Log, l => l.Contains("FirsOperation"));
    }
}
