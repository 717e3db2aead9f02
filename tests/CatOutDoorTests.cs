/*
 * These tests drive the CatOutDoor scene through Play's command strings ("stick", "wait", "call",
 * "look" and "set"). They check world positions, animator triggers, the forces on props, playing
 * sounds, and the scene switch back to GameScene. Play.Run returns the text output of its
 * commands, and the assertions search that text.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The outdoor cat scene: the saved cat spawned and steered, its jump, the props it pushes.
/// </summary>
public class CatOutDoorTests
{
    [Fact]
    public void SavedCatWalksTurnsAndGoesBack()
    {
        Play.Start(true, "stick 0 0");
        // The saved cat index is set after the start but before the load, so the scene spawns
        // Cat1. The tests that set no index look up Cat0 instead.
        PlayerPrefs.SetInt("CurrentDog", 1);
        string look = Play.Run("load CatOutDoor", "look");
        Assert.Contains("banner", look);
        Assert.Contains("follow Cat1 look CameraFollow animated Cat1", look);
        Transform cat = Play.Get<Transform>("Cat1");
        // 51 frames of 0.02 s at MoveSpeed 3, then back at half speed.
        Play.Run("stick 0 1", "wait 1");
        Assert.Equal(3.06f, cat.position.z, 3);
        look = Play.Run("stick 0 -1", "wait 1", "look Cat1");
        // The cat goes back at half the forward speed. Over 51 frames of 0.02 s at speed 1.5, it
        // covers 1.53, so z falls from 3.06 to 1.53.
        Assert.Equal(1.53f, cat.position.z, 3);
        Assert.Contains("MoveBack=True MoveSpeed=-1", look);
        look = Play.Run("stick -1 0", "look Cat1");
        Assert.Contains("MoveBack=False MoveSpeed=1", look);
        Assert.Equal(360 - 1.2566f, cat.eulerAngles.y, 2);
        Play.Run("call Cat1 Agent", "stick 0 1", "wait 0.5");
        // In Agent mode the stick input does not move the cat, so z stays at 1.53 even with the
        // stick held forward.
        Assert.Equal(1.53f, cat.position.z, 3);
        look = Play.Run("call Cat1 StopAgent", "call Cat1 Scratching", "look Cat1");
        // After StopAgent, the stick, which is still at 0 1, moves the cat forward again.
        Assert.True(cat.position.z > 1.53f);
        Assert.Contains("Scratch=True", look);
        // At half time scale, 50 frames of 0.01 s.
        Time.timeScale = 0.5f;
        float z = cat.position.z;
        Play.Run("wait 1");
        // The forward speed of 3 over 50 frames of 0.01 s gives 1.5. Time.timeScale is static, so
        // it is set back to 1 before the later steps.
        Assert.Equal(z + 1.5f, cat.position.z, 3);
        Time.timeScale = 1;
        look = Play.Run("stick 0 0", "call CatOutDoorUI BackGameScene", "look");
        Assert.Contains("Ad interstitial: Finished", look);
        Assert.Contains("scene GameScene", look);
        Assert.DoesNotContain("banner", look);
    }

    [Fact]
    public void JumpRisesFallsAndLands()
    {
        Play.Start(true, "stick 0 0", "load CatOutDoor");
        CatMoveController cat = Play.Get<CatMoveController>("Cat0");
        Animator anim = Play.Get<Animator>("Cat0");
        Assert.True(cat.IsCanJump());
        // The second Jump comes 0.4 s into the first one, while the cat is in the air, so it is
        // refused.
        string look = Play.Run("call CatOutDoorUI Jump", "wait 0.4", "call CatOutDoorUI Jump", "look Cat0");
        Assert.Contains("Jump! MoveBack", look);
        Assert.Contains("playing catJump", look);
        Assert.False(cat.IsCanJump());
        Play.Run("wait 0.2");
        Assert.True(anim.IsTriggered("JumpFall"));
        Assert.False(anim.IsTriggered("JumpLand"));
        // The jump refused mid-air does not keep it up: it lands within 1.2 s.
        Play.Run("wait 0.6");
        Assert.True(anim.IsTriggered("JumpLand"));
        Assert.Equal(0, cat.transform.position.y);
        Assert.True(cat.IsCanJump());
        // The "8" argument reaches Jump as text. SendMessage converts it to the parameter's type
        // with invariant culture.
        Play.Run("call Cat0 Jump 8");
        Assert.Equal(8, cat.JumpSpeed);
        Assert.True(cat.transform.position.y > 0.3f);
    }

    [Theory]
    [InlineData("pen", -4, 500, "BallAudio")]
    [InlineData("LightMove", -2, 300, "BallAudio")]
    [InlineData("Stand_B", 0, 50, "Stand_B")]
    [InlineData("Col_Table", 2, 300, null)]
    [InlineData("Basket", 4, 100, "BallAudio")]
    public void PropsArePushedByName(string prop, int x, float force, string sound)
    {
        Play.Start(true, "stick 0 0", "load CatOutDoor");
        // The cat is placed at the prop's x and at z 2.5. One frame of half-forward stick then
        // bumps the cat into the prop, and the stick is released straight after.
        Play.Run("set Cat0 Transform.localPosition " + x + ",0,2.5", "stick 0 0.5", "stick 0 0");
        Assert.Equal(new Vector3(0, 0, force).ToString(), Play.Get<Rigidbody>(prop).force.ToString());
        // A null sound means that contact should play no audio, so the test checks that BallAudio
        // stays silent.
        Assert.Equal(sound != null, Play.Get<AudioSource>(sound ?? "BallAudio").isPlaying);
    }

    [Fact]
    public void GlassShatters()
    {
        string look = Play.Start(true, "stick 0 0", "load CatOutDoor", "set Cat0 Transform.localPosition 0,0,-2.3", "stick 0 -1", "wait 0.1", "stick 0 0", "look Vase_Glass");
        Assert.Contains("Collider off", look);
        Assert.Contains("playing glassBreak", look);
        Assert.Contains("FracturedObject shattered", look);
    }
}
