/*
 * Checks that a Data component on an empty save becomes the shared Data.init and stores coins,
 * level completion flags and weapon upgrade records as its getters read them back. The assembly
 * attribute runs every test class one at a time, because they share static state such as
 * PlayerPrefs.FilePath and the Data.init singletons.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    [Fact]
    public void Data_keeps_coins_levels_and_upgrades_as_the_shop_reads_them()
    {
        // A fresh temporary file holding an empty JSON object keeps data saved by other tests out
        // of this one.
        PlayerPrefs.FilePath = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(PlayerPrefs.FilePath, "{}");
        Engine.Reset();
        var data = new GameObject("ScriptsHolder").AddComponent<Data>();
        Assert.Same(data, Data.init);

        data.AddMoney(120);
        data.TakeMoney(20);
        Assert.Equal(100, data.GetMoney());

        data.InitLevelList(new[] { 1, 2, 3 });
        // After UpdateLevelInfo marks day 2, only that day's first entry reads "true"; day 3 is
        // still "false".
        data.UpdateLevelInfo(2, 0);
        Assert.Equal("true", data.GetLevelInfo(2)[0]);
        Assert.Equal("false", data.GetLevelInfo(3)[0]);

        data.InitUpgradeList(new[] { 1001, 1002, 1003 });
        Assert.False(data.GetIsUpgrade(1002));
        data.WeaponUpgrade(1002, 3, 0, 0, 0);
        Assert.True(data.GetIsUpgrade(1002));
        Assert.Equal(3f, data.GetUpgradeInfo(1002)[0]);
        // An ID that is listed but never upgraded yields null, not a zeroed record.
        Assert.Null(data.GetUpgradeInfo(1003));
    }
}
