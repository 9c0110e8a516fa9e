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
