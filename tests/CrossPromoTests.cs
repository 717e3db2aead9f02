/*
 * These tests run the cross promotion against a local promo server, and later against a file: URI
 * directory that stands in for the server. They check the cache files written to Play.DataPath,
 * which game each show advances to, the hours throttle, and the version rule for replacing the
 * cache. The PromoServer setting is static, so the test that changes it restores it in a finally
 * block.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using Velnotia.CrossPromo;
using Xunit;

/// <summary>
/// The cross promotion against the promo server, and its Utils.
/// </summary>
public class CrossPromoTests
{
    [Fact]
    public void FirstStartDownloadsAndShowsTheFirstGame()
    {
        Play.PromoServer();
        string text = Play.Start(true, "wait 1", "look CrossPromo", "call CrossPromo ShowPromoWindow", "look PromoImage", "tap PlayBtn", "tap OkBtn");
        Assert.True(File.Exists(Path.Combine(Play.DataPath, "adsFull.json")));
        Assert.True(File.Exists(Path.Combine(Play.DataPath, "husky.png")));
        Assert.Contains("  PromoButton pos", text);
        Assert.Contains("Image sprite 128x128", text);
        // Splitting on the URL and subtracting one counts its occurrences. The two taps open the
        // same store link twice.
        Assert.Equal(2, text.Split("OpenURL market://details?id=com.example.talking.husky").Length - 1);
    }

    [Fact]
    public void EachShowMovesOnThrottledByHoursAndWraps()
    {
        Play.PromoServer();
        string text = Play.Start(true, "wait 1", "call CrossPromo ShowPromoWindow", "call CrossPromo UpdatePromoSprite", "look PromoButton", "wait 1", "look PromoButton", "call CrossPromo ShowPromoWindow", "tap PlayBtn");
        Assert.Contains("PromoButton (inactive)", text);
        Assert.Contains("OpenURL market://details?id=com.example.talking.koala", text);
        // The stored index has advanced to 2 after the shows in this run.
        Assert.Equal(2, PlayerPrefs.GetInt("AdsFullIndex"));

        text = Play.Start(false, "wait 1", "look PromoButton");
        Assert.Contains("No show time", text);
        Assert.Contains("PromoButton (inactive)", text);

        // The last show time is stored as a tick count in text form. Three hours back is enough
        // for the next show, and the index wraps from 2 to 0 (wolf).
        PlayerPrefs.SetString("AdsLastShowed", DateTime.Now.AddHours(-3).Ticks.ToString());
        text = Play.Start(false, "wait 1", "call CrossPromo ShowPromoWindow", "tap PlayBtn");
        Assert.Contains("already have adsFull.json", text);
        Assert.Contains("OpenURL market://details?id=com.example.talking.wolf", text);
        Assert.Equal(0, PlayerPrefs.GetInt("AdsFullIndex"));
    }

    [Fact]
    public void OnlyAHigherVersionReplacesTheCacheAndNoServerNoButton()
    {
        Play.PromoServer();
        Play.Start(true, "wait 1");
        // A unique temporary directory acts as the server. It holds a copy of the cached JSON with
        // Version raised from 1 to 2 and every "husky" renamed to "cat".
        string dir = Path.Combine(Path.GetTempPath(), "petgame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "image"));
        File.WriteAllBytes(Path.Combine(dir, "image", "cat.png"), File.ReadAllBytes(Path.Combine(Play.DataPath, "husky.png")));
        File.WriteAllText(Path.Combine(dir, "adsFull.json"), File.ReadAllText(Path.Combine(Play.DataPath, "adsFull.json")).Replace("\"Version\": 1", "\"Version\": 2").Replace("husky", "cat"));
        string server = Scenes.PromoServer;
        try
        {
            // The trailing slash makes the file URI name the directory itself, so relative file
            // names resolve inside it rather than replacing its last segment.
            Scenes.PromoServer = new Uri(dir + "/").AbsoluteUri;
            // Zero stands for the earliest day, so the stored update day is long past and the
            // start fetches the list again.
            PlayerPrefs.SetInt("UpdateAdsFullTime", 0);
            string text = Play.Start(false, "wait 1", "look PromoButton");
            Assert.False(File.Exists(Path.Combine(Play.DataPath, "husky.png")));
            Assert.True(File.Exists(Path.Combine(Play.DataPath, "cat.png")));
            Assert.Contains("\"Version\": 2", File.ReadAllText(Path.Combine(Play.DataPath, "adsFull.json")));
            Assert.Contains("PromoButton pos", text);

            // Written on the last day of last year.
            PlayerPrefs.SetInt("UpdateAdsFullTime", (new DateTime(DateTime.Today.Year - 1, 12, 31) - DateTime.MinValue).Days);
            text = Play.Start(false, "wait 1");
            Assert.Contains("Downloaded version is not new", text);
            Assert.True(File.Exists(Path.Combine(Play.DataPath, "cat.png")));

            File.Delete(Path.Combine(dir, "image", "cat.png"));
            // A fresh start downloads again, but the image is gone, so the button stays hidden.
            text = Play.Start(true, "wait 1", "look PromoButton");
            Assert.Contains("Failded to load image", text);
            Assert.Contains("PromoButton (inactive)", text);

            // This address is expected to fail, so a fresh start caches nothing and shows no
            // button.
            Scenes.PromoServer = "http://127.0.0.1:1/";
            text = Play.Start(true, "wait 1", "look PromoButton");
            Assert.Contains("PromoButton (inactive)", text);
            Assert.False(File.Exists(Path.Combine(Play.DataPath, "adsFull.json")));
        }
        finally
        {
            Scenes.PromoServer = server;
        }
    }

    [Fact]
    public void UtilsColoursAndPathGuard()
    {
        Play.Start();
        // In "#FF8000", 0x80 / 255 = 0.502, and the missing alpha gives 1. In "0x00FF0080", the
        // fourth byte is the alpha: 0x80 gives 0.502.
        Assert.Equal("RGBA(1.000, 0.502, 0.000, 1.000)", Utils.HexStrToColor("#FF8000").ToString());
        Assert.Equal("RGBA(0.000, 1.000, 0.000, 0.502)", Utils.HexStrToColor("0x00FF0080").ToString());
        // A relative path that climbs out with ".." is rejected, while a plain name resolves
        // inside Play.DataPath.
        Assert.Throws<ArgumentException>(() => Utils.GetImagePath("../x.png"));
        Assert.Equal(Path.Combine(Play.DataPath, "x.png"), Utils.GetImagePath("x.png"));
        Assert.Null(Utils.GetPromoSprite("x.png"));
    }
}
