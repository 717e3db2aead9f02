/*
 * Drives the puzzle menu and play screen with host commands and reads the results from "look"
 * output and components. The first test saves volumes, then restarts with fresh false so the same
 * data folder is loaded again. The play-screen theory steps through pause, peek, fail, reset and
 * finish for each picture and checks what the success panel shows. The last theory removes
 * AdsManager and expects exit to load the next scene without an ad.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The puzzle menu (UIDragMenu) and the play screen (UIPuzzleGame).
/// </summary>
public class PuzzleTests
{
    static bool Shown(string name)
    {
        // Reads activeSelf only, so a panel whose parent is hidden still counts as shown.
        return Host.Find(name).activeSelf;
    }

    [Fact]
    public void MenuKeepsVolumesAndEntersTheGame()
    {
        string look = Play.Start(true, "load PuzzleMenu", "call UIDragMenu ShowSettingPanel true",
            "set MusicSlider Slider.value 0", "set SoundSlider Slider.value 0.01", "look");
        // On the menu, the scene line ends with the banner.
        Assert.Matches(@"scene PuzzleMenu .* banner\n", look);
        Assert.Contains("Image MusicOff", look);
        Assert.Contains("Image SoundOff", look);
        // A sound volume of 0.01 still shows the SoundOff sprite.
        Assert.Contains("AudioSource idle volume 0.01", look);

        // fresh false keeps DataPath, so the saved slider values are what this start loads.
        Play.Start(false, "load PuzzleMenu");
        // The slider already holds 0, so the music is restored without a change event.
        Assert.Equal(0, Play.Get<AudioSource>("Music").volume);
        Assert.Equal("MusicOff", Play.Get<Image>("MusicButton").sprite.name);
        Assert.Equal(0.01f, Play.Get<Slider>("SoundSlider").value);
        Assert.Equal(0.01f, Play.Get<AudioSource>("Sound").volume);
        Assert.Equal("SoundOff", Play.Get<Image>("SoundButton").sprite.name);

        Play.Run("call UIDragMenu ShowSettingPanel true", "call UIDragMenu ShowSettingPanel false");
        Assert.False(Shown("SettingPanel"));
        // EnterGame 5 loads PuzzleGame without a banner and stores the picture "5" under
        // PuzzleTextureName.
        look = Play.Run("call UIDragMenu EnterGame 5", "look");
        Assert.Contains("scene PuzzleGame  time", look);
        Assert.DoesNotContain("banner", look);
        Assert.Equal("5", PlayerPrefs.GetString("PuzzleTextureName"));

        // Exiting the menu shows the stubbed interstitial, which ends Finished, and then loads
        // GameScene.
        look = Play.Run("load PuzzleMenu", "call UIDragMenu ExitGame", "look");
        Assert.Contains("Ad interstitial: Finished", look);
        Assert.Contains("scene GameScene", look);
    }

    /// <summary>
    /// Picture 5 has its own icon, name and store link. 99 gives Icon0, an empty name and the husky
    /// link.
    /// </summary>
    [Theory]
    [InlineData("5", "Icon2", "Talking Dogs", "talking.dogs")]
    [InlineData("99", "Icon0", "", "talking.husky")]
    public void PlayScreenPausesAndShowsThePicturesGame(string picture, string icon, string name, string link)
    {
        // Pausing stops time (timeScale 0) and shows the pause panel.
        Play.Start(true, "load PuzzleMenu", "call UIDragMenu EnterGame " + picture, "wait 0.02", "call UIPuzzleGame PauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        // ShowPeek restarts time and swaps the pause panel for the peek panel.
        Play.Run("call UIPuzzleGame ShowPeek");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        Assert.True(Shown("PeekPanel"));
        // ResetGame after a failure and a pause leaves all three panels hidden and time running.
        Play.Run("call UIPuzzleGame HidePeek", "call UIPuzzleGame GameFailed", "call UIPuzzleGame PauseGame", "call UIPuzzleGame ResetGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PeekPanel") || Shown("FailedPanel") || Shown("PausePanel"));
        Play.Run("call UIPuzzleGame PauseGame", "call UIPuzzleGame ResumeGame");
        Assert.Equal(1, Time.timeScale);

        // DownLoad prints an OpenURL line with the market link for the picture's app.
        string look = Play.Run("call UIPuzzleGame GameFinished", "look SuccessPanel", "look Sound", "look FireWorks", "call UIPuzzleGame DownLoad");
        Assert.Contains("Text \"" + name + "\"", look);
        Assert.Contains("Image " + icon + "\n", look);
        Assert.Contains("AudioSource playing victory", look);
        Assert.DoesNotContain("FireWorks (inactive)", look);
        Assert.Contains("OpenURL market://details?id=com.example." + link + "\n", look);

        // Exiting from a paused screen shows an ad, returns to the menu and puts the time scale
        // back to 1.
        look = Play.Run("call UIPuzzleGame PauseGame", "call UIPuzzleGame ExitGame", "look");
        Assert.Contains("Ad interstitial: Finished", look);
        Assert.Contains("scene PuzzleMenu  time", look);
        Assert.Contains("timeScale 1 ", look);
    }

    [Theory]
    [InlineData("PuzzleMenu", "UIDragMenu", "GameScene")]
    [InlineData("PuzzleGame", "UIPuzzleGame", "PuzzleMenu")]
    public void ExitWithoutAdsManagerLoadsStraight(string scene, string screen, string next)
    {
        Play.Start(true, "load " + scene);
        // With AdsManager gone, ExitGame must load the next scene itself.
        Object.Destroy(Host.Find("AdsManager"));
        string look = Play.Run("call " + screen + " ExitGame", "look");
        Assert.DoesNotContain("Ad interstitial", look);
        Assert.Contains("scene " + next + "  time", look);
    }
}
