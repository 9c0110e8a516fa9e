/*
 * Covers the Start and Main scenes: the screen-size check at startup, the starting save written on
 * first launch, sound and menu buttons, Android Escape handling, the intro timeline, and moving
 * between the menu canvases. Most tests load Main on the fresh state from GameTest, call
 * GameManager, StartAnimation or CustomizeManager directly, and then inspect PlayerPrefs and UI
 * objects. Timing checks run Host.Run for set durations, so they depend on the intro and
 * transition lengths they bracket.
 */
using System.Linq;
using EngineStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartUpAsksFor1920x1080AndLoadsMainOnceTheScreenHasIt()
    {
        // Start is given a 1280x720 screen that is not fixed. It asks for 1920x1080, the size
        // applies on the next frame, and then Main loads.
        Host.SetScreen(1280, 720, false);
        Host.Load(0);
        // Right after loading, the screen still has its old width, so the change waits for a
        // frame.
        Assert.Equal(1280, Screen.width);
        Host.Frame();
        Assert.Equal("Main", Host.SceneName);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void StartUpStaysOnStartWhenTheScreenKeepsAnotherSize()
    {
        // The screen here keeps 1280x720, so the size check never passes and Start stays loaded
        // through 30 frames.
        Host.SetScreen(1280, 720, true);
        Host.Load(0);
        Frames(30);
        Assert.Equal("Start", Host.SceneName);
    }

    [Fact]
    public void FirstLaunchWritesTheStartingSave()
    {
        Host.Load("Main");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("0", Find<GameManager>().coins.GetComponent<Text>().text);
        foreach (string list in new[] { "HarleyEquipment", "DirtbikeEquipment", "SportsEquipment", "WheelsEquipment" })
            Assert.Empty(PlayerPrefsX.GetStringArray(list));
        // The starting save holds zeroed purchase arrays: 8 wheels, 9 Harley bodies, 8 Dirtbike
        // bodies and 8 Sports bodies.
        Assert.Equal(new int[8], PlayerPrefsX.GetIntArray("BoughtWheels"));
        Assert.Equal(new int[9], PlayerPrefsX.GetIntArray("BoughtBodyHarley"));
        Assert.Equal(new int[8], PlayerPrefsX.GetIntArray("BoughtBodyDirtbike"));
        Assert.Equal(new int[8], PlayerPrefsX.GetIntArray("BoughtBodySports"));
        Assert.Equal("StartSportsBodyRight", PlayerPrefs.GetString("PlayerBodyRight"));
        Assert.Equal("StartSportsBodyLeft", PlayerPrefs.GetString("PlayerBodyLeft"));
        Assert.Equal("WheelX", PlayerPrefs.GetString("PlayerWheels"));
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
        Assert.Equal(new[] { "Tutorials", "GOH" }, PlayerPrefsX.GetStringArray("LevelGroupsNames"));
        // The starting save has one tutorial level and 20 GOH levels, each world open up to level
        // 1, and an all-zero star array for GOH.
        Assert.Equal((1, 20), (PlayerPrefs.GetInt("TutorialsNumberOfLevels"), PlayerPrefs.GetInt("GOHNumberOfLevels")));
        Assert.Equal(("tutorialsTitle", "gohTitle"), (PlayerPrefs.GetString("TutorialsSpriteName"), PlayerPrefs.GetString("GOHSpriteName")));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("TutorialsOpenUntil"), PlayerPrefs.GetInt("GOHOpenUntil")));
        Assert.False(PlayerPrefsX.GetBool("GOHAllClosed"));
        Assert.Equal(new int[20], PlayerPrefsX.GetIntArray("GOHStars"));
        Assert.Equal("Tutorials1", PlayerPrefs.GetString("LastLevelPlayed"));
        Assert.True(PlayerPrefsX.GetBool("Sound"));
    }

    [Fact]
    public void ALaterLaunchKeepsTheSaveButResetsRestartsAndTheLastLevelsPan()
    {
        Host.Load("Main");
        PlayerPrefs.SetInt("Coins", 700);
        PlayerPrefs.SetInt("RestartCounter", 3);
        PlayerPrefs.SetString("LastLevelPlayed", "GOH2");
        PlayerPrefsX.SetBool("GOH2ShowItems", true);
        PlayerPrefsX.SetBool("GOH1ShowItems", true);
        PlayerPrefsX.SetIntArray("BoughtWheels", new[] { 1, 0, 0, 0, 0, 0, 0, 0 });
        // On a second load, the save is kept, the restart count is reset to 0, and the pan flag is
        // cleared for the last level played only.
        Host.Load("Main");
        Assert.Equal("700", Find<GameManager>().coins.GetComponent<Text>().text);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
        Assert.False(PlayerPrefsX.GetBool("GOH2ShowItems"));
        Assert.True(PlayerPrefsX.GetBool("GOH1ShowItems"));
        Assert.Equal(1, PlayerPrefsX.GetIntArray("BoughtWheels")[0]);
        Assert.Equal(new[] { "Tutorials", "GOH" }, PlayerPrefsX.GetStringArray("LevelGroupsNames"));
    }

    [Fact]
    public void SoundToggleSwapsTheIconsAndStoresTheChoice()
    {
        Host.Load("Main");
        GameManager gm = Find<GameManager>();
        Assert.True(gm.soundOnGO.activeSelf);
        Assert.False(gm.soundOffGO.activeSelf);
        // soundOn turns the sound off: it shows the off icon and stores false, and a reload keeps
        // that choice.
        gm.soundOn();
        Assert.True(gm.soundOffGO.activeSelf);
        Assert.False(gm.soundOnGO.activeSelf);
        Assert.False(PlayerPrefsX.GetBool("Sound"));
        Host.Load("Main");
        Assert.False(Find<GameManager>().soundOnGO.activeSelf);
        Find<GameManager>().soundOff();
        Assert.True(PlayerPrefsX.GetBool("Sound"));
        Assert.True(Find<GameManager>().soundOnGO.activeSelf);
    }

    [Fact]
    public void MenuButtonsAddCoinsShowTheQuitWindowQuitAndWipeTheSave()
    {
        Host.Load("Main");
        GameManager gm = Find<GameManager>();
        gm.addCoins();
        gm.addCoins();
        // Two calls give 1000 coins, so each call adds 500.
        Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("1000", gm.coins.GetComponent<Text>().text);
        gm.showQuitWindow();
        Assert.True(gm.exitCanvas.gameObject.activeSelf);
        gm.hideQuitWindow();
        Assert.False(gm.exitCanvas.gameObject.activeSelf);
        gm.Quit();
        Assert.True(Host.QuitRequested);
        // DeleteAll removes the saved keys, so Coins is gone entirely rather than set to 0.
        gm.DeleteAll();
        Assert.False(PlayerPrefs.HasKey("Coins"));
    }

    [Fact]
    public void EscapeOpensTheQuitWindowOnAndroidOnly()
    {
        Host.Load("Main");
        GameManager gm = Find<GameManager>();
        // On the default platform Escape leaves the quit window closed. On Android it opens the
        // window.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(gm.exitCanvas.gameObject.activeSelf);
        Host.Platform = RuntimePlatform.Android;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(gm.exitCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void IntroShowsStartAfterItsTimelineAndStartLoadsTheTutorial()
    {
        Host.Load("Main");
        StartAnimation menu = Find<StartAnimation>();
        // The start button is still hidden at 4 seconds and shown by 4.5, along with the levels,
        // store and customise buttons.
        Host.Run(4f);
        Assert.False(menu.startBtn.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.True(menu.startBtn.gameObject.activeSelf);
        Assert.False(menu.continueBtn.gameObject.activeSelf);
        Assert.True(menu.levelsBtn.gameObject.activeSelf && menu.storeBtn.gameObject.activeSelf && menu.customizeBtn.gameObject.activeSelf);
        Assert.InRange(menu.Logo.transform.position.y, 2.45f, 3f);
        Assert.True(menu.startBtn.color.a > 0);
        // With LastLevelPlayed still at the starting Tutorials1, Start shows instead of Continue
        // and loads that tutorial.
        menu.startButton();
        Host.Frame();
        Assert.Equal("Tutorials1", Host.SceneName);
    }

    [Fact]
    public void IntroShowsContinueAfterAnotherLevelAndContinueLoadsIt()
    {
        Host.Load("Main");
        // A last level other than Tutorials1 makes the intro show Continue in place of Start.
        PlayerPrefs.SetString("LastLevelPlayed", "GOH3");
        Host.Run(4.5f);
        StartAnimation menu = Find<StartAnimation>();
        Assert.True(menu.continueBtn.gameObject.activeSelf);
        Assert.False(menu.startBtn.gameObject.activeSelf);
        menu.continueButton();
        Host.Frame();
        Assert.Equal("GOH3", Host.SceneName);
    }

    [Fact]
    public void CoinsLabelShiftsByItsDigitCountAtStart()
    {
        PlayerPrefs.SetInt("Coins", 1234);
        Host.Load("Main");
        Host.Frame();
        // A 4-digit balance places the coins label at x 1750 on the first frame.
        Assert.Equal(1750f, Find<GameManager>().coins.transform.position.x, 3);
    }

    [Fact]
    public void MenuTransitionsOpenEachScreenAndBackReturnsToTheStartMenu()
    {
        Host.Load("Main");
        Host.Run(5f);
        StartAnimation menu = Find<StartAnimation>();
        menu.levelsButton();
        Host.Frame();
        Assert.True(menu.LevelsCanvas.gameObject.activeSelf);
        // While the levels transition runs, the store button is not a raycast target. After 1.6
        // seconds the start canvas is off and the store button is almost transparent.
        Assert.False(menu.storeBtn.raycastTarget);
        Host.Run(1.6f);
        Assert.False(menu.startCanvas.gameObject.activeSelf);
        Assert.True(menu.storeBtn.color.a < 0.1f);
        // Back restores the start canvas and raycasts at once. The fade back above 0.9 alpha takes
        // up to a second.
        menu.backLevelsButton();
        Assert.True(menu.startCanvas.gameObject.activeSelf);
        Assert.False(menu.LevelsCanvas.gameObject.activeSelf);
        Assert.True(menu.storeBtn.raycastTarget);
        Host.Run(1f);
        Assert.True(menu.storeBtn.color.a > 0.9f);

        menu.storeButton();
        Host.Run(1.6f);
        Assert.True(menu.storeCanvas.gameObject.activeSelf);
        Assert.False(menu.startCanvas.gameObject.activeSelf);
        menu.backStoreButton();
        Assert.True(menu.startCanvas.gameObject.activeSelf && !menu.storeCanvas.gameObject.activeSelf);

        menu.customizeButton();
        Host.Run(1.6f);
        Assert.True(menu.customizeCanvas.gameObject.activeSelf);
        menu.backCustomizeButton();
        Assert.False(menu.customizeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void LeavingTheStoreRebuildsTheCustomiseList()
    {
        Host.Load("Main");
        Host.Run(5f);
        StartAnimation menu = Find<StartAnimation>();
        CustomizeManager customize = Find<CustomizeManager>();
        Assert.Equal(0, customize.itemsHolder.transform.childCount);
        menu.storeButton();
        // Equipment saved while the store is open does not appear in the customise list on the
        // next frame.
        PlayerPrefsX.SetStringArray("DirtbikeEquipment", new[] { "DirtbikeOrangeBodyRight" });
        Host.Frame();
        Assert.Equal(0, customize.itemsHolder.transform.childCount);
        // Only leaving the store triggers the rebuild, which shows one item. Afterwards
        // getCustomizeManagerUpdate reports false.
        menu.backStoreButton();
        Host.Frame();
        Assert.Equal(1, customize.itemsHolder.transform.childCount);
        Assert.False(menu.getCustomizeManagerUpdate());
    }
}
