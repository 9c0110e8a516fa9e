// The host's part: loads scene 0 and plays one short session through the game's own scripts,
// printing a line per step. The helpers feed touches as a player's finger would.
using System;
using EngineStandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every touch carries a frame time of 1/60 s. Its position is in screen pixels, the same space
    /// Scenes uses to place the UI objects.
    /// </summary>
    public static Touch Finger(float x, float y, TouchPhase phase)
        => new Touch { position = new Vector2(x, y), phase = phase, deltaTime = 1f / 60f };

    /// <summary>A finger that touches the screen and lifts, one frame each.</summary>
    public static void Tap(float x, float y)
    {
        // Each phase gets a frame of its own, so the game sees the Began touch and the Ended touch
        // in separate frames.
        Host.Frame(Finger(x, y, TouchPhase.Began));
        Host.Frame(Finger(x, y, TouchPhase.Ended));
    }

    /// <summary>A finger that lands on the first point, slides through the others and lifts.</summary>
    public static void Stroke(params Vector2[] points)
    {
        // The first point is sent twice, once as Began here and once as Moved in the loop. Four
        // points give six frames: Began, four Moved, then Ended. At least one point is needed,
        // since points[0] is read.
        Host.Frame(Finger(points[0].x, points[0].y, TouchPhase.Began));
        foreach (Vector2 p in points) Host.Frame(Finger(p.x, p.y, TouchPhase.Moved));
        Vector2 last = points[points.Length - 1];
        Host.Frame(Finger(last.x, last.y, TouchPhase.Ended));
    }

    /// <summary>Puts the bike's body at (x, y) and its wheels under it, where the joints hold them.</summary>
    public static void PlaceBike(float x, float y)
    {
        // The child indices follow BikePrefab in Scenes: 0 is the body, 1 the rear wheel and 2 the
        // front wheel. The ±0.8 and −0.5 offsets are the wheels' local positions there.
        Transform bike = Host.Find<PlayerMovement>().GetActivePlayer().transform;
        bike.GetChild(0).position = new Vector3(x, y, 0);
        bike.GetChild(1).position = new Vector3(x - 0.8f, y - 0.5f, 0);
        bike.GetChild(2).position = new Vector3(x + 0.8f, y - 0.5f, 0);
    }

    /// <summary>Moves the bike right a little each frame, as the physics would when its motor turns,
    /// until it reaches x or the level is left.</summary>
    public static void RideTo(float x)
    {
        PlayerMovement rider = Host.Find<PlayerMovement>();
        // The loop tests the component itself, which turns false once it is destroyed, so a scene
        // change ends the ride.
        while (rider && rider.GetActivePlayer().transform.GetChild(0).position.x < x)
        {
            Vector3 body = rider.GetActivePlayer().transform.GetChild(0).position;
            // Each frame adds 0.04 to x, so riding from the start at −5 to 8.5 takes about 338
            // frames. The position is read again on every pass, so any move the game makes in
            // between is kept.
            PlaceBike(body.x + 0.04f, body.y);
            Host.Frame();
        }
    }

    public static void RunUntilScene(string name, int maxFrames = 600)
    {
        // Gives up after maxFrames frames, and no caller checks whether the scene was reached.
        for (int i = 0; i < maxFrames && Host.SceneName != name; i++) Host.Frame();
    }

    public static void Main()
    {
        // Scenes must be registered before any load. Register adds Start first, so index 0 is the
        // Start scene.
        Scenes.Register();
        Host.Load(0);
        Console.WriteLine("Start-up: scene " + Host.SceneName + ", screen " + Screen.width + "x" + Screen.height);
        // The Start scene holds only a camera and ScreenResolution. This waits up to 600 frames
        // for the switch to Main.
        RunUntilScene("Main");
        Console.WriteLine("Resolution set to " + Screen.width + "x" + Screen.height + ", scene " + Host.SceneName);
        Host.Run(5f);
        PrintMenu();
        StartAnimation menu = Host.Find<StartAnimation>();

        Host.Find<GameManager>().addCoins();
        Console.WriteLine("Pressed +500: coins " + PlayerPrefs.GetInt("Coins"));
        menu.storeButton();
        StoreManager store = Host.Find<StoreManager>();
        store.setShowItem("W");
        Host.Run(1.6f);
        // Child 0 of a store tile is its Price text and child 1 its ItemImage, in the order Scenes
        // builds the StoreItem prefab.
        Transform tile = store.itemsHolder.transform.GetChild(0);
        Console.WriteLine("Store, wheels: " + store.itemsHolder.transform.childCount + " items, first "
            + tile.GetChild(1).GetComponent<Image>().sprite.name + " for " + tile.GetChild(0).GetComponent<Text>().text);
        Tap(tile.position.x, tile.position.y);
        store.yes();
        Console.WriteLine("Bought " + string.Join(", ", PlayerPrefsX.GetStringArray("WheelsEquipment")) + ": coins " + PlayerPrefs.GetInt("Coins"));
        menu.backStoreButton();
        Host.Run(1f);

        menu.customizeButton();
        CustomizeManager customize = Host.Find<CustomizeManager>();
        customize.setItems("W");
        Host.Run(1.6f);
        Transform item = customize.itemsHolder.transform.GetChild(0);
        Tap(item.position.x, item.position.y);
        Tap(item.position.x, item.position.y);
        Console.WriteLine("Customise: equipped wheels " + PlayerPrefs.GetString("PlayerWheels"));
        menu.backCustomizeButton();
        Host.Run(1f);

        menu.levelsButton();
        Host.Run(1.6f);
        PrintLevels(Host.Find<LevelsUIManager>());
        menu.backLevelsButton();
        Host.Run(1f);

        menu.startButton();
        RunUntilScene("Tutorials1");
        PlayTutorial();
        PrintMenu();
    }

    static void PlayTutorial()
    {
        TutorialLevel tutorial = Host.Find<TutorialLevel>();
        LevelManager level = Host.Find<LevelManager>();
        Console.WriteLine("Level " + Host.SceneName + ": the items camera pans over the level");
        // TutorialCanvas is built inactive in Scenes, so this waits, for at most 600 frames, until
        // a script shows it.
        for (int i = 0; i < 600 && !tutorial.TutorialCanvas.gameObject.activeSelf; i++) Host.Frame();
        Console.WriteLine("Tutorial panel 1 shown at " + Time.time.ToString("0.0") + " s; closing panels 1 to 3");
        tutorial.x1();
        tutorial.x2();
        tutorial.x3();
        // Screen points from (700, 300) to (1000, 330), sent as six frames of one touch.
        Stroke(new Vector2(700, 300), new Vector2(800, 310), new Vector2(900, 320), new Vector2(1000, 330));
        Console.WriteLine("Drew a stroke: " + GameObject.FindGameObjectsWithTag("Holder").Length + " holder, "
            + GameObject.FindGameObjectsWithTag("Drawn").Length + " line pieces, ink " + level.drawPercentage.text);
        PlaceBike(-5, -3);
        // The tutorial sign's trigger box is centred at x 8, so stopping at 8.5 brings the body
        // onto it.
        RideTo(8.5f);
        Console.WriteLine("Rode to the tutorial sign: panel 4 " + (tutorial.four.activeSelf ? "shown" : "hidden"));
        tutorial.x4();
        tutorial.x4();
        // Reaching 21 carries the body past the Finish box (x 19.5 to 20.5) and stops short of the
        // RestartZone at x 30. The path at y −3 runs through the stars at x 0, 5 and 10.
        RideTo(21);
        Console.WriteLine("Victory window: " + level.completedText.text + ", coins " + level.coins.text + ", stars "
            + level.starsHolder.sprite.name + ", world title " + level.title.GetComponent<Image>().sprite.name);
        Console.WriteLine("Saved: coins " + PlayerPrefs.GetInt("Coins") + ", Tutorials1 stars " + PlayerPrefs.GetInt("Tutorials1Stars")
            + ", Tutorials open until " + PlayerPrefs.GetInt("TutorialsOpenUntil"));
        level.goToMainMenu();
        // Waits for the return to Main by name, then runs five seconds more before PrintMenu reads
        // the menu.
        RunUntilScene("Main");
        Host.Run(5f);
    }

    static void PrintLevels(LevelsUIManager levels)
    {
        Console.WriteLine("Level picker:");
        foreach (Transform row in levels.LevelHolder.transform)
        {
            // Only the level-row prefabs carry a GridLayoutGroup. Any other row is read as a world
            // title, whose child 0 is TitleImage.
            if (row.GetComponent<GridLayoutGroup>() != null)
            {
                string line = "";
                foreach (Transform button in row)
                {
                    // A button with no sprite gives null here and so counts as unlocked. Child 0
                    // of a button is its Number text.
                    bool locked = button.GetComponent<Image>().sprite?.name == "lockedLevelButton";
                    line += " " + button.GetChild(0).GetComponent<Text>().text + (locked ? "(locked)" : "");
                }
                Console.WriteLine("  levels:" + line);
            }
            else
            {
                Console.WriteLine("  world " + row.GetChild(0).GetComponent<Image>().sprite.name);
            }
        }
    }

    static void PrintMenu()
    {
        StartAnimation menu = Host.Find<StartAnimation>();
        // A button is listed only while its object is active. Start and Continue occupy the same
        // rectangle in Scenes.
        Console.WriteLine("Main menu: coins " + menu.coinsAmount.text
            + (menu.startBtn.gameObject.activeSelf ? ", Start" : "")
            + (menu.continueBtn.gameObject.activeSelf ? ", Continue" : "")
            + (menu.levelsBtn.gameObject.activeSelf ? ", Levels" : "")
            + (menu.storeBtn.gameObject.activeSelf ? ", Store" : "")
            + (menu.customizeBtn.gameObject.activeSelf ? ", Customize" : ""));
    }
}
