/*
 * Each test drives the game only through Game.Command strings, Game.Screen text and a few direct
 * PlayerManager calls, then checks the tile names, camera position and UI text. The constructor
 * rebuilds the island before every test, so no test sees another's state. Click turns a cell into
 * screen pixels for the starting camera, and Wait turns a frame count into a wait command. Frame
 * counts are exact because every frame is 0.02 s of game time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the island built by the example, through the stand-in's frame loop.
public class GameTests
{
    private static PlayerManager Player { get { return Game.player; } }

    private static Vector3 View { get { return Camera.main.transform.position; } }

    /// <summary>
    /// xUnit creates a new instance for each test, so Start(1) loads a fresh island, skipping the
    /// menu, before every test.
    /// </summary>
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

    /// <summary>
    /// At size 5 the 1080-pixel height spans 10 units, so 108 pixels make one unit, and pixel (960,
    /// 540) is world (0, 0). A cell's middle is x + 0.5, which gives 960 + 108 (x + 0.5) = 1014 +
    /// 108x. For example, Click(6, 3) gives "click 1662 918". This holds only while the camera has
    /// not moved or zoomed.
    /// </summary>
    private static string Click(int x, int y)
    { // The middle of cell (x, y) in the first view.
        return $"click {1014 + 108 * x} {594 + 108 * y}";
    }

    /// <summary>
    /// At 50 frames a second, frames % 50 * 2 gives the hundredths. For example, 355 gives "wait
    /// 7.10", which Command rounds back to 355 frames.
    /// </summary>
    private static string Wait(int frames)
    {
        return $"wait {frames / 50}.{frames % 50 * 2:00}";
    }

    private static string Cell(int x, int y)
    {
        return Game.map.GetTile(new Vector3Int(x, y, 0)).name;
    }

    [Fact]
    public void PlayLoadsTheIslandAndQuitEndsTheLoop()
    {
        // Run starts at the menu through Start(0). The second Run starts at the menu again, and
        // quit stops the loop before "play" is read.
        Game.Run(new StringReader($"play\ncard 0\n{Click(0, 0)}\ndown D\nwait 1\n"));
        Assert.Equal("##", Cell(0, 0));
        Assert.True(View.x > 0f);
        var input = new StringReader("quit\nplay\n");
        Game.Run(input);
        Assert.False(Application.isPlaying);
        Assert.Equal("play", input.ReadToEnd().Trim());
    }

    [Theory]
    [InlineData("W", 0f, 10f)]
    [InlineData("A", -10f, 0f)]
    [InlineData("S", 0f, -10f)]
    [InlineData("D", 10f, 0f)]
    public void HoldingAKeyPansTenUnitsASecondUntilItIsReleased(string key, float x, float y)
    {
        Do("down " + key, "wait 1");
        Assert.Equal(x, View.x, 3);
        Assert.Equal(y, View.y, 3);
        Do("up " + key);
        Vector3 released = View;
        Do("wait 1");
        Assert.Equal(released, View);
    }

    [Fact]
    public void ADiagonalPanIsSlowerAndScaledByTheZoom()
    {
        // The test expects that ten notches out (size 10) double the straight pan to 20 units a
        // second, and that with S and D held, each axis moves 15 units in a second.
        Do("scroll -10", "down S", "wait 1");
        Assert.Equal(-20f, View.y, 3);
        Do("down D");
        Vector3 start = View;
        Do("wait 1");
        Assert.Equal(15f, View.x - start.x, 3);
        Assert.Equal(-15f, View.y - start.y, 3);
    }

    [Fact]
    public void PanAndZoomStopWhileTheShopIsOpen()
    {
        // Click(6, 3) hits the shop tile, so the pan and zoom that follow in the same command list
        // are expected to do nothing.
        Do(Click(6, 3), "down D", "scroll -1", "wait 1");
        Assert.Equal(new Vector3(0f, 0f, -10f), View);
        Assert.Equal(5f, Camera.main.orthographicSize);
        Do("close", "wait 1");
        Assert.True(View.x > 0f);
    }

    [Fact]
    public void TheWheelZoomsByHalfAUnit()
    {
        // Each notch changes the size by half a unit: 5 + 3 × 0.5 = 6.5, then one notch back gives
        // 6.
        Do("scroll -3");
        Assert.Equal(6.5f, Camera.main.orthographicSize);
        Do("scroll 1");
        Assert.Equal(6f, Camera.main.orthographicSize);
    }

    [Fact]
    public void TheZoomStopsAtFiveAndFifteen()
    {
        // Zooming in from 5 stays at 5. Thirty notches out would give 20, but the size is held at
        // 15.
        Do("scroll 1");
        Assert.Equal(5f, Camera.main.orthographicSize);
        Do("scroll -30");
        Assert.Equal(15f, Camera.main.orthographicSize);
    }

    [Fact]
    public void TheArrowsShiftTheHandAndAPickedHoeShowsItsUses()
    {
        Assert.Contains("Coins: 0\nCards: [hoe x1] [wheat seeds x1] [carrot seeds x0]", Game.Screen());
        Do("right");
        Assert.Contains("Cards: [wheat seeds x1] [carrot seeds x0] [potato seeds x0]", Game.Screen());
        Do("left", "card 0");
        Assert.Contains("Hoe Uses Left: 5\nCards: [hoe x1]", Game.Screen());
    }

    [Fact]
    public void TheArrowsStopAtTheEndsAndOnlyTheHoeShowsItsUses()
    {
        Do("left", "card 1");
        Assert.Contains("Cards: [hoe x1] [wheat seeds x1]", Game.Screen());
        Assert.DoesNotContain("Hoe Uses", Game.Screen());
        Do("card 0", "right", "right", "right", "right");
        Assert.Contains("Cards: [potato seeds x0] [eggplant seeds x0] [pumpkin seeds x0]", Game.Screen());
        Assert.DoesNotContain("Hoe Uses", Game.Screen());
    }

    [Fact]
    public void TheHoeTurnsGrassIntoFarmlandForOneUse()
    {
        Do("card 0", Click(0, 0));
        Assert.Equal("##", Cell(0, 0));
        Assert.Contains("Hoe Uses Left: 4", Game.Screen());
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Cell (-9, 0) is just outside the filled map. The test expects the click to print
        // nothing, so no exception is reported.
        Do(Click(-9, 0));
        Console.SetOut(console);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void TheFifthUseBreaksTheHoeUntilANewOneIsBought()
    {
        // Five hoe uses on five grass cells use up the hoe, and the selection drops to -1.
        Do("card 0", Click(0, 0), Click(1, 0), Click(2, 0), Click(3, 0), Click(4, 0));
        Assert.Equal(-1, Player.getSelectedItem());
        Do("card 0", Click(5, 0));
        Assert.Equal("..", Cell(5, 0));
        Player.addCoins(25);
        Player.buy("025");
        Do(Click(5, 0));
        Assert.Equal("##", Cell(5, 0));
        Assert.Contains("Hoe Uses Left: 4\nCards: [hoe x1]", Game.Screen());
    }

    [Fact]
    public void ASeedPlantsItsCropOnFarmland()
    {
        Do("card 0", Click(0, 0), "card 1", Click(0, 0));
        Assert.Equal("w0", Cell(0, 0));
        Assert.Contains("[wheat seeds x0]", Game.Screen());
    }

    [Fact]
    public void NothingIsPlantedOnGrassOrWithoutSeedsAndTheHandCornerIgnoresClicks()
    {
        // The first click falls in the lower-left area that the test name says is ignored. The
        // second click on (1, 0) hits farmland and uses nothing, so 5 - 2 = 3 uses are left.
        Do("card 0", Click(-6, -4), Click(0, 0), Click(1, 0), Click(1, 0));
        Assert.Equal("..", Cell(-6, -4));
        Assert.Contains("Hoe Uses Left: 3", Game.Screen());
        Do("card 1", Click(2, 0), Click(0, 0), "card 1", Click(1, 0));
        Assert.Equal("..", Cell(2, 0));
        Assert.Equal("w0", Cell(0, 0));
        Assert.Equal("##", Cell(1, 0));
    }

    [Fact]
    public void TheHandCornerTakesClicksWhileNoCardIsPicked()
    {
        // After the pans the camera sits near (13, 7), so pixel (236, 140) maps to about (6.3,
        // 3.3), the shop cell, from the same lower-left area that is ignored while a card is
        // picked.
        Do("down D", "wait 1.3", "up D", "down W", "wait 0.7", "up W", "click 236 140");
        Assert.True(Player.inShop);
    }

    [Theory]
    [InlineData(1, 70, "2")]
    [InlineData(2, 150, "5")]
    [InlineData(3, 250, "15")]
    [InlineData(4, 450, "30")]
    [InlineData(5, 600, "50")]
    public void EachCropGrowsAStageAtItsRateUpToTwoAndSellsForItsPrice(int item, int ticks, string coins)
    {
        Player.buy(item + "0");
        Do("card 0", Click(0, 0));
        // The hand shifts at most three places to the right, so the fifth seed stays in slot 2
        // while the others land in slot 1.
        Do(Enumerable.Repeat("right", item - 1).Append(item == 5 ? "card 2" : "card 1").Append(Click(0, 0)).ToArray());
        string crop = "wcpeu"[item - 1].ToString();
        // The waits fall a few frames on either side of each stage change. For example, with 70
        // ticks, Wait(344) still shows stage 0 and five more frames show stage 1.
        Do(Wait(5 * ticks - 6));
        Assert.Equal(crop + "0", Cell(0, 0));
        Do(Wait(5));
        Assert.Equal(crop + "1", Cell(0, 0));
        Do(Wait(5 * ticks));
        Assert.Equal(crop + "2", Cell(0, 0));
        Do(Wait(5 * ticks), Click(0, 0));
        Assert.Equal("##", Cell(0, 0));
        Assert.Equal(coins, Player.coinText.text);
    }

    [Fact]
    public void ARipeCropGivesItsSeedBackAndTheCoinsStopAt100000()
    {
        // 99999 plus the sale is capped at 100000. The first click at stage 1 leaves the crop in
        // place.
        Player.addCoins(99999);
        Do("card 0", Click(0, 0), "card 1", Click(0, 0), Wait(355), Click(0, 0));
        Assert.Equal("w1", Cell(0, 0));
        Do(Wait(350), Click(0, 0));
        Assert.Equal("##", Cell(0, 0));
        Assert.Contains("Coins: 100000\nCards: [hoe x1] [wheat seeds x1]", Game.Screen());
    }

    [Fact]
    public void TheShopTileOpensTheShopAndCloseGoesBack()
    {
        // Once the shop opens the island UI is hidden, so the later click on (0, 0) does not hoe
        // that cell.
        Do("card 0", Click(6, 3), Click(0, 0));
        Assert.False(Player.islandUI.activeSelf);
        Assert.EndsWith("\nShop: coins 0, hoe price 25", Game.Screen());
        Do("close");
        Assert.True(Player.islandUI.activeSelf);
        Assert.False(Player.shopUI.activeSelf);
        Assert.Equal("..", Cell(0, 0));
    }

    [Fact]
    public void AShopButtonBuysASeedCardOnlyWithEnoughCoins()
    {
        // With 0 coins the purchase does nothing. With 30 coins it costs 10, which leaves 20.
        Do(Click(6, 3), "buy 210");
        Assert.Contains("Shop: coins 0", Game.Screen());
        Player.addCoins(30);
        Do("buy 210", "close");
        Assert.Contains("Coins: 20\nCards: [hoe x1] [wheat seeds x1] [carrot seeds x1]", Game.Screen());
    }

    [Fact]
    public void AHoesPriceRisesBy25UpTo500AndTooFewCoinsBuyNoHoe()
    {
        // Prices of 25, 50, up to 500 add up to 5250 over twenty hoes, leaving 50. The
        // twenty-first purchase at 500 fails, so the starting hoe plus twenty makes 21.
        Player.addCoins(5300);
        Do(Click(6, 3));
        Do(Enumerable.Repeat("buy 025", 21).ToArray());
        Assert.EndsWith("Shop: coins 50, hoe price 500", Game.Screen());
        Do("close");
        Assert.Contains("[hoe x21]", Game.Screen());
    }
}
