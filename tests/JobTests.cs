using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the scenes that example/ builds, with the input lines a player gives it.
public class JobTests
{
    static T Find<T>() => Object.FindObjectOfType<T>();

    [Fact]
    public void TitleScreen()
    {
        Game.Start("Title");
        var hints = Find<GameStarter>().hints;
        Game.Play("0.2 click");
        Assert.True(hints.activeSelf);
        Assert.Equal("The ", Find<TextMeshPro>().text);
        Game.Play("0.2 escape");
        Assert.StartsWith("Sw", Find<TextMeshPro>().text);
        Game.Play("2");
        Assert.Equal("Sweep it up.", Find<TextMeshPro>().text);
        Game.Play("0.02 space");
        Game.Play("0.02 space");
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
    }
}
