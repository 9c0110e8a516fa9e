/*
 * Drives the level picker, store and customise screens of the loaded "Main" scene. Each test seeds
 * PlayerPrefs, opens the menu through OpenMain and calls a menu button method, then advances a
 * frame before looking up the screen's manager. It then taps the on-screen positions of generated
 * grid children and asserts on sprites, texts, saved prefs and the scene name. Every pref a test
 * seeds is written before OpenMain runs.
 */
using System.Linq;
using EngineStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The level picker, store and customise screens, answered through touches.</summary>
public class ScreensTests : GameTest
{
    /// <summary>
    /// Loads Main and runs the host for five simulated seconds before returning the StartAnimation,
    /// so every menu button call comes after that delay.
    /// </summary>
    StartAnimation OpenMain()
    {
        Host.Load("Main");
        Host.Run(5f);
        return Find<StartAnimation>();
    }

    /// <summary>
    /// Row is a child of LevelHolder and column a child of that row, so Button(levels, 3, 0) is GOH
    /// level 1 and Button(levels, 5, 1) is GOH level 10.
    /// </summary>
    static Transform Button(LevelsUIManager levels, int row, int column) => levels.LevelHolder.transform.GetChild(row).GetChild(column);

    [Fact]
    public void LevelPickerListsEachWorldAndAnOpenButtonLoadsItsLevel()
    {
        // Two saved stars for GOH1 should show as the "2stars" sprite on that button's third
        // child, while the tutorial button at row 1 has nothing saved and shows "NoStars".
        PlayerPrefs.SetInt("GOH1Stars", 2);
        OpenMain().levelsButton();
        Host.Frame();
        LevelsUIManager levels = Find<LevelsUIManager>();
        // Eight rows are expected; rows 0 and 2 hold a title image as their first child, and rows
        // 1, 3 and 5 hold level buttons.
        Assert.Equal(8, levels.LevelHolder.transform.childCount);
        Assert.Equal("tutorialsTitle", levels.LevelHolder.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("gohTitle", levels.LevelHolder.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite.name);
        Transform goh1 = Button(levels, 3, 0);
        Assert.Equal("1", goh1.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("2stars", goh1.GetChild(2).GetComponent<Image>().sprite.name);
        Assert.Equal("NoStars", Button(levels, 1, 0).GetChild(2).GetComponent<Image>().sprite.name);
        // For GOH10 the number label is the second child, and the first child is expected 30 units
        // left of the button's x, compared to three decimal places.
        Transform goh10 = Button(levels, 5, 1);
        Assert.Equal("10", goh10.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(goh10.position.x - 30, goh10.GetChild(0).position.x, 3);

        // Tapping at the button's own world position is enough to load GOH1 one frame later.
        Vector3 at = goh1.position;
        Program.Tap(at.x, at.y);
        Host.Frame();
        Assert.Equal("GOH1", Host.SceneName);
    }

    [Fact]
    public void LockedLevelsShowTheLockAndIgnoreTaps()
    {
        // Only Tutorials and GOH are named and tutorials are marked all closed, so GOH2 and the
        // first tutorial button are expected to use the locked sprite.
        PlayerPrefsX.SetStringArray("LevelGroupsNames", new[] { "Tutorials", "GOH" });
        PlayerPrefsX.SetBool("TutorialsAllClosed", true);
        OpenMain().levelsButton();
        Host.Frame();
        LevelsUIManager levels = Find<LevelsUIManager>();
        Transform goh2 = Button(levels, 3, 1);
        Transform tutorial = Button(levels, 1, 0);
        Assert.Equal("lockedLevelButton", goh2.GetComponent<Image>().sprite.name);
        Assert.Equal("lockedLevelButton", tutorial.GetComponent<Image>().sprite.name);
        // A locked button carries no EventTrigger, which is why both taps below leave the scene on
        // Main.
        Assert.Null(goh2.GetComponent<EventTrigger>());
        Program.Tap(goh2.position.x, goh2.position.y);
        Program.Tap(tutorial.position.x, tutorial.position.y);
        Host.Frame();
        Assert.Equal("Main", Host.SceneName);
    }

    [Fact]
    public void StoreBuysATappedItemWhenTheCoinsCoverIt()
    {
        StartAnimation menu = OpenMain();
        // The first item costs 750 and 250 coins remain after buying it, so the two addCoins calls
        // must add 1000 coins in total.
        Find<GameManager>().addCoins();
        Find<GameManager>().addCoins();
        menu.storeButton();
        Host.Frame();
        StoreManager store = Find<StoreManager>();
        Assert.Equal(8, store.itemsHolder.transform.childCount);
        Transform first = store.itemsHolder.transform.GetChild(0);
        Assert.Equal("750", first.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("DirtbikeBlueTypeTwoBodyRight", first.GetChild(1).GetComponent<Image>().sprite.name);

        // The tap only opens the confirmation panel with its yes image; the purchase happens in
        // yes().
        Program.Tap(first.position.x, first.position.y);
        Assert.True(store.panel.gameObject.activeSelf && store.yesImg.gameObject.activeSelf);
        store.yes();
        Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("250", store.textCoins.GetComponent<Text>().text);
        // BoughtBodyDirtbike holds one flag per grid item (eight), with index 0 set after buying
        // the first item; the item's sprite name is appended to DirtbikeEquipment and its price
        // text is cleared.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("BoughtBodyDirtbike"));
        Assert.Equal(new[] { "DirtbikeBlueTypeTwoBodyRight" }, PlayerPrefsX.GetStringArray("DirtbikeEquipment"));
        Assert.Equal(store.boughtItem, first.GetComponent<Image>().sprite);
        Assert.Equal("", first.GetChild(0).GetComponent<Text>().text);
        // After 0.3 seconds the confirmation panel is expected to be hidden again.
        Host.Run(0.3f);
        Assert.False(store.panel.gameObject.activeSelf);
    }

    [Fact]
    public void StoreWithoutEnoughCoinsShowsTheNoCoinsImageAndPaysNothing()
    {
        StartAnimation menu = OpenMain();
        menu.storeButton();
        Host.Frame();
        StoreManager store = Find<StoreManager>();
        Transform first = store.itemsHolder.transform.GetChild(0);
        Program.Tap(first.position.x, first.position.y);
        store.yes();
        // With zero coins, yes() raises noCoinsImg to full alpha and leaves Coins and
        // DirtbikeEquipment untouched; after one second the alpha has dropped below 1.
        Assert.Equal(1f, store.noCoinsImg.color.a);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Empty(PlayerPrefsX.GetStringArray("DirtbikeEquipment"));
        Host.Run(1f);
        Assert.True(store.noCoinsImg.color.a < 1f);
    }

    [Fact]
    public void StoreNoClosesTheDialogAndTapsAreIgnoredWithoutATouch()
    {
        StartAnimation menu = OpenMain();
        menu.storeButton();
        Host.Frame();
        StoreManager store = Find<StoreManager>();
        // Calling buyItem with no item tapped leaves the panel closed, while tapping an item opens
        // it.
        store.buyItem();
        Assert.False(store.panel.gameObject.activeSelf);
        Transform first = store.itemsHolder.transform.GetChild(0);
        Program.Tap(first.position.x, first.position.y);
        Assert.True(store.panel.gameObject.activeSelf);
        store.no();
        // no() turns off raycasts on noImg at once, and both the raycasts and the hidden panel
        // come back within 0.3 seconds.
        Assert.False(store.noImg.raycastTarget);
        Host.Run(0.3f);
        Assert.False(store.panel.gameObject.activeSelf);
        Assert.True(store.noImg.raycastTarget);
    }

    [Fact]
    public void StoreTabsRebuildTheGridAndBoughtItemsStayBought()
    {
        // 5000 coins cover the wheel bought below.
        PlayerPrefs.SetInt("Coins", 5000);
        StartAnimation menu = OpenMain();
        menu.storeButton();
        StoreManager store = Find<StoreManager>();
        // setShowItem("W") switches the grid to wheels; the second entry is WheelX, and buying it
        // sets index 1 of BoughtWheels.
        store.setShowItem("W");
        Host.Frame();
        Transform second = store.itemsHolder.transform.GetChild(1);
        Assert.Equal("WheelX", second.GetChild(1).GetComponent<Image>().sprite.name);
        Program.Tap(second.position.x, second.position.y);
        store.yes();
        Assert.Equal(new[] { "WheelX" }, PlayerPrefsX.GetStringArray("WheelsEquipment"));
        Assert.Equal(1, PlayerPrefsX.GetIntArray("BoughtWheels")[1]);
        Host.Run(0.3f);

        // Switching to type H and the B tab gives nine items and moves highlightTop to (1270, 783,
        // 0).
        store.setType("H");
        store.setShowItem("B");
        Host.Frame();
        Assert.Equal(9, store.itemsHolder.transform.childCount);
        Assert.Equal(new Vector3(1270, 783, 0), store.highlightTop.transform.position);
        store.setShowItem("W");
        Host.Frame();
        second = store.itemsHolder.transform.GetChild(1);
        // After the grid is rebuilt, the bought wheel keeps the boughtItem sprite, its third child
        // stops catching raycasts and a tap no longer opens the panel.
        Assert.Equal(store.boughtItem, second.GetComponent<Image>().sprite);
        Assert.False(second.GetChild(2).GetComponent<Image>().raycastTarget);
        Program.Tap(second.position.x, second.position.y);
        Assert.False(store.panel.gameObject.activeSelf);
    }

    [Fact]
    public void CustomiseHighlightsOnTheFirstTapAndEquipsOnTheSecond()
    {
        // The two owned dirtbike bodies are listed in the order saved, while the scene starts with
        // the StartSportsBodyRight body.
        PlayerPrefsX.SetStringArray("DirtbikeEquipment", new[] { "DirtbikeOrangeBodyRight", "DirtbikeYellowBodyRight" });
        StartAnimation menu = OpenMain();
        CustomizeManager customize = Find<CustomizeManager>();
        Assert.Equal("StartSportsBodyRight", customize.body.GetComponent<SpriteRenderer>().sprite.name);
        menu.customizeButton();
        Host.Frame();
        Transform first = customize.itemsHolder.transform.GetChild(0);
        Transform second = customize.itemsHolder.transform.GetChild(1);
        Assert.Equal("DirtbikeYellowBodyRight", second.GetChild(0).GetComponent<Image>().sprite.name);

        // The first tap only highlights an item by raising its second child's alpha to 1, and
        // nothing is saved yet.
        Program.Tap(first.position.x, first.position.y);
        Assert.Equal(1f, first.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal("StartSportsBodyRight", PlayerPrefs.GetString("PlayerBodyRight"));
        // Tapping another item moves the highlight, and tapping the highlighted item again equips
        // it: the Right and matching Left body names are saved and the body sprite changes.
        Program.Tap(second.position.x, second.position.y);
        Assert.Equal(0f, first.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal(1f, second.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal("StartSportsBodyRight", PlayerPrefs.GetString("PlayerBodyRight"));
        Program.Tap(second.position.x, second.position.y);
        Assert.Equal("DirtbikeYellowBodyRight", PlayerPrefs.GetString("PlayerBodyRight"));
        Assert.Equal("DirtbikeYellowBodyLeft", PlayerPrefs.GetString("PlayerBodyLeft"));
        Assert.Equal("DirtbikeYellowBodyRight", customize.body.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CustomiseWheelsEquipBothWheelsAndOtherTabsListTheirOwnItems()
    {
        PlayerPrefsX.SetStringArray("WheelsEquipment", new[] { "WheelRedStar" });
        PlayerPrefsX.SetStringArray("HarleyEquipment", new[] { "HarleyGreenBodyRight", "HarleyPurpleBodyRight", "HarleyYellowBodyRight" });
        StartAnimation menu = OpenMain();
        CustomizeManager customize = Find<CustomizeManager>();
        menu.customizeButton();
        // With three Harley bodies saved, the H tab lists exactly three items.
        customize.setItems("H");
        Host.Frame();
        Assert.Equal(3, customize.itemsHolder.transform.childCount);
        customize.setItems("W");
        Host.Frame();
        // The wheels tab puts the highlight at (1583, 299, 0).
        Assert.Equal(new Vector3(1583, 299, 0), customize.highLight.transform.position);
        Transform wheel = customize.itemsHolder.transform.GetChild(0);
        // The second tap equips the wheel, setting PlayerWheels and both the rear and front wheel
        // sprites while leaving the saved body unchanged.
        Program.Tap(wheel.position.x, wheel.position.y);
        Program.Tap(wheel.position.x, wheel.position.y);
        Assert.Equal("WheelRedStar", PlayerPrefs.GetString("PlayerWheels"));
        Assert.Equal("WheelRedStar", customize.rearWheel.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("WheelRedStar", customize.frontWheel.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("StartSportsBodyRight", PlayerPrefs.GetString("PlayerBodyRight"));
    }
}
