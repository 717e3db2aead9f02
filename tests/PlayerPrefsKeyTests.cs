/*
 * Checks PlayerPrefsKey's static helpers against a newly started app. Each test calls Play.Start
 * first, so it gets a new data folder and coins and strength begin at their defaults.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// PlayerPrefsKey's coins, strength and pointer checks.
/// </summary>
public class PlayerPrefsKeyTests
{
    [Fact]
    public void CoinsStartAt200AndNeverGoBelowZero()
    {
        Play.Start();
        Assert.Equal(200, PlayerPrefsKey.GetGameCoins());
        // 200 − 150 leaves 50. The next −400 would give −350, but the balance floors at 0.
        PlayerPrefsKey.AddGameCoins(-150);
        Assert.Equal(50, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(-400);
        Assert.Equal(0, PlayerPrefsKey.GetGameCoins());
    }

    [Fact]
    public void StrengthCapsAt100AndItsTimeIsMonthAndSeconds()
    {
        Play.Start();
        Assert.Equal(100, PlayerPrefsKey.GetStrength());
        PlayerPrefsKey.SetStrengthValue(40);
        Assert.Equal(40, PlayerPrefsKey.GetStrength());
        // 150 is above the cap, so strength reads back as 100.
        PlayerPrefsKey.SetStrengthValue(150);
        Assert.Equal(100, PlayerPrefsKey.GetStrength());
        // Two days, one hour, zero minutes and five seconds: 2·86400 + 3600 + 5 = 176405.
        Assert.Equal(176405, PlayerPrefsKey.timeChangeToSecond(2, 1, 0, 5));
        System.DateTime now = System.DateTime.Now;
        PlayerPrefsKey.SetStrengthTime();
        // Stored as "month-seconds". The seconds part is compared with timeChangeToSecond of the
        // current time, allowing up to 2 s to pass.
        Assert.StartsWith(now.Month + "-", PlayerPrefsKey.getStrengthTime());
        int seconds = int.Parse(PlayerPrefsKey.getStrengthTime().Split('-')[1]);
        Assert.InRange(seconds - PlayerPrefsKey.timeChangeToSecond(now.Day, now.Hour, now.Minute, now.Second), 0, 2);
    }

    [Fact]
    public void PointerOverNguiWidgetOrJustAfterAPanelCloses()
    {
        Play.Start(true, "wait 0.6");
        // Places the pointer on ActionButton1's screen point, which counts as over the UI.
        Input.mousePosition = Camera.main.WorldToScreenPoint(Play.Get<Transform>("ActionButton1").position);
        Assert.True(PlayerPrefsKey.IsMouseOverUI);
        Input.mousePosition = Camera.main.WorldToScreenPoint(Play.Get<Transform>("Head").position);
        Assert.False(PlayerPrefsKey.IsMouseOverUI);
        Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
        // With MoreCloseTime set to now, the UGUI check is true even though the pointer is over
        // Head. After 0.6 s it is false again, so that window is shorter than 0.6 s.
        PlayerPrefsKey.MoreCloseTime = Time.time;
        Assert.True(PlayerPrefsKey.IsMouseOverUGUI);
        Play.Run("wait 0.6");
        Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
    }
}
