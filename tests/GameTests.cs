using System.IO;
using UnityEngine;
using Xunit;

// Each test plays the island built by the example, through the stand-in's frame loop.
public class GameTests
{
    private static Vector3 View { get { return Camera.main.transform.position; } }

    public GameTests()
    {
        Game.Start(1);
    }

    private static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Command(command);
        }
    }

    private static string Click(int x, int y)
    { // The middle of cell (x, y) in the first view.
        return $"click {1014 + 108 * x} {594 + 108 * y}";
    }

    private static string Cell(int x, int y)
    {
        return Game.map.GetTile(new Vector3Int(x, y, 0)).name;
    }

    [Fact]
    public void PlayLoadsTheIslandAndQuitEndsTheLoop()
    {
        Game.Run(new StringReader($"play\ncard 0\n{Click(0, 0)}\ndown D\nwait 1\n"));
        Assert.Equal("##", Cell(0, 0));
        Assert.True(View.x > 0f);
        var input = new StringReader("quit\nplay\n");
        Game.Run(input);
        Assert.False(Application.isPlaying);
        Assert.Equal("play", input.ReadToEnd().Trim());
    }
}
