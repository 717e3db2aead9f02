/*
 * These tests cover pairing two owned cats. Ownership is written as StateDog_ keys in PlayerPrefs.
 * Selections are driven through SendMessage-style "call" commands, and the tests read the slot
 * sprites and which objects are active. Play.Start(true) begins with fresh prefs, and
 * Play.Start(false) restarts while keeping them, which is how the pairing and the kitten are
 * checked across restarts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Cat pairing through the host, with owned cats in the saved prefs.
/// </summary>
public class CatPairingTests
{
    /// <summary>
    /// This reads activeSelf, so an item under a hidden parent still counts as shown.
    /// </summary>
    static bool Shown(string name) { return Play.Get<Transform>(name).gameObject.activeSelf; }

    static string Sprite(string name) { return Play.Get<UISprite>(name).spriteName; }

    /// <summary>
    /// The prefs are written after the fresh start but before the panel opens, so the panel lists
    /// exactly these cats. Cats 1 and 3 then fill the two slots.
    /// </summary>
    static void Owned(params int[] cats)
    {
        Play.Start(true);
        foreach (int cat in cats)
        {
            PlayerPrefs.SetInt("StateDog_" + cat, 1);
        }
        Play.Run("call CatCoupling ShowCouplingPanel", "call CatCoupling SelectCat 1", "call CatCoupling SelectCat 3");
    }

    [Fact]
    public void SelectionFillsTwoSlotsAndPairingSurvivesRestart()
    {
        Owned(1, 3, 5);
        Assert.Equal(new[] { false, true, false, true, true }, new[] { 0, 1, 2, 3, 5 }.Select(i => Shown("CatItem" + i)));
        // With both slots full, selecting 5 is ignored (Love5 stays off). Cancelling slot 0 then
        // empties it, which leaves ",Cat_3".
        string output = Play.Run("call CatCoupling SelectCat 5", "call CatCoupling CancelSelectCat 0");
        Assert.False(Shown("Love5"));
        Assert.Equal(",Cat_3", Sprite("Slot0") + "," + Sprite("Slot1"));
        Assert.False(Shown("CouplingButton"));
        // Cancelling slot 1 frees both slots. Cats 5 and 1 then fill slots 0 and 1 in the order
        // they are picked.
        output += Play.Run("call CatCoupling SelectCat 3", "call CatCoupling CancelSelectCat 1", "call CatCoupling SelectCat 5", "call CatCoupling SelectCat 1");
        Assert.Equal("Cat_5,Cat_1", Sprite("Slot0") + "," + Sprite("Slot1"));
        Assert.True(Shown("CouplingButton") && Shown("Love1") && !Shown("Love3"));
        Assert.DoesNotContain("Error", output);

        Play.Run("call CatCoupling SureCoupling", "call CatCoupling StartCoupling", "call CatCoupling CloseCoupling");
        // The next pairing time is about 12 hours ahead. The lower bound of 11.9 allows for the
        // time that passes during the test.
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("NextCouplingTime")) - DateTime.Now).TotalHours, 11.9, 12);
        string look = Play.Start(false, "call CatCoupling ShowCouplingPanel", "look CatCouplingPanel");
        Assert.Contains("UISprite Cat_5", look);
        Assert.Contains("UISprite Cat_1", look);
        Assert.Contains("UIProgressBar 0.09", look);
    }

    [Fact]
    public void KittenIsBornOncePairingTimeIsPast()
    {
        Owned(1, 3);
        Play.Run("call CatCoupling StartCoupling");
        // Moving the stored time an hour into the past makes the pairing due when the next start
        // opens the panel.
        PlayerPrefs.SetString("NextCouplingTime", DateTime.Now.AddHours(-1).ToString());
        Play.Start(false, "call CatCoupling ShowCouplingPanel");
        Assert.Equal("Cat_1,Cat_3,Cat_12", Sprite("BornCat0") + "," + Sprite("BornCat1") + "," + Sprite("BornKitten"));
        Assert.False(Shown("Kitten12"));
        Play.Run("call CatCoupling HideBornPanel");
        Assert.True(Shown("Kitten12") && !Shown("Kitten13") && Shown("MainPanel") && !Shown("KittenBornPanel"));
        Play.Run("call CatCoupling ShowCouplingPanel", "call CatCoupling SelectCat 1");
        Assert.Equal("Cat_1,", Sprite("Slot0") + "," + Sprite("Slot1"));
        Assert.False(Shown("CouplingButton"));
    }

    [Fact]
    public void TimeCrunchNeedsFourHundredCoins()
    {
        Owned(1, 3);
        Play.Run("call CatCoupling StartCoupling", "call CatCoupling TimeCrunch");
        Assert.True(Shown("VideoPanel") && !Shown("KittenBornPanel"));
        // The first TimeCrunch, with the starting 200 coins, only opens the video panel. With 250
        // more, the crunch costs 400, so 450 - 400 leaves 50.
        PlayerPrefsKey.AddGameCoins(250);
        Play.Run("call CatCoupling TimeCrunch");
        Assert.Equal(50, PlayerPrefsKey.GetGameCoins());
        Assert.Equal("Cat_12", Sprite("BornKitten"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsCoupling"));
        Assert.False(Shown("Slot0") || Shown("Slot1"));
    }
}
