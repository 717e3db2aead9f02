using Xunit;

/// <summary>
/// The start: each scene loads through the host and shows its objects.
/// </summary>
public class SceneTests
{
    [Theory]
    [InlineData("GameScene", "Player")]
    [InlineData("OutDoor", "Ground")]
    [InlineData("CatOutDoor", "CatOutDoorUI")]
    [InlineData("PuzzleMenu", "UIDragMenu")]
    [InlineData("PuzzleGame", "UIPuzzleGame")]
    public void EachSceneLoads(string scene, string shown)
    {
        string look = Play.Start(true, "load " + scene, "look");
        Assert.Contains("scene " + scene, look);
        Assert.Contains("\n" + shown + " ", look);
        Assert.DoesNotContain("Error", look);
    }
}
