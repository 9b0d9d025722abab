/*
 * Exercises the shop screens from the main menu: the two-tab upgrade panel, the weapon list with
 * its equip bar, coin purchases through the store SDK, and rewarded ads. Each test boots a fresh
 * save, grants coins or days directly through Data.init, clicks buttons by path, and reads back
 * both the labels and the saved upgrade and equip records.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Body1 is the first tab's upgrade panel; Items is the weapon list row prefix, completed with
    /// a weapon ID such as 1002.
    /// </summary>
    const string Body1 = "Canvas/Main/Shop/Body_1", Items = "Canvas/Shop/ShopItem/Viewport/Content/ShopItem-";

    [Fact]
    public void Upgrade_shop_raises_the_level_for_coins_greys_out_when_short_and_unlocks_the_next_weapon()
    {
        Play.Boot();
        Play.Do("wait 3");
        // At 0 coins the upgrade button is not interactable, so the click command returns that
        // message and does nothing.
        Assert.Equal("Canvas/Main/Shop/Body_1/Up/UpLevel_bt is not interactable", Play.Do("click " + Body1 + "/Up/UpLevel_bt"));

        Data.init.AddMoney(100);
        // Reopening tab 1 after adding coins refreshes it: the background takes the GreenFlush
        // material and the price is read off the button.
        Play.Do("click Canvas/Main/Shop/PropButton_1");
        Assert.Equal("UIFlow/GreenFlush", Play.At(Body1 + "/bg").GetComponent<Image>().material.name);
        int price = int.Parse(Play.Text(Body1 + "/Up/UpLevel_bt/Text"));
        // The upgrade charges that price, raises the level from 1 to 2 and shows Light.
        Play.Do("click " + Body1 + "/Up/UpLevel_bt");
        Assert.Equal(100 - price, Data.init.GetMoney());
        Assert.Equal("Lv.<color=#FBBE5E>2</color>", Play.Text(Body1 + "/Up/Level"));
        Assert.True(Play.At(Body1 + "/Up/Light").activeSelf);

        // Day 5 with 300 coins lets tab 1 unlock 1002, Venom Needle, for 300; it is recorded at 2
        // and equipped in equip slot 0.
        Data.init.SetCurrentLevel(5);
        Data.init.AddMoney(300);
        // Switching to tab 2 and back refreshes tab 1 with the new day and coins.
        Play.Do("click Canvas/Main/Shop/PropButton_2", "click Canvas/Main/Shop/PropButton_1");
        Assert.Equal("300", Play.Text(Body1 + "/Down/Unlock_bt/Text"));
        Play.Do("click " + Body1 + "/Down/Unlock_bt");
        Assert.Equal(2f, Data.init.GetUpgradeInfo(1002)[0]);
        Assert.Equal("1002", Data.init.GetEquipList(0)[1]);
        Assert.Equal("Venom Needle", Play.Text(Body1 + "/Down/Name"));

        // 150 coins unlock 1006, Heavy Rocket, on tab 2, equipped in equip slot 1.
        Data.init.AddMoney(150);
        Play.Do("click Canvas/Main/Shop/PropButton_2", "click Canvas/Main/Shop/Body_2/Down/Unlock_bt");
        Assert.True(Data.init.GetIsUpgrade(1006));
        Assert.Equal("1006", Data.init.GetEquipList(1)[1]);
        Assert.Equal("Heavy Rocket", Play.Text("Canvas/Main/Shop/Body_2/Down/Name"));

        const string body2 = "click Canvas/Main/Shop/Body_2";
        // Day 10: two upgrades on tab 2 and then an unlock leave 1007 at level 3.
        Data.init.SetCurrentLevel(10);
        Data.init.AddMoney(1000);
        Play.Do("click Canvas/Main/Shop/PropButton_1", "click Canvas/Main/Shop/PropButton_2", body2 + "/Up/UpLevel_bt", body2 + "/Up/UpLevel_bt",
            body2 + "/Down/Unlock_bt");
        Assert.Equal(3f, Data.init.GetUpgradeInfo(1007)[0]);
        Assert.Equal("Lv.<color=#FBBE5E>3</color>", Play.Text("Canvas/Main/Shop/Body_2/Up/Level"));

        // Day 25: three unlocks on tab 1 reach 1005, after which the Down panel hides since
        // nothing is left to unlock.
        Data.init.SetCurrentLevel(25);
        Data.init.AddMoney(6400);
        Play.Do("click Canvas/Main/Shop/PropButton_1");
        for (int i = 0; i < 3; i++) Play.Do("click " + Body1 + "/Down/Unlock_bt");
        Assert.Equal("1005", Data.init.GetEquipList(0)[1]);
        Assert.False(Play.At(Body1 + "/Down").activeSelf);
    }

    [Fact]
    public void Weapon_list_buys_upgrades_equips_and_removes()
    {
        Play.Boot();
        // Weapons hides Main; equipping 1002 before buying it shows Not purchase.
        Play.Do("wait 3", "click Canvas/Main/Weapons", "wait 0.5");
        Assert.False(Play.At("Canvas/Main").activeSelf);
        Play.Do("click " + Items + "1002/Bg/EquipButton");
        Assert.Equal("Not purchase", Play.Text("Canvas/Tips"));

        Data.init.AddMoney(5000);
        // The first Action buys 1002 for 300 and the second upgrades it for 40: 5000 − 300 − 40 =
        // 4660, recorded at 1.
        Play.Do("click " + Items + "1002/Action", "click " + Items + "1002/Action");
        Assert.Equal(5000 - 300 - 40, Data.init.GetMoney());
        Assert.Equal(1f, Data.init.GetUpgradeInfo(1002)[0]);
        // Equipping puts 1002 in equip slot 1 and disables its equip button.
        Play.Do("click " + Items + "1002/Bg/EquipButton", "wait 0.5");
        Assert.Equal("1002", Data.init.GetEquipList(1)[1]);
        Assert.False(Play.At(Items + "1002/Bg/EquipButton").GetComponent<Button>().interactable);

        // Buying and equipping 1003 fills equip slot 2, and 1004 then finds the bar full.
        foreach (var id in new[] { "1003", "1004" })
            Play.Do("click " + Items + id + "/Action", "click " + Items + id + "/Bg/EquipButton", "wait 0.5");
        Assert.Equal("1003", Data.init.GetEquipList(2)[1]);
        Assert.Equal("Weapon bar is full", Play.Text("Canvas/Tips"));

        // X on Equip2 sets equip slot 1 to "0" and enables 1002's button again; X on Equip3 sets
        // slot 0's first entry to "false".
        Play.Do("click Canvas/Shop/EquippedWeapon/Equip2/X", "wait 0.5");
        Assert.Equal("0", Data.init.GetEquipList(1)[1]);
        Assert.True(Play.At(Items + "1002/Bg/EquipButton").GetComponent<Button>().interactable);
        Play.Do("click Canvas/Shop/EquippedWeapon/Equip3/X", "wait 0.5");
        Assert.Equal("false", Data.init.GetEquipList(0)[0]);

        // At 10 coins the next 1002 upgrade costs 46, so the tip asks for 36 more.
        Data.init.SetMoney(10);
        Play.Do("click " + Items + "1002/Action");
        Assert.Equal("Not enough money - Still need 36", Play.Text("Canvas/Tips"));

        // With 10030 coins and a refresh, a purchase leaves the main coin bar equal to the saved
        // total.
        Data.init.SetMoney(10030);
        UIManager.init.RefreshMoney();
        Play.Do("wait 2", "click " + Items + "1002/Action", "wait 2");
        Assert.Equal(Data.init.GetMoney().ToString(), Play.Text("Canvas/Main/CoinBar/CoinBar/Text"));
    }

    [Fact]
    public void Buying_coins_pays_the_current_day_gold_only_when_the_store_answers_paid()
    {
        // buy clicks the first product's Action button.
        const string list = "Canvas/Main/Purchase/PurchaseList", buy = "click " + list + "/Viewport/Content/Purchase(Clone)/Action";
        Play.Boot();
        Play.Do("wait 3");
        Assert.False(Play.At(list).activeSelf);
        // The SDK answers -1 by default, so nothing is paid and the ad-loading overlay is closed
        // again.
        Play.Do("click Canvas/Main/Purchase", "wait 0.5", buy, "wait 1");
        Assert.Equal(0, Data.init.GetMoney());
        Assert.False(Play.At("Canvas/ADLoading").activeSelf);
        Assert.Contains("[SDK] BuyProductID 1 -> -1", Play.Log);

        // After winning day 1 for 50 coins, the product offers day 2's gold, 550.
        Play.Do(Play.WinDayOne);
        Play.Do("click Canvas/Level/Settlement/Home_Settlement", "wait 1", "click Canvas/Main/Purchase", "wait 0.5");
        Assert.Equal("550", Play.Text(list + "/Viewport/Content/Purchase(Clone)/Bg/Info/Harm/Num"));
        try
        {
            // purchaseCode 1 makes the store answer paid, adding 50 + the second level's
            // RechargeGold[0]; finally restores -1 for later tests.
            SDKFuc.instance.purchaseCode = 1;
            Play.Do(buy, "wait 1");
        }
        finally { SDKFuc.instance.purchaseCode = -1; }
        Assert.Equal(50 + ReadLevel.init.Level[1].RechargeGold[0], Data.init.GetMoney());
        Assert.Equal("Purchase successful!", Play.Text("Canvas/Tips"));
    }

    [Fact]
    public void Rewarded_ads_pay_the_permanent_reward_and_triple_the_offline_reward()
    {
        string save = Play.NewSave();
        Play.Boot(save);
        Play.Do("wait 3", "click Canvas/Main/AD", "wait 0.5");
        // The AD prompt offers day 1's PermanentAD; Watch pays it, shows Success and logs
        // FBAdsShowSuccess.
        int reward = ReadLevel.init.Level[0].PermanentAD;
        Assert.Equal(reward.ToString(), Play.Text("Canvas/ADMessageBox/PromptBox/Image/Coin"));
        Play.Do("click Canvas/ADMessageBox/PromptBox/Watch", "wait 1");
        Assert.Equal(reward, Data.init.GetMoney());
        Assert.True(Play.At("Canvas/ADMessageBox/PromptBox/Success").activeSelf);
        Assert.Contains(Play.Log, l => l.Contains("LogEvent FBAdsShowSuccess"));

        Play.Do("quit");
        Play.Relaunch(save, 10);
        // Triple pays three times the ten-minute offline reward, 3 × 9 × OfflineRevenue, on top of
        // the ad reward.
        Play.Do("click Canvas/OfflineMessageBox/PromptBox/Triple", "wait 1");
        Assert.Equal(reward + 3 * 9 * ReadLevel.init.Level[0].OfflineRevenue, Data.init.GetMoney());
        Assert.False(Play.At("Canvas/OfflineMessageBox").activeSelf);
    }
}
