/*
 * Checks the rating prompt after a victory. WinLevel relaunches a save at a given day with given
 * upgrades, starts the level and calls Success directly. Day 15 opens the prompt, Back or Sure
 * close it and Sure logs Comment; day 14, or day 15 with 1010 upgraded, opens nothing.
 */
using UnityEngine;
using Xunit;

public class RateTests
{
    static void WinLevel(int level, params int[] upgraded)
    {
        Play.Save(level, upgraded);
        Play.Do("click Canvas/Main/Start", "wait 6");
        UIManager.init.Success();
    }

    [Fact]
    public void Rate_prompt_opens_after_a_victory_on_a_multiple_of_15_unless_1006_1010_or_1014_was_upgraded()
    {
        WinLevel(15);
        Assert.True(Play.At("Canvas/Commont").activeSelf);
        Play.Do("click Canvas/Commont/Back");
        Assert.False(Play.At("Canvas/Commont").activeSelf);

        WinLevel(15);
        Play.Do("click Canvas/Commont/Sure");
        Assert.False(Play.At("Canvas/Commont").activeSelf);
        Assert.Contains("[SDK] Comment", Play.Log);

        WinLevel(14);
        Assert.False(Play.At("Canvas/Commont").activeSelf);
        WinLevel(15, 1010);
        Assert.False(Play.At("Canvas/Commont").activeSelf);
    }
}
