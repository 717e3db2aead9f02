/*
 * Plays the pet scenes through host commands and checks "look" output, MoveComplete codes and
 * Animator values. Codes subscribes at the moment it is called, so it records only codes raised by
 * later commands, and the list keeps filling over later Runs. Press calls ClickAniButton on
 * Player, with the button number added to its end. Has checks that every given part occurs
 * somewhere in the text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The talking pet, played through the host.
/// </summary>
public class TalkingPetTests
{
    const string Press = "call Player ClickAniButton ";

    static List<int> Codes()
    {
        List<int> codes = new List<int>();
        // The handler stays attached for the rest of the test, adding each code to the list this
        // call returns.
        Play.Get<PlayerAniController>("Player").MoveComplete += (s, e) => codes.Add(e);
        return codes;
    }

    static void Has(string text, params string[] parts)
    {
        foreach (string part in parts)
        {
            Assert.Contains(part, text);
        }
    }

    [Fact]
    public void Entry()
    {
        // The start output has the entry message and the enter clip. After 3 s the companion
        // stands at (1.5, 0, 0.5).
        Has(Play.Start(true, "look Player", "wait 3", "look Companion"), "EnterGame!", "playing enter", "Companion pos (1.50, 0.00, 0.50)");
        // Re-entering with CurrentScene set to KitchenRoom leaves the idle clip on the Player's
        // AudioSource.
        Has(Play.Run("set Player PlayerAniController.CurrentScene KitchenRoom", "call Player EnterScreen", "look Player"), "AudioSource idle");
    }

    [Fact]
    public void Touches()
    {
        Play.Start(true, "wait 3");
        List<int> codes = Codes();
        // The feet taps report TouchType 4 and play touchFeet2.
        Has(Play.Run("tap Head", "tap Belly", "tap LeftFeet", "tap RightFeet", "look Player"), "EnterTouch! TouchType=4", "playing touchFeet2");
        // A swipe from the widget ActionButton1, and a tap just after a panel closes.
        Play.Run("touch 140 582 140 300", "call CrossPromo UpdatePromoSprite", "tap Head");
        // Exactly four codes are expected, 6 to 9, although the swipe and the later tap came after
        // the four taps.
        Assert.Equal(new[] { 6, 7, 8, 9 }, codes);
    }

    [Fact]
    public void Swipes()
    {
        Play.Start(true, "load GameScene Cat", "wait 3");
        List<int> codes = Codes();
        // A 240-pixel swipe to the left turns the pet to about 180 degrees within 2 s.
        Play.Run("touch 640 100 400 100", "wait 2");
        Assert.InRange(Play.Get<Transform>("Player").localEulerAngles.y, 175, 185);
        Play.Run("touch 640 100 900 100", "touch 640 100 640 300", "touch 640 100 700 150");
        // Four swipes have been made since subscribing, and exactly three codes are expected, 10,
        // 11 and 12 in that order.
        Assert.Equal(new[] { 10, 11, 12 }, codes);
    }

    [Fact]
    public void GroundTap()
    {
        // A ground tap in OutDoor plays the click circle at the hit point, and the pet has walked
        // there 2 s later.
        Has(Play.Start(true, "load OutDoor", "wait 3", "touch 900 200", "look ClickCircle", "wait 2", "look Player"), "played 1 at (2.60, 0.10, -0.69)", "Player pos (2.60, 0.00, -0.69)");
        // Pressing button 2 during a walk puts the pet back at the origin with Move false.
        Has(Play.Run("touch 900 300", "wait 0.5", Press + "2", "wait 1", "look Player"), "Player pos (0.00, 0.00, 0.00)", "Move=False");
        // The same tap with Tiger leaves the click circle's played value at 0.
        Has(Play.Start(true, "load OutDoor Tiger", "wait 3", "touch 900 200", "look ClickCircle"), "played 0");
    }

    [Fact]
    public void ActionButtonsAndAds()
    {
        Play.Start(true, "wait 3");
        List<int> codes = Codes();
        Has(Play.Run(Press + "2", "look Player"), "ActionType=2 EnterAction!", "playing action2");
        string[] three = Enumerable.Repeat(Press + 5, 3).ToArray();
        // Two presses show one interstitial. With the interstitial not ready, three presses show a
        // video. With neither ready, six presses print nothing.
        Assert.Equal("Ad interstitial: Finished\n", Play.Run(three[0], three[0]));
        Advertisement.NotReady.Add("interstitial");
        Assert.Equal("Ad video: Finished\n", Play.Run(three));
        Advertisement.NotReady.Add("video");
        Assert.Equal("", Play.Run(three.Concat(three).ToArray()));
        // 2 + 3 + 6 presses of button 5 plus one of button 2 make 12 codes: each press raises one,
        // whether or not an ad shows.
        Assert.Equal(12, codes.Count);
        Advertisement.NotReady.Clear();
        // The limit grows 4, 5, 6, 8 ... 20, then ads stop.
        Assert.Equal(9, Regex.Matches(Play.Run(Enumerable.Repeat(three[0], 300).ToArray()), "Ad ").Count);
        // Button 11 reports ActionType 5 but raises code 11.
        Has(Play.Run(Press + "11", "look Player"), "ActionType=5 ");
        Assert.Equal(11, codes.Last());
    }

    [Fact]
    public void EyesAndSleep()
    {
        string look = Play.Start(true, "load GameScene Koala", "call Player EyeClose", "look Player", "call Player EyeOpen",
            "call Player EnterSleep 4", "wait 0.1", "look Player", "wait 0.4", "look Player", "call Player ExitSleep 4", "wait 0.1", "look Player");
        // Blend shape 4 reads 100 with the eyes closed, 30 at 0.1 s into sleep, 100 at 0.5 s, and
        // 70 at 0.1 s after ExitSleep.
        Assert.Equal(new[] { "100", "30", "100", "70" }, Regex.Matches(look, "BlendShapes 4=(\\d+)").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void Speech()
    {
        Play.Start(true);
        PlayerAniController pet = Play.Get<PlayerAniController>("Player");
        // Speech is off right after the start, on after 2 s, and off again while the state tag is
        // BigAction.
        Assert.False(pet.IsCanSpeak());
        Play.Run("wait 2");
        Assert.True(pet.IsCanSpeak());
        Play.Run("set Player Animator.stateTag BigAction");
        Assert.False(pet.IsCanSpeak());
        Has(Play.Run("call Player SetSpeakState true", "call Player SetListenState true", "look Player"), "Listen=True Speak=True");
    }

    [Fact]
    public void KidsWallAndWolfControllers()
    {
        // In GameScene the Kids pet faces 180 on y. In OutDoor it stands at the origin with no
        // rotation.
        Has(Play.Start(true, "load GameScene Kids", "look Player"), "rot (0.00, 180.00, 0.00)");
        Has(Play.Start(true, "load OutDoor Kids", "look Player"), "Player pos (0.00, 0.00, 0.00) rot (0.00, 0.00, 0.00)");
        // Exploring switches the Wolf to the Animals Canine controller with only Y position and
        // rotation frozen. Going back to talking restores PlayerAnimator and freezes everything.
        Has(Play.Start(true, "load GameScene Wolf", "call Player PlayerExploreWorld", "look Player"), "Animals Canine", "FreezePositionY, FreezeRotation");
        Has(Play.Run("call Player PlayerBackTalking", "look Player"), "PlayerAnimator", "FreezeAll");
    }

    [Fact]
    public void IdleCycle()
    {
        // Under BigAction, 6 s after button 5 IDInt is still 0. 5.1 s under Idle picks a value
        // from 1 to 3.
        Play.Start(true, "wait 3", "set Player Animator.stateTag BigAction", Press + 5, "wait 6");
        Animator animator = Play.Get<Animator>("Player");
        Assert.Equal(0, animator.GetInteger("IDInt"));
        Play.Run("set Player Animator.stateTag Idle", "wait 5.1");
        Assert.InRange(animator.GetInteger("IDInt"), 1, 3);
        // While the pet is speaking with the Talk tag, the talk state still holds after 6 s.
        Play.Run("call Player SetSpeakState true", "set Player Animator.state talk", "set Player Animator.stateTag Talk", "wait 6");
        Assert.Equal("talk", animator.state);
    }

    [Fact]
    public void Props()
    {
        // Button 2 shows the bone, moves the camera to (2, 2, −3) and plays boneBark.
        Has(Play.Start(true, "wait 3", Press + "2", "look BoneProp", "wait 1.5", "look Main Camera", "look Player"),
            "  Bone pos", "Main Camera pos (2.00, 2.00, -3.00)", "playing boneBark");
        // 2.1 s later the bone is hidden. Button 3 then puts the hat prop at the origin with its
        // hat shown.
        Has(Play.Run("wait 2.1", "look BoneProp", Press + "3", "wait 0.5", "look HatProp"), "Bone (inactive)", "HatProp pos (0.00, 0.00, 0.00)", "  Hat pos");
        // The first run ended on the camera's return: its MoveTime timer does not cut this one short.
        Has(Play.Run(Press + "2", "wait 2.5", "look BoneProp"), "  Bone pos");
        // EnterScreen hides the bone at once and puts the camera back at (0, 4, −7).
        Has(Play.Run("call Player EnterScreen", "look BoneProp", "look Main Camera"),
            "Bone (inactive)", "Main Camera pos (0.00, 4.00, -7.00)");
    }
}
