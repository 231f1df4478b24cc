// The host's part, as Unity's player would do it: builds the two scenes in code as their scene files
// would hold them, feeds the typed commands to the engine stand-in and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Set by the scene builders: only the menu scene sets menu, only the island scene sets player
    /// and map, and each builder clears the other scene's fields, so Screen can tell the scene by
    /// whether menu is set.
    /// </summary>
    public static MainMenu menu;
    public static PlayerManager player;
    public static Tilemap map;

    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    { // Reads commands until the input ends or the game quits.
        Start(0);
        Console.WriteLine(Screen());
        string line;
        // Application.isPlaying is checked before the next line is read, so after a quit the
        // remaining input stays unread.
        while (Application.isPlaying && (line = input.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Build index 0 is MenuScene and 1 is IslandScene. Setting isPlaying again lets a new run
    /// start after an earlier quit. LoadScene only queues the index, and the RunFrame call builds
    /// the scene and runs Awake and Start.
    /// </summary>
    public static void Start(int scene)
    {
        // The builders run inside RunFrame after the scene's object list is cleared, so every
        // GameObject they create joins the new scene.
        SceneManager.scenesInBuild = new Action[] { MenuScene, IslandScene };
        Application.isPlaying = true;
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
    }

    public static void Command(string line)
    { // Feeds one command and runs its frames.
        // A blank line splits to no words, so FirstOrDefault gives null, the default case prints
        // the help and no frame runs.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Most commands run one frame after they are fed, so a pressed key or click is seen by
        // that frame's Update.
        int frames = 1;
        try
        {
            switch (word.FirstOrDefault())
            {
                case "play":
                    Button(menu?.gameObject, () => menu.Play());
                    break;
                case "quit":
                    Button(menu?.gameObject, () => menu.Quit());
                    break;
                case "down":
                    // Parsing ignores case, so "down d" works. An unknown key or a missing word
                    // throws, and the catch below prints it.
                    Input.Press(Enum.Parse<KeyCode>(word[1], true));
                    break;
                case "up":
                    Input.Release(Enum.Parse<KeyCode>(word[1], true));
                    break;
                case "scroll":
                    // Scroll runs its own frames, one per notch, so none are added after it. For
                    // example, "scroll -3" gives three frames with a wheel of -0.1 each.
                    frames = 0;
                    for (int i = 0; i < Math.Abs(int.Parse(word[1])); i++)
                    { // One notch a frame.
                        Input.Scroll(Math.Sign(int.Parse(word[1])) * 0.1f);
                        PlayerLoop.RunFrame();
                    }
                    break;
                case "click":
                    Input.mousePosition = new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture), 0f);
                    Input.Press(KeyCode.Mouse0);
                    break;
                case "wait":
                    // Seconds become frames at Time.deltaTime (0.02 s), rounded. For example,
                    // "wait 1.3" gives 65 frames.
                    frames = (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Time.deltaTime);
                    break;
                case "left":
                    Button(player?.islandUI, () => player.shiftHand(-1));
                    break;
                case "right":
                    Button(player?.islandUI, () => player.shiftHand(1));
                    break;
                case "card":
                    Button(player?.islandUI, () => player.setSelectedItem(int.Parse(word[1])));
                    break;
                case "buy":
                    Button(player?.shopUI, () => player.buy(word[1]));
                    break;
                case "close":
                    Button(player?.shopUI, () => player.deactiveShop());
                    break;
                default:
                    Console.WriteLine("Commands: play, quit, down K, up K, scroll N, click X Y, wait S, left, right, card N, buy CODE, close");
                    return;
            }
        }
        catch (Exception e)
        { // As Unity's console does, an exception is printed and the game goes on.
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // These frames also run after a caught exception, except for a failed scroll, which set
        // frames to 0 before parsing.
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// The ui test relies on Object's bool conversion, so a null UI (the other scene's) counts as
    /// not showing.
    /// </summary>
    private static void Button(GameObject ui, Action onClick)
    { // A button can be pressed only while its UI shows.
        if (ui && ui.activeSelf)
        {
            onClick();
        }
        else
        {
            Console.WriteLine("That button is not on the screen.");
        }
    }

    /// <summary>
    /// The grid covers x from -8 to 7 and y from 4 down to -5, the same cells IslandScene fills, so
    /// every GetTile here finds a tile. Each two-letter tile name is padded to three columns.
    /// </summary>
    public static string Screen()
    {
        if (menu)
        {
            return "Main menu: play | quit";
        }
        Camera camera = Camera.main;
        var screen = new StringBuilder($"Camera at ({camera.transform.position.x:0.00}, {camera.transform.position.y:0.00}), size {camera.orthographicSize}\n   ");
        for (int x = -8; x < 8; x++)
        {
            screen.Append($"{x,3}");
        }
        for (int y = 4; y >= -5; y--)
        {
            screen.Append($"\n{y,3}");
            for (int x = -8; x < 8; x++)
            {
                screen.Append($"{map.GetTile(new Vector3Int(x, y, 0)).name,3}");
            }
        }
        if (player.islandUI.activeSelf)
        {
            screen.Append("\nCoins: " + player.coinText.text);
            // The hoe's uses line is drawn only while its text colour has a nonzero alpha.
            if (player.hoeUsesText.color.a > 0)
            {
                screen.Append("\n" + player.hoeUsesText.text);
            }
            screen.Append("\nCards:");
            for (int i = 0; i < 3; i++)
            {
                screen.Append($" [{player.cardSlotImages[i].overrideSprite.name} {player.cardInventoryText[i].text}]");
            }
        }
        if (player.shopUI.activeSelf)
        {
            // shopCoins[0] holds the shop's coin text and shopCoins[1] holds the hoe's price.
            screen.Append($"\nShop: coins {player.shopCoins[0].text}, hoe price {player.shopCoins[1].text}");
        }
        return screen.ToString();
    }

    private static void MenuScene()
    {
        menu = new GameObject("Main Menu").AddComponent<MainMenu>();
        player = null;
        map = null;
    }

    private static void IslandScene()
    { // Marks: grass .., farmland ##, crop shop $$, a crop its letter and stage.
        Tile grass = new Tile { name = ".." };
        Tile farmland = new Tile { name = "##" };
        Tile shop = new Tile { name = "$$" };
        // Fifteen crop tiles, three stages for each letter: tile i takes letter "wcpeu"[i / 3] and
        // stage i % 3. For example, i = 7 gives "p1".
        Tile[] crops = Enumerable.Range(0, 15).Select(i => new Tile { name = "wcpeu"[i / 3] + (i % 3).ToString() }).ToArray();
        // Types 0, 1 and 4 each get one tile. Type 5 gets one entry per crop index 0 to 4, each
        // holding that crop's three stage tiles in order.
        var tileDatas = new List<TileData> { Data(0, 0, grass), Data(1, 0, farmland), Data(4, 0, shop) };
        for (int crop = 0; crop < 5; crop++)
        {
            tileDatas.Add(Data(5, crop, crops.Skip(3 * crop).Take(3).ToArray()));
        }

        map = new GameObject("Island").AddComponent<Tilemap>();
        // Fills 16 by 10 cells with grass, x from -8 to 7 and y from -5 to 4.
        for (int x = -8; x < 8; x++)
        {
            for (int y = -5; y < 5; y++)
            {
                map.SetTile(new Vector3Int(x, y, 0), grass);
            }
        }
        map.SetTile(new Vector3Int(6, 3, 0), shop);

        player = new GameObject("PlayerManager").AddComponent<PlayerManager>();
        player.islandUI = new GameObject("Island UI");
        player.shopUI = new GameObject("Shop UI");
        player.coinText = Text("Coins");
        player.hoeUsesText = Text("Hoe Uses");
        player.cardInventoryText = new[] { Text("Card 0 Count"), Text("Card 1 Count"), Text("Card 2 Count") };
        player.shopCoins = new[] { Text("Shop Coins"), Text("Hoe Price") };
        player.cardSlotImages = Enumerable.Range(0, 3).Select(i => new GameObject("Card " + i).AddComponent<Image>()).ToArray();
        player.cardImages = new[] { "hoe", "wheat seeds", "carrot seeds", "potato seeds", "eggplant seeds", "pumpkin seeds" }.Select(n => new Sprite { name = n }).ToArray();
        player.emptyCard = new Sprite { name = "empty card" };

        MapManager mapManager = new GameObject("MapManager").AddComponent<MapManager>();
        // MapManager's map field is not public, so it is set by reflection, and the name here must
        // match the field.
        typeof(MapManager).GetField("map", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapManager, map);
        mapManager.groundTiles = new[] { grass, farmland };
        mapManager.cropTiles = crops;
        mapManager.tileDatas = tileDatas;
        mapManager.cropTilePos = new List<Vector3Int>();
        mapManager.tick = new List<int>();
        mapManager.growthStage = new List<int>();
        mapManager.PlayerManager = player;

        GameObject camera = new GameObject("Main Camera");
        // The camera starts at (0, 0, -10) with size 5, the view the tests' click positions are
        // worked out from.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>().PlayerManager = player;
        // Clearing menu makes Screen draw the island instead of the main menu.
        menu = null;
    }

    private static TileData Data(int type, int crop, params Tile[] tiles)
    {
        return new TileData { type = type, crop = crop, tiles = tiles };
    }

    private static TMP_Text Text(string name)
    {
        return new GameObject(name).AddComponent<TMP_Text>();
    }
}
