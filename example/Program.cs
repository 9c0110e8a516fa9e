// The host's part: loads scene 0 and plays one short session through the game's own scripts,
// printing a line per step. The helpers feed touches as a player's finger would.
using System;
using EngineStandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static Touch Finger(float x, float y, TouchPhase phase)
        => new Touch { position = new Vector2(x, y), phase = phase, deltaTime = 1f / 60f };

    /// <summary>A finger that touches the screen and lifts, one frame each.</summary>
    public static void Tap(float x, float y)
    {
        Host.Frame(Finger(x, y, TouchPhase.Began));
        Host.Frame(Finger(x, y, TouchPhase.Ended));
    }

    public static void RunUntilScene(string name, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames && Host.SceneName != name; i++) Host.Frame();
    }

    public static void Main()
    {
        Scenes.Register();
        Host.Load(0);
        Console.WriteLine("Start-up: scene " + Host.SceneName + ", screen " + Screen.width + "x" + Screen.height);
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
    }

    static void PrintLevels(LevelsUIManager levels)
    {
        Console.WriteLine("Level picker:");
        foreach (Transform row in levels.LevelHolder.transform)
        {
            if (row.GetComponent<GridLayoutGroup>() != null)
            {
                string line = "";
                foreach (Transform button in row)
                {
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
        Console.WriteLine("Main menu: coins " + menu.coinsAmount.text
            + (menu.startBtn.gameObject.activeSelf ? ", Start" : "")
            + (menu.continueBtn.gameObject.activeSelf ? ", Continue" : "")
            + (menu.levelsBtn.gameObject.activeSelf ? ", Levels" : "")
            + (menu.storeBtn.gameObject.activeSelf ? ", Store" : "")
            + (menu.customizeBtn.gameObject.activeSelf ? ", Customize" : ""));
    }
}
