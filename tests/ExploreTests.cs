/*
 * These tests cover explore mode in GameScene. Stick input moves the Player, and BackTalking
 * returns the scene to the talking state. Rewarded videos pay coins only when finished and ready.
 * The control buttons are switched by name, and the wolf and tiger buttons are checked against the
 * Animal component. The Advertisement stub's static Result and NotReady settings choose each video
 * outcome, and the checks read the active flags of objects found through Host.
 */
using System.Linq;
using Example;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Explore mode, rewarded videos, control buttons, wolf and tiger controls.
/// </summary>
public class ExploreTests
{
    /// <summary>
    /// Only the object's own flag is checked, not whether its parents are active.
    /// </summary>
    static bool On(string name)
    {
        return Host.Find(name).activeSelf;
    }

    [Fact]
    public void WolfExploresWithTheStickAndGoesBackToTalking()
    {
        // The Wolf scene gets 2 s to settle before exploring. The stick is then held forward for 1
        // s.
        string look = Play.Start(true, "load GameScene Wolf", "wait 2", "call ExploreUI ExploreWorld", "stick 0 1", "wait 1", "look Player", "look Birds");
        Assert.False(On("MainPanel"));
        Assert.True(On("InControlPanel") && On("InControl"));
        Assert.True(Play.Get<PlayerAniController>("Player").isMove);
        Assert.True(Play.Get<Transform>("Player").position.z > 1.5f);
        Assert.Equal(PlayerPrefsKey.PlayerState.Control, PlayerPrefsKey.CurrentState);
        Assert.Contains("Animals Canine", look);
        // The search starts at the Birds section, so the volume check cannot match the Player's
        // output, which is printed first.
        Assert.Contains("volume 1", look.Substring(look.IndexOf("Birds")));

        look = Play.Run("call ExploreUI BackTalking", "look Player", "look Birds");
        Assert.True(On("MainPanel"));
        Assert.False(On("InControlPanel") || On("InControl"));
        Assert.False(Play.Get<PlayerMoveController>("Player").enabled);
        Assert.False(Play.Get<PlayerAniController>("Player").isMove);
        Assert.Equal(PlayerPrefsKey.PlayerState.Stand, PlayerPrefsKey.CurrentState);
        Assert.Contains("PlayerAnimator", look);
        Assert.Contains("playing enter", look);
        Assert.Contains("volume 0", look.Substring(look.IndexOf("Birds")));
        // The stick is still held at 0 1, yet the Player stays put, because the movement
        // controller was disabled by BackTalking.
        float z = Play.Get<Transform>("Player").position.z;
        Play.Run("wait 0.5");
        Assert.Equal(z, Play.Get<Transform>("Player").position.z);
    }

    [Fact]
    public void FinishedVideosPayAndCloseTheirPanel()
    {
        Play.Start(true, "call ExploreUI ShowVideoPanel", "call ExploreUI ShowUnlockClothPanel");
        Assert.True(On("VideoPanel") && On("UnlockClothPanel"));
        Play.Run("call ExploreUI WatchTv 0");
        // From the starting 200 coins, a finished video 0 pays 50.
        Assert.Equal(250, PlayerPrefsKey.GetGameCoins());
        Assert.False(On("VideoPanel"));
        Assert.Contains("Open!", Play.Run("look Box"));
        // Video 3 only closes the cloth panel and pays nothing.
        Play.Run("call ExploreUI WatchTv 3");
        Assert.False(On("UnlockClothPanel"));
        Assert.Equal(250, PlayerPrefsKey.GetGameCoins());
    }

    [Theory]
    [InlineData(ShowResult.Skipped, true)]
    [InlineData(ShowResult.Failed, true)]
    [InlineData(ShowResult.Finished, false)]
    public void UnfinishedOrUnreadyVideosGiveNothing(ShowResult result, bool ready)
    {
        Play.Start(true, "call ExploreUI ShowVideoPanel");
        Advertisement.Result = result;
        if (!ready)
        {
            // A ready state of false marks the rewarded placement as not ready. In that case even
            // a Finished result pays nothing.
            Advertisement.NotReady.Add("rewardedVideo");
        }
        Play.Run("call ExploreUI WatchTv 0");
        // The coins stay at the starting 200, and the panel stays open.
        Assert.Equal(200, PlayerPrefsKey.GetGameCoins());
        Assert.True(On("VideoPanel"));
        Assert.False(On("Box"));
    }

    [Fact]
    public void ControlButtonsFollowTheName()
    {
        Play.Start(true, "call ExploreUI ExploreWorld", "call ExploreUI ShowCurrentControlButton car");
        // The name "car" shows the car and speaker buttons and hides jump and sit.
        Assert.Equal(new[] { false, false, true, true }, new[] { "JumpButton", "SitButton", "CarButton", "SpeakerButton" }.Select(On));
        Play.Run("call ExploreUI ShowCurrentControlButton gift");
        Assert.Equal(new[] { true, true, false }, new[] { "JumpButton", "GiftButton", "CarButton" }.Select(On));
        Play.Run("call ExploreUI ShowCurrentControlButton");
        // With no name, only the jump button is shown.
        Assert.Equal(new[] { true, false, false }, new[] { "JumpButton", "GiftButton", "SpeakerButton" }.Select(On));
    }

    [Fact]
    public void WolfAndTigerButtonsReachTheAnimal()
    {
        Play.Start(true, "load GameScene Wolf", "call ExploreUI ExploreWorld", "call ExploreUI ButtonJumpClick", "call ExploreUI ButtonSleepClick", "call ExploreUI ButtonAttackClick");
        Animal wolf = Play.Get<Animal>("Player");
        Assert.Equal(new[] { 1, 6, -1, -1 }, new[] { wolf.jumps, wolf.action, wolf.attack, wolf.ActionID });
        // Each click moves the sprite to the next speed. After the third click the cycle is back
        // at speed 1.
        string speeds = Play.Run("call ExploreUI ButtonSpeedClick", "look SpeedButton", "call ExploreUI ButtonSpeedClick", "look SpeedButton", "call ExploreUI ButtonSpeedClick", "look SpeedButton");
        Assert.Contains("UISprite ButtonSpeed2", speeds);
        Assert.Contains("UISprite ButtonSpeed3", speeds);
        Assert.Equal(1, wolf.speed);
        Play.Run("call ExploreUI ShowEatButton", "call ExploreUI ButtonEatClick");
        Assert.True(On("EatButton") && wolf.action == 2);
        Play.Run("call ExploreUI HideEatButton");
        Assert.False(On("EatButton"));

        // Loading the Tiger scene replaces the Player, so the Animal is looked up again below.
        Play.Run("load GameScene Tiger", "call ExploreUI ButtonSpeedClick", "call ExploreUI ButtonHowlClick", "call ExploreUI ButtonSpeedClick");
        Animal tiger = Play.Get<Animal>("Player");
        Assert.True(tiger.speed == 1 && tiger.action == 1);
        Assert.Equal("ButtonSpeed1", Play.Get<UISprite>("SpeedButton").spriteName);

        Assert.Contains("Ad interstitial: Finished", Play.Run("call ExploreUI OutDoorScene"));
        // The operator bool is false for destroyed objects, so the old tiger is gone after the
        // scene change.
        Assert.False(tiger);
        Assert.Equal("GameScene", Engine.SceneName);
        // The AdsManager must exist exactly once after the scene changes, so reloading adds no
        // second copy.
        Assert.Single(Engine.Objects, o => o.name == "AdsManager");
    }
}
