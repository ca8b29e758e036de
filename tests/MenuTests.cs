/*
 * Checks the Credit and Story menu scenes: how the credits scrollbar moves and stops, how many
 * story pages show for a given highscore, and that Back or Escape returns to Menu.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void CreditsScrollFromTheTopUntilAKeyAndShowTheHighscore()
    {
        Load("Credit", "Highscore=5");
        // One step runs the scene's start before the scrollbar is read at the top, 1.
        Do("");
        Assert.Equal(1, Get<Scrollbar>("Scrollbar").value);
        Assert.Equal("High score: 5", Get<Text>("HighScoreText").text);
        Do(" x25");
        // After 25 steps the bar has dropped only 0.02, and a key press freezes it.
        Assert.Equal(0.98f, Get<Scrollbar>("Scrollbar").value, 4);
        Do("Space");
        float stopped = Get<Scrollbar>("Scrollbar").value;
        Do(" x10");
        Assert.Equal(stopped, Get<Scrollbar>("Scrollbar").value);
        Do("click Back");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StoryShowsAsManyPagesAsTheHighscoreAndBackLoadsMenu()
    {
        Load("Story", "Highscore=3");
        // The count of enabled pages equals the highscore, here 3 of 8.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false }, Enumerable.Range(1, 8).Select(i => Get<Text>("Story" + i).enabled));
        Do("");
        Assert.Equal(1, Get<Scrollbar>("Scrollbar").value);
        Do("click Back");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StoryWithAHighscoreAboveEightShowsAllPagesAndEscapeLoadsMenu()
    {
        Load("Story", "Highscore=12");
        // Above eight, every page shows.
        Assert.All(Enumerable.Range(1, 8), i => Assert.True(Get<Text>("Story" + i).enabled));
        Do("Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
