/*
 * Plays a fetch round through the host's commands and checks scene objects after each timed step.
 * Throw brings each test to one point: the prologue waited out, the item panel hidden, the dog on
 * its field spot and the ball tapped. Play.Run keeps the same app running, so waits add up across
 * calls and each check sits at a known time after the throw. Dog and Ring look their objects up on
 * every use, so asserts always see the current Animator and tint.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The fetch game in GameScene: throw, catch, return, throw again, miss, walk back; Stop.
/// </summary>
public class FetchGameTests
{
    /// <summary>
    /// Found by name on each access, so a check after any wait reads the live Player animator.
    /// </summary>
    static Animator Dog { get { return Play.Get<Animator>("Player"); } }

    /// <summary>
    /// The tint is read from the material on every use. WholeRound expects pure red 4.1 s after the
    /// throw and mostly green 1.8 s after that.
    /// </summary>
    static Color Ring { get { return Play.Get<MeshRenderer>("Circle").material.GetColor("_TintColor"); } }

    /// <summary>
    /// Past the prologue, the item button sends the dog to its field and the ball is thrown.
    /// </summary>
    static void Throw()
    {
        // The 10 s wait clears the prologue, and the 3.6 s after the button gives the dog time to
        // reach its field spot before the ball is tapped.
        Play.Start(true, "wait 10", "tap BallButton", "wait 3.6");
        Assert.False(Play.Get<Transform>("ItemPanel").gameObject.activeSelf);
        Assert.Equal(new Vector3(2.5f, 0, 8), Play.Get<Transform>("Player").position);
        Play.Run("tap Ball");
    }

    [Fact]
    public void WholeRound()
    {
        Throw();
        // 3.1 s after the throw the dog has been told to jump and the ball has passed z 8 towards
        // it.
        Play.Run("wait 3.1");
        Assert.True(Dog.IsTriggered("Jump"));
        Assert.True(Play.Get<Transform>("Ball").position.z < 8);
        Play.Run("wait 1");
        Assert.True(Ring.r > 0.99f && Ring.g < 0.01f);
        Play.Run("wait 1.8");
        Assert.True(Ring.g > 0.9f);
        // Tapping the ball while the ring is green sends the dog running and hides the ring.
        Play.Run("tap Ball");
        Assert.True(Dog.GetBool("Run"));
        Assert.False(Play.Get<Transform>("Circle").gameObject.activeSelf);

        // Run returns what the wait printed, so the return to the idle spot can be read from the
        // text.
        string text = Play.Run("wait 6.5");
        Assert.Contains("MoveToIdlePos", text);
        Assert.False(Play.Get<Transform>("Ball").gameObject.activeSelf);
        Play.Run("wait 2");
        Assert.Equal(Vector3.zero, Play.Get<Transform>("Player").position);
        Assert.True(Dog.IsTriggered("Happy"));
        Assert.Equal("dogHappy", Play.Get<AudioSource>("Player").clip.name);
        Assert.True(Play.Get<Transform>("ItemPanel").gameObject.activeSelf);

        // After the miss, the next round's first tap is a plain throw on a fresh arc.
        Play.Run("tap BallButton", "wait 3.6", "tap Ball");
        // Run stays false: this tap throws rather than sending the dog, and half a second later
        // the ball is still high, above y 5.
        Assert.False(Dog.GetBool("Run"));
        Play.Run("wait 0.5");
        Assert.True(Play.Get<Transform>("Ball").position.y > 5);
    }

    [Fact]
    public void CountdownSendsTheDogBackAfter40Seconds()
    {
        // 39.5 s after the button the ball is still active, so the 40 s countdown has not yet
        // fired.
        Play.Start(true, "wait 10", "tap BallButton", "wait 39.5");
        Assert.True(Play.Get<Transform>("Ball").gameObject.activeSelf);
        // Both waits' output is joined, and splitting on the message gives one piece more than it
        // occurs, so the dog must be sent back exactly once across 3.5 s.
        string text = Play.Run("wait 1") + Play.Run("wait 2.5");
        Assert.Equal(1, text.Split("MoveToIdlePos").Length - 1);
        Assert.Equal(Vector3.zero, Play.Get<Transform>("Player").position);
        Assert.True(Dog.IsTriggered("Happy"));
        Assert.True(Play.Get<Transform>("ItemPanel").gameObject.activeSelf);
    }

    [Fact]
    public void StopEndsAtOnce()
    {
        Throw();
        // Stop is called one second into the throw, while the ball is still in play.
        Play.Run("wait 1", "call BallGame Stop");
        Assert.False(Play.Get<Transform>("Ball").gameObject.activeSelf);
        Assert.False(Dog.GetBool("Run"));
        Assert.True(Play.Get<Transform>("ItemPanel").gameObject.activeSelf);
    }
}
