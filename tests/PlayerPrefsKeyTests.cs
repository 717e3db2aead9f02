using Xunit;

/// <summary>
/// Job 22: PlayerPrefsKey's coins, strength and pointer checks.
/// </summary>
public class PlayerPrefsKeyTests
{
    [Fact]
    public void CoinsStartAt200AndNeverGoBelowZero()
    {
        Play.Start();
        Assert.Equal(200, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(-150);
        Assert.Equal(50, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(-400);
        Assert.Equal(0, PlayerPrefsKey.GetGameCoins());
    }
}
