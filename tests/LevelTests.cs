/*
 * Exercises the level scenes through the Host harness. Each test opens a level with the Level
 * helper and drives it with strokes, bike placement, rides, timed frame runs and direct calls on
 * LevelManager, SimpleDraw, PlayerMovement and TutorialLevel. It then checks scene objects, UI
 * state and saved PlayerPrefs. Level always loads Main before the level, so the starting save
 * exists, and it forces a known ink amount. Strokes are screen pixels on GameTest's 1920x1080
 * screen, while bike places and camera positions are world units. Tests that reload a level fetch
 * LevelManager again, because a reload brings a new instance.
 */
using System.Linq;
using EngineStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level scenes: start, drawing, riding, stars, victory, buttons, videos, tutorial.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Four screen points 100 pixels apart on one row, inside the drawing area, so one stroke gives
    /// four balls and three segments.
    /// </summary>
    static readonly Vector2[] Line = { new Vector2(700, 300), new Vector2(800, 300), new Vector2(900, 300), new Vector2(1000, 300) };

    /// <summary>Opens a level after the first-launch save, as from the menu; the pan is marked
    /// seen unless asked for.</summary>
    static LevelManager Level(string name, bool panSeen = true, float ink = 30)
    {
        // Main is loaded first, as from the menu, so the starting save is written before the level
        // reads it.
        Host.Load("Main");
        // The pan is skipped through the per-level key formed from the scene name plus ShowItems,
        // for example GOH1ShowItems.
        if (panSeen) PlayerPrefsX.SetBool(name + "ShowItems", true);
        Host.Load(name);
        // Ink is set after loading, so the level's own starting amount is replaced by a known tank
        // that the cost checks rely on.
        Find<SimpleDraw>().drawingAmount = ink;
        // One frame runs before the manager is returned, so tests start from a level that has
        // already been through one update.
        Host.Frame();
        return Find<LevelManager>();
    }

    /// <summary>
    /// Each accepted stroke adds one object tagged Holder, so the count of these equals the number
    /// of strokes drawn.
    /// </summary>
    static GameObject[] Holders() => GameObject.FindGameObjectsWithTag("Holder");

    /// <summary>
    /// The first WheelJoint2D on the active bike's first child. The gas and brake checks read its
    /// motor speed.
    /// </summary>
    static WheelJoint2D RearJoint() => Find<PlayerMovement>().GetActivePlayer().transform.GetChild(0).GetComponents<WheelJoint2D>()[0];

    [Fact]
    public void AFirstVisitPansOverTheLevelThenShowsTheGameAndEnablesDrawing()
    {
        // With panSeen false, the level opens on the item-pan camera, with the game UI hidden and
        // drawing refused.
        LevelManager lm = Level("GOH1", panSeen: false);
        Assert.False(lm.menuCanvas.gameObject.activeSelf || lm.victoryCanvas.gameObject.activeSelf || lm.suggestionCanvas.gameObject.activeSelf);
        Assert.False(lm.gameUI.gameObject.activeSelf);
        Assert.True(lm.showItemsCamera.enabled && !lm.mainCamera.enabled && lm.isCameraActive());
        Assert.Equal("GOH1", PlayerPrefs.GetString("LastLevelPlayed"));
        Transform bike = Find<PlayerMovement>().GetActivePlayer().transform;
        Assert.Equal("StartSportsBodyRight", bike.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("WheelX", bike.GetChild(2).GetComponent<SpriteRenderer>().sprite.name);
        Program.Stroke(Line);
        Assert.Empty(Holders());

        // Six seconds covers the pan. After it the main camera and game UI take over, the seen
        // flag is stored and the pan camera ends near x = 0.
        Host.Run(6f);
        Assert.True(lm.gameUI.gameObject.activeSelf && lm.mainCamera.enabled && !lm.showItemsCamera.enabled);
        Assert.False(lm.isCameraActive());
        Assert.True(PlayerPrefsX.GetBool("GOH1ShowItems"));
        Assert.InRange(lm.showItemsCamera.transform.position.x, -1f, 1f);
        Program.Stroke(Line);
        Assert.Single(Holders());
    }

    [Fact]
    public void ASecondVisitSkipsThePan()
    {
        LevelManager lm = Level("GOH1");
        Assert.True(lm.mainCamera.enabled && lm.gameUI.gameObject.activeSelf && !lm.isCameraActive());
        Program.Stroke(Line);
        Assert.Single(Holders());
    }

    [Fact]
    public void MoreThanTwoRestartsSlideInTheSkipSuggestion()
    {
        // Two restarts leave the suggestion icon at y 1200. The third restart brings it to about
        // 970 within a second, and the stored counter reads 3.
        LevelManager lm = Level("GOH1");
        for (int i = 0; i < 2; i++)
        {
            lm.restartGame();
            Host.Frame();
            // A restart reloads the scene, so the manager must be found again after each one.
            lm = Find<LevelManager>();
        }
        Host.Run(0.5f);
        Assert.Equal(1200f, lm.suggestionIcon.transform.position.y);
        lm.restartGame();
        Host.Frame();
        Host.Run(1f);
        Assert.Equal(3, PlayerPrefs.GetInt("RestartCounter"));
        Assert.InRange(Find<LevelManager>().suggestionIcon.transform.position.y, 970f, 971f);
    }

    [Fact]
    public void AStrokeOverThePlayAreaMakesBallsAndColliderSegmentsAndSpendsInk()
    {
        Level("GOH1");
        Program.Stroke(Line);
        // The second stroke has two points, one step right and one step up, so it makes two balls
        // and one diagonal segment.
        Program.Stroke(new Vector2(700, 600), new Vector2(800, 700));
        GameObject first = Host.Find("Holder1"), second = Host.Find("Holder2");
        Assert.Equal(2, Holders().Length);
        Transform[] parts = first.transform.Cast<Transform>().ToArray();
        Assert.Equal(4, parts.Count(p => p.name == "ballPrefab(Clone)"));
        Transform[] lines = parts.Where(p => p.name == "Line").ToArray();
        Assert.Equal(3, lines.Length);
        BoxCollider2D box = lines[0].GetChild(0).GetComponent<BoxCollider2D>();
        // A 100-pixel gap at screen height 1080 spans 10 world units over the full height, so step
        // = 100 * 10 / 1080 ≈ 0.926, the expected segment collider width.
        float step = 100 * 10f / 1080f;
        Assert.Equal(step, box.size.x, 3);
        Assert.Equal("Drawn", box.tag);
        Assert.Equal(3, second.transform.childCount);
        Slider ink = Find<SimpleDraw>().drawingSlider;
        float diagonal = Vector2.Distance(Vector2.zero, new Vector2(step, step));
        // Cost is 0.1 per ball (6 balls) plus each segment's length. Three straight steps and one
        // diagonal (0.926 × √2 ≈ 1.309) give 0.6 + 2.778 + 1.309 ≈ 4.687, leaving about 25.31.
        float spent = 6 * 0.1f + 3 * step + diagonal;
        Assert.Equal(30 - spent, ink.value, 3);
        // The label is written with each ball, before the segment to it is paid for.
        Assert.Equal((int)((30 - spent + diagonal) / 30 * 100) + "%", Find<SimpleDraw>().drawingPercentage.text);
    }

    [Fact]
    public void ATouchOverTheGameUIOrPastTheDrawingAreaDrawsNothing()
    {
        Level("GOH1");
        // These points lie over the game UI in the lower right, so no holder is made.
        Program.Stroke(new Vector2(1700, 120), new Vector2(1750, 150), new Vector2(1800, 180));
        Assert.Empty(Holders());
        // With the bike past the drawing area's end, the camera ray under the finger hits nothing.
        Program.PlaceBike(60, -3);
        Host.Run(0.1f);
        Program.Stroke(Line);
        Assert.Empty(Holders());
        // Neither refused stroke spends ink, so the slider stays at the 30 set by Level.
        Assert.Equal(30f, Find<SimpleDraw>().drawingSlider.value);
    }

    [Fact]
    public void EmptyInkStopsDrawingUntilItIsResumedAndDeleteLinesKeepsTheBalls()
    {
        // 1.5 ink cannot pay for Line (about 3.18 by the costs in the stroke test), so the tank
        // reaches 0 mid-stroke.
        Level("GOH1", ink: 1.5f);
        SimpleDraw draw = Find<SimpleDraw>();
        Program.Stroke(Line);
        Assert.Equal(0f, draw.drawingSlider.value);
        Program.Stroke(new Vector2(700, 600), new Vector2(900, 600));
        // The stroke drawn on an empty tank adds no holder.
        Assert.Single(Holders());
        int parts = Host.Find("Holder1").transform.childCount;
        // The stroke ended when the ink ran out, so the next one after resuming gets its own holder.
        draw.stopDrawing(false);
        Program.Stroke(new Vector2(700, 600), new Vector2(900, 600));
        // After resuming, Holder1 keeps its earlier child count, so the new stroke goes only into
        // a second holder.
        Assert.Equal(parts, Host.Find("Holder1").transform.childCount);
        Assert.Equal(2, Holders().Length);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Drawn"));
        // Deleting removes every Drawn-tagged collider, but three children are left in Holder1.
        draw.deleteLines();
        Host.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Drawn"));
        Assert.Equal(3, Host.Find("Holder1").transform.childCount);
    }

    [Fact]
    public void GasAndBrakesDriveTheRearMotorAndTheSpeedSlider()
    {
        Level("GOH1");
        PlayerMovement pm = Find<PlayerMovement>();
        // A short settle before pressing gas.
        Host.Run(0.3f);
        pm.pressDownGas();
        Host.Run(1f);
        float speed = RearJoint().motor.motorSpeed;
        // After a second of gas, the rear motor turns at about -1000 (negative), and the speed
        // slider shows its magnitude.
        Assert.InRange(speed, -1100f, -900f);
        Assert.Equal(-speed, pm.SpeedSlider.value);
        pm.pressUpGas();
        pm.pressDownBreaks();
        Host.Run(0.5f);
        // Releasing gas and braking brings both the motor speed and the slider to exactly 0 within
        // half a second.
        Assert.Equal(0f, RearJoint().motor.motorSpeed);
        Assert.Equal(0f, pm.SpeedSlider.value);
    }

    [Fact]
    public void TheCameraFollowsTheBikeAndASideChangeTurnsItAndEasesTheCamera()
    {
        Level("GOH1");
        PlayerMovement pm = Find<PlayerMovement>();
        SmoothFollow2D follow = Find<SmoothFollow2D>();
        Program.PlaceBike(5, -3);
        Host.Run(0.3f);
        // The camera's half-width in world units at aspect 1920/1080 is 5 × 1.778 ≈ 8.889.
        float halfWidth = 5f * 1920 / 1080;
        // The expected x is 5 − 0.03 × 2 × 8.889 ≈ 4.467. The follower keeps the bike slightly off
        // centre horizontally and at its height vertically.
        Assert.Equal(5 - (0.53f - 0.5f) * 2 * halfWidth, follow.transform.position.x, 2);
        Assert.Equal(-3f, follow.transform.position.y, 2);
        GameObject bike = pm.GetActivePlayer();
        // A grounded, upright bike keeps the same object on a side change. Only the body's x scale
        // flips, and the follow width moves between 0.2 and 0.8.
        pm.rotateChange();
        Host.Run(0.3f);
        Assert.Same(bike, pm.GetActivePlayer());
        Assert.True(bike.transform.GetChild(0).localScale.x < 0);
        Assert.Equal(0.8, System.Math.Round(follow.width, 2));
        pm.rotateChange();
        Host.Run(0.3f);
        Assert.True(bike.transform.GetChild(0).localScale.x > 0);
        Assert.Equal(0.2, System.Math.Round(follow.width, 2));
    }

    [Fact]
    public void AnAirborneBikeIsRebuiltInPlaceWithTheSavedSkins()
    {
        Level("GOH1");
        PlayerMovement pm = Find<PlayerMovement>();
        // Set before the side change, so the rebuilt bike shows this body while the first bike did
        // not.
        PlayerPrefs.SetString("PlayerBodyRight", "HarleyGreenBodyRight");
        // Placed at height 6, the bike is in the air when the side change happens.
        Program.PlaceBike(2, 6);
        Host.Run(0.3f);
        GameObject old = pm.GetActivePlayer();
        pm.rotateChange();
        Host.Frame();
        // Unity's overloaded equality reports a destroyed object as null, so this confirms the old
        // bike was removed.
        Assert.True(old == null);
        Transform body = pm.GetActivePlayer().transform.GetChild(0);
        Assert.Equal("Player_Right_Side(Clone)", pm.GetActivePlayer().name);
        Assert.Equal(new Vector3(2, 6, 0), body.position);
        Assert.Equal("HarleyGreenBodyRight", body.GetComponent<SpriteRenderer>().sprite.name);
        // The camera follower is pointed at the new body.
        Assert.Same(body, Find<SmoothFollow2D>().target);
    }

    [Fact]
    public void AnUpsideDownBikeOnTheGroundIsRebuilt()
    {
        Level("GOH1");
        PlayerMovement pm = Find<PlayerMovement>();
        Program.PlaceBike(2, -3);
        // The body is turned 180 degrees, so although it is on the ground, the side change still
        // replaces it.
        pm.GetActivePlayer().transform.GetChild(0).rotation = Quaternion.AngleAxis(180, Vector3.forward);
        Host.Run(0.3f);
        GameObject old = pm.GetActivePlayer();
        pm.rotateChange();
        Host.Frame();
        Assert.True(old == null);
        Assert.NotNull(pm.GetActivePlayer());
    }

    [Fact]
    public void ABikeWhoseRearWheelIsWedgedInADrawnLineIsLiftedOnASideChange()
    {
        Level("GOH1");
        PlayerMovement pm = Find<PlayerMovement>();
        Program.PlaceBike(2, -3);
        // A Drawn-tagged collider placed by hand at the rear wheel, without any stroke.
        var wedge = new GameObject("Segment") { tag = "Drawn" };
        wedge.transform.position = new Vector3(1.2f, -3.5f, 0);
        wedge.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.3f);
        Host.Run(0.3f);
        pm.rotateChange();
        // No frame runs after rotateChange, so the body is already at y 0 right after the call.
        Assert.Equal(0f, pm.GetActivePlayer().transform.GetChild(0).position.y, 3);
    }

    [Fact]
    public void AStarTouchedByTheBikePlaysTheStarSoundAndIsCollected()
    {
        Level("GOH1");
        Program.PlaceBike(-3, -3);
        // The ride from x -3 to 1 passes only the first star, which disappears while the second
        // remains.
        Program.RideTo(1);
        Assert.Null(Host.Find("Star1"));
        Assert.NotNull(Host.Find("Star2"));
        Assert.Equal("collectStar", Host.LastOneShot.clip.name);
        Assert.Equal(1f, Host.LastOneShot.volume);
    }

    [Fact]
    public void FinishingPaysByInkSavesStarsAndOpensTheNextLevel()
    {
        LevelManager lm = Level("GOH1");
        // Zero hides the four-times video button on the victory screen.
        lm.chanceTo4XCoins = 0;
        Program.PlaceBike(-3, -3);
        // Riding to x 21 reaches the finish. No ink was spent, so the win gives three stars and
        // the full 100 coins.
        Program.RideTo(21);
        Assert.True(lm.victoryCanvas.gameObject.activeSelf);
        Assert.Equal("victory", Host.LastOneShot.clip.name);
        // Winning level 1 while GOHOpenUntil is 1 (its starting value) opens level 2.
        Assert.Equal(2, PlayerPrefs.GetInt("GOHOpenUntil"));
        Assert.Equal(3, PlayerPrefs.GetInt("GOH1Stars"));
        Assert.Equal("3starsVictory", lm.starsHolder.sprite.name);
        Assert.Equal("gohTitle", lm.title.GetComponent<Image>().sprite.name);
        Assert.Equal("Level 1 Completed!", lm.completedText.text);
        Assert.Equal("+100", lm.coins.text);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("victory", lm.Window.GetComponent<Image>().sprite.name);
        Assert.False(lm.watchVideoButton.activeSelf);
        // After the win, checkVictory reports false.
        Assert.False(lm.checkVictory());
    }

    [Fact]
    public void AReplayPaysOnlyTheGainOverTheLevelsBestReward()
    {
        // With only 2 ink, the stroke cannot cover Line's cost (about 3.18), and this win pays 25.
        LevelManager lm = Level("GOH1", ink: 2);
        lm.chanceTo4XCoins = 0;
        Program.Stroke(Line);
        lm.victory();
        Assert.Equal("+25", lm.coins.text);
        Assert.Equal(25, PlayerPrefs.GetInt("Coins"));

        lm = Level("GOH1");
        lm.chanceTo4XCoins = 0;
        lm.victory();
        // A replay with full ink earns 100 in total, but only the 75 above the stored best of 25
        // is added, and the best becomes 100.
        Assert.Equal("+75", lm.coins.text);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(100, PlayerPrefs.GetInt("GOH1CoinsEarned"));

        lm = Level("GOH1", ink: 20);
        Program.Stroke(Line);
        Program.Stroke(new Vector2(700, 600), new Vector2(900, 600), new Vector2(1100, 600), new Vector2(1300, 600));
        lm.victory();
        // This replay keeps part of its ink and earns less than the best of 100. The coins panel
        // is hidden and the balance stays 100.
        Assert.InRange(int.Parse(lm.drawPercentage.text.TrimEnd('%')), 40, 69);
        Assert.False(lm.coinsHolder.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void AWinKeepsTheBestStarsAndOnlyTheFurthestLevelOpensTheNext()
    {
        // The stored three stars are set before the level opens. The win below collects no stars
        // yet keeps the stored 3.
        PlayerPrefs.SetInt("GOH1Stars", 3);
        LevelManager lm = Level("GOH1");
        // Level 1 is not the furthest open level when 5 is open, so the win leaves GOHOpenUntil at
        // 5.
        PlayerPrefs.SetInt("GOHOpenUntil", 5);
        lm.victory();
        Assert.Equal("NoStarsVictory", lm.starsHolder.sprite.name);
        Assert.Equal(3, PlayerPrefs.GetInt("GOH1Stars"));
        Assert.Equal(5, PlayerPrefs.GetInt("GOHOpenUntil"));
    }

    [Fact]
    public void WinningAWorldsLastLevelOpensTheNextWorld()
    {
        Host.Load("Main");
        // The flag is set after Main has loaded, so it is not replaced by the starting save.
        PlayerPrefsX.SetBool("GOHAllClosed", true);
        // Tutorials1 is the last level of Tutorials, which has one level in the starting save.
        // Winning it clears the GOH lock and shows the next-world continue sprite.
        LevelManager lm = Level("Tutorials1");
        lm.victory();
        Assert.False(PlayerPrefsX.GetBool("GOHAllClosed"));
        Assert.Equal("nextWorld", lm.continueBtn.GetComponent<Image>().sprite.name);

        // The last GOH level has no world after it, so the continue button is left with no sprite.
        lm = Level("GOH" + Scenes.LevelsInGOH);
        lm.victory();
        Assert.Null(lm.continueBtn.GetComponent<Image>().sprite);
    }

    [Fact]
    public void TheRestartZoneRestartsTheLevelBeforeAWinAndNotAfter()
    {
        LevelManager lm = Level("GOH1");
        // The ride from 27 to 31 crosses the restart zone. A new LevelManager instance shows the
        // scene reloaded, and the restart counter reads 1.
        Program.PlaceBike(27, -3);
        Program.RideTo(31);
        Assert.NotSame(lm, Find<LevelManager>());
        Assert.Equal(1, PlayerPrefs.GetInt("RestartCounter"));

        Host.Frame();
        lm = Find<LevelManager>();
        // After a win, the same ride keeps the instance and the counter.
        lm.victory();
        Program.PlaceBike(27, -3);
        Program.RideTo(31);
        Assert.Same(lm, Find<LevelManager>());
        Assert.Equal(1, PlayerPrefs.GetInt("RestartCounter"));
    }

    [Fact]
    public void LevelButtonsGoToTheNextLevelAndTheMainMenu()
    {
        LevelManager lm = Level("GOH1");
        // The counter is primed with a nonzero value so the reset to 0 by each navigation button
        // is visible.
        PlayerPrefs.SetInt("RestartCounter", 2);
        lm.goToNextLevel();
        Host.Frame();
        Assert.Equal("GOH2", Host.SceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
        PlayerPrefs.SetInt("RestartCounter", 2);
        Find<LevelManager>().goToMainMenu();
        Host.Frame();
        Assert.Equal("Main", Host.SceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
        Level("GOH1").mainMenu();
        Host.Frame();
        Assert.Equal("Main", Host.SceneName);
    }

    [Fact]
    public void ThePauseMenuStopsDrawingAndEscapeOpensItOnAndroid()
    {
        LevelManager lm = Level("GOH1");
        lm.showMenu();
        Assert.True(lm.menuCanvas.gameObject.activeSelf);
        // While the pause menu is open, a stroke in the drawing area is ignored. After hideMenu it
        // is accepted again.
        Program.Stroke(new Vector2(200, 500), new Vector2(300, 500));
        Assert.Empty(Holders());
        lm.hideMenu();
        Assert.False(lm.menuCanvas.gameObject.activeSelf);
        Program.Stroke(Line);
        Assert.Single(Holders());
        // Escape only opens the pause menu once the platform is Android.
        Host.Platform = RuntimePlatform.Android;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(lm.menuCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void TheSoundToggleMutesTheSoundPlayer()
    {
        LevelManager lm = Level("GOH1");
        SoundPlayer sp = Find<SoundPlayer>();
        // soundOn stores Sound as false and shows the sound-off icon, so one-shots then play at
        // volume 0.
        lm.soundOn();
        Assert.False(PlayerPrefsX.GetBool("Sound"));
        Assert.True(lm.soundOffGO.activeSelf && !lm.soundOnGO.activeSelf);
        sp.starSound();
        Assert.Equal(0f, Host.LastOneShot.volume);
        lm.soundOff();
        sp.starSound();
        Assert.Equal(1f, Host.LastOneShot.volume);
        // The stored choice carries into a freshly loaded level, which starts muted with the
        // sound-on icon hidden.
        PlayerPrefsX.SetBool("Sound", false);
        Host.Load("GOH1");
        Host.Frame();
        Find<SoundPlayer>().victorySound();
        Assert.Equal(0f, Host.LastOneShot.volume);
        Assert.False(Find<LevelManager>().soundOnGO.activeSelf);
    }

    [Fact]
    public void TheSuggestionVideoSkipsToTheNextLevel()
    {
        LevelManager lm = Level("GOH1");
        lm.showSuggestionWindow();
        Assert.True(lm.suggestionCanvas.gameObject.activeSelf);
        lm.hideSuggestionWindow();
        Assert.False(lm.suggestionCanvas.gameObject.activeSelf);
        // A counter of 3 (the value that brings the suggestion in) is cleared when the video moves
        // to GOH2.
        PlayerPrefs.SetInt("RestartCounter", 3);
        lm.watchVideoSuggestion();
        Host.Frame();
        Assert.Equal("GOH2", Host.SceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
    }

    [Fact]
    public void TheFourTimesVideoPaysThreeTimesMore()
    {
        LevelManager lm = Level("GOH1");
        // A value of 10 shows the video button on the victory screen, unlike the 0 used elsewhere.
        lm.chanceTo4XCoins = 10;
        lm.victory();
        Assert.True(lm.watchVideoButton.activeSelf);
        lm.watchVideo4X();
        // The base 100 plus three times more gives 400. The button hides afterwards, and the scene
        // does not change.
        Assert.Equal("+400", lm.coins.text);
        Assert.Equal(400, PlayerPrefs.GetInt("Coins"));
        Assert.False(lm.watchVideoButton.activeSelf);
        Assert.Equal("GOH1", Host.SceneName);
    }

    [Fact]
    public void TheTutorialStepsThroughItsPanelsAndTheSignShowsTheLastTwo()
    {
        Level("Tutorials1", panSeen: false);
        TutorialLevel tl = Find<TutorialLevel>();
        // The tutorial canvas is still hidden at one second and shows its first panel by six
        // seconds.
        Host.Run(1f);
        Assert.False(tl.TutorialCanvas.gameObject.activeSelf);
        Host.Run(5f);
        Assert.True(tl.TutorialCanvas.gameObject.activeSelf && tl.one.activeSelf);
        tl.x1();
        Assert.True(tl.two.activeSelf && !tl.one.activeSelf);
        tl.x2();
        Assert.True(tl.three.activeSelf && !tl.two.activeSelf);
        // Drawing is refused while the tutorial's panels are open and accepted after x3 closes
        // them.
        Program.Stroke(Line);
        Assert.Empty(Holders());
        tl.x3();
        Assert.False(tl.TutorialCanvas.gameObject.activeSelf);
        Program.Stroke(Line);
        Assert.Single(Holders());

        Program.PlaceBike(5, -3);
        // Riding to x 8 reopens the canvas on panel four, and TutorialSign is missing or inactive.
        Program.RideTo(8);
        Assert.True(tl.TutorialCanvas.gameObject.activeSelf && tl.four.activeSelf && tl.xFour.activeSelf);
        Assert.False(Host.Find("TutorialSign") != null && Host.Find("TutorialSign").activeSelf);
        tl.x4();
        Assert.True(tl.five.activeSelf && !tl.four.activeSelf);
        // The stroke made while panel five is open adds no holder. After the second x4 closes the
        // canvas, drawing works again.
        Program.Stroke(new Vector2(700, 600), new Vector2(900, 600));
        Assert.Single(Holders());
        tl.x4();
        Assert.False(tl.TutorialCanvas.gameObject.activeSelf);
        Program.Stroke(new Vector2(700, 600), new Vector2(900, 600));
        Assert.Equal(2, Holders().Length);
    }
}
