// The host's part: builds each scene in code as the saved Unity scene would hold it (objects,
// components, inspector values, references and prefabs) and registers them in build order.
using EngineStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Number of GOH levels registered, GOH1 to GOH20, which follow Tutorials1 in the build order.
    /// </summary>
    public const int LevelsInGOH = 20;

    public static void Register()
    {
        // Registration order is the build order: Start is index 0, Main 1, Tutorials1 2, then GOH1
        // to GOH20 at 3 to 22. Each build delegate is stored for the host to run.
        Host.AddScene("Start", BuildStart);
        Host.AddScene("Main", BuildMain);
        Host.AddScene("Tutorials1", () => BuildLevel("Tutorials1", "GOH1"));
        for (int i = 1; i <= LevelsInGOH; i++)
        {
            // Copying i gives each lambda its own number. The loop variable of a for is shared by
            // all iterations, so otherwise every scene would be built with the 21 left after the
            // loop.
            int n = i;
            // Each level's next is the following one, and the last, GOH20, leads back to Main.
            Host.AddScene("GOH" + n, () => BuildLevel("GOH" + n, n < LevelsInGOH ? "GOH" + (n + 1) : "Main"));
        }
    }

    /// <summary>
    /// x and y are local to the parent, or world coordinates when parent is null.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    /// <summary>A UI object: its position is in screen pixels, its rect w x h around it.</summary>
    static GameObject Ui(string name, Transform parent, float x, float y, float w, float h)
    {
        // The RectTransform is passed to the constructor so that the cast to RectTransform below
        // works.
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
        return g;
    }

    /// <summary>
    /// With raycast false the image takes no part in pointer raycasts, so titles, highlights and
    /// other decoration never catch a touch.
    /// </summary>
    static Image Img(string name, Transform parent, float x, float y, float w, float h, bool raycast = true)
    {
        Image image = Ui(name, parent, x, y, w, h).AddComponent<Image>();
        image.raycastTarget = raycast;
        return image;
    }

    static Text Txt(string name, Transform parent, float x, float y, string text)
    {
        // Labels are fixed at 160 by 60 whatever their text, and never take part in raycasts.
        Text label = Ui(name, parent, x, y, 160, 60).AddComponent<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    static Canvas NewCanvas(string name, bool active = true)
    {
        var g = new GameObject(name);
        Canvas canvas = g.AddComponent<Canvas>();
        // EventSystem.Dispatch finds graphics only through GraphicRaycasters, so without this one
        // the canvas would ignore every touch.
        g.AddComponent<GraphicRaycaster>();
        // An inactive canvas, such as the quit window or the tutorial panels, stays hidden until a
        // script activates it.
        g.SetActive(active);
        return canvas;
    }

    /// <summary>
    /// World sprites have no parent, so x and y are world units, not screen pixels.
    /// </summary>
    static SpriteRenderer Sprite(string name, float x, float y) => Obj(name, null, x, y).AddComponent<SpriteRenderer>();

    static GridLayoutGroup Grid(GameObject g, float cellW, float cellH, Vector2 spacing, int columns)
    {
        GridLayoutGroup grid = g.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(cellW, cellH);
        grid.spacing = spacing;
        // Callers pass 1 for the level list and 4 for the level rows and the customise items.
        grid.constraintCount = columns;
        return grid;
    }

    static void BuildStart()
    {
        // The Start scene has only a camera and ScreenResolution. Program waits for it to move on
        // to Main.
        Obj("Main Camera", null, 0, 0).AddComponent<Camera>();
        Obj("ScreenResolution", null, 0, 0).AddComponent<ScreenResolution>();
    }

    static void BuildMain()
    {
        // The camera sits at z −10, in front of the sprites placed at z 0.
        Obj("Main Camera", null, 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        GameObject managers = Obj("Managers", null, 0, 0);
        // All five menu managers share one object, Managers, and Host.Find locates each by type.
        GameManager gm = Add<GameManager>(managers);
        StoreManager store = Add<StoreManager>(managers);
        StartAnimation anim = Add<StartAnimation>(managers);
        LevelsUIManager levels = Add<LevelsUIManager>(managers);
        CustomizeManager customize = Add<CustomizeManager>(managers);
        // Dispatch uses the first active EventSystem it finds; each scene builds one.
        EventSystem events = Add<EventSystem>(Obj("EventSystem", null, 0, 0));

        // Intro sprites in the world.
        anim.Logo = Sprite("Logo", 0, 8).gameObject;
        anim.wallLeft = Sprite("WallLeft", -7, -7).gameObject;
        anim.wallRight = Sprite("WallRight", 7, -7).gameObject;
        anim.blackLine = Sprite("BlackLine", 3.1f, -2.3f).gameObject;
        anim.hand = Sprite("Hand", 3, -2.5f).gameObject;
        anim.bike = Sprite("Bike", 2, 0).gameObject;
        anim.levelsBg = Sprite("LevelsBackground", 0, 0).gameObject;
        anim.levelsClouds = Sprite("LevelsClouds", 0, 3).gameObject;

        // Start menu.
        Canvas start = NewCanvas("StartCanvas");
        Transform s = start.transform;
        anim.startCanvas = start;
        // Start and Continue occupy the same rectangle; PrintMenu reports whichever is active.
        anim.startBtn = Img("Start", s, 960, 420, 400, 120);
        anim.continueBtn = Img("Continue", s, 960, 420, 400, 120);
        anim.levelsBtn = Img("Levels", s, 960, 280, 400, 120);
        anim.storeBtn = Img("Store", s, 760, 140, 300, 120);
        anim.customizeBtn = Img("Customize", s, 1160, 140, 300, 120);
        anim.coinsImg = Img("CoinsIcon", s, 1650, 1010, 80, 80);
        // This one Coins label is shared: StartAnimation's coinsAmount, GameManager's coins and
        // the store's textCoins all point to it.
        Text coins = Txt("Coins", s, 1760, 1010, "0");
        FixTextPosition fix = Add<FixTextPosition>(coins.gameObject);
        // digits1 to digits5 step down by 10, from 20 to −20.
        fix.digits1 = 20;
        fix.digits2 = 10;
        fix.digits3 = 0;
        fix.digits4 = -10;
        fix.digits5 = -20;
        anim.coinsAmount = coins;
        gm.coins = coins.gameObject;
        // SoundOn and SoundOff occupy the same spot.
        gm.soundOnGO = Img("SoundOn", s, 80, 1000, 100, 100).gameObject;
        gm.soundOffGO = Img("SoundOff", s, 80, 1000, 100, 100).gameObject;
        gm.store = store;

        // Level picker.
        Canvas levelsCanvas = NewCanvas("LevelsCanvas");
        // The level picker canvas is referenced from both LevelsUIManager and StartAnimation.
        levels.levelsCanvas = levelsCanvas;
        anim.LevelsCanvas = levelsCanvas;
        anim.backLevels = Img("BackLevels", levelsCanvas.transform, 80, 1000, 100, 100);
        // LevelHolder is a one-column grid with 20 pixels between rows; PrintLevels walks its
        // children.
        levels.LevelHolder = Ui("LevelHolder", levelsCanvas.transform, 300, 950, 1400, 1000);
        Grid(levels.LevelHolder, 1200, 200, new Vector2(0, 20), 1);
        // The title template is a root with no parent and an image child at x 400, kept out of
        // raycasts. Host.Prefab takes the whole tree out of the scene, so it exists only as a
        // template.
        GameObject title = Ui("Title", null, 0, 0, 1200, 200);
        Img("TitleImage", title.transform, 400, 0, 600, 150, false);
        levels.TitlePrefab = Host.Prefab(title);
        // Five slots, so that rows[n] matches LevelsN; slot 0 stays null and is never read.
        GameObject[] rows = new GameObject[5];
        for (int n = 1; n <= 4; n++)
        {
            rows[n] = Ui("Levels" + n, null, 0, 0, 1200, 200);
            Grid(rows[n], 200, 200, new Vector2(40, 0), 4);
            // The returned root is the same object already in rows[n], so the result can be
            // dropped.
            Host.Prefab(rows[n]);
        }
        levels.Levels1Prefab = rows[1];
        levels.Levels2Prefab = rows[2];
        levels.Levels3Prefab = rows[3];
        levels.Levels4Prefab = rows[4];
        // The level button's children in order are 0 Number, 1 NumberShadow offset by (3, −3) and
        // 2 Stars. PrintLevels reads the text of child 0.
        Image button = Img("LevelButton", null, 0, 0, 200, 200);
        Txt("Number", button.transform, 0, 20, "1");
        Txt("NumberShadow", button.transform, 3, 17, "1");
        Img("Stars", button.transform, 0, -60, 150, 50, false);
        levels.LevelButtonPrefab = Host.Prefab(button.gameObject);

        // Store.
        Canvas storeCanvas = NewCanvas("StoreCanvas");
        // The same store canvas is referenced by StoreManager and StartAnimation.
        Transform st = storeCanvas.transform;
        store.canvas = storeCanvas;
        anim.storeCanvas = storeCanvas;
        anim.backBtnStore = Img("BackStore", st, 80, 1000, 100, 100);
        anim.storeTitle = Img("StoreTitle", st, 960, 960, 500, 100, false);
        anim.dirtBikeStore = Img("DirtbikeTab", st, 650, 783, 280, 100);
        anim.sportsStore = Img("SportsTab", st, 960, 783, 280, 100);
        anim.harleyStore = Img("HarleyTab", st, 1270, 783, 280, 100);
        anim.bodyStore = Img("BodyTab", st, 1700, 615, 250, 150);
        anim.wheelsStore = Img("WheelsTab", st, 1700, 445, 250, 150);
        anim.frontStore = Img("StoreFront", st, 1700, 900, 250, 100, false);
        // The highlights start over the first tab of each group, DirtbikeTab at (650, 783) and
        // BodyTab at (1700, 615), with matching sizes.
        store.highlightTop = Img("HighlightTop", st, 650, 783, 280, 100, false).gameObject;
        store.highlightRight = Img("HighlightRight", st, 1700, 615, 250, 150, false).gameObject;
        store.itemsHolder = Ui("StoreItems", st, 0, 0, 1920, 1080);
        store.textCoins = coins.gameObject;
        // BuyPanel covers the whole 1920 by 1080 layout and is a raycast target.
        store.panel = Img("BuyPanel", st, 960, 540, 1920, 1080);
        store.buyTitle = Img("BuyTitle", st, 960, 700, 600, 120, false);
        store.yesImg = Img("Yes", st, 800, 400, 200, 120);
        store.noImg = Img("No", st, 1120, 400, 200, 120);
        store.noCoinsImg = Img("NoCoins", st, 960, 540, 600, 200, false);
        // NoCoins starts fully transparent.
        store.noCoinsImg.color = new Color(1, 1, 1, 0);
        store.boughtItem = Host.Asset<Sprite>("boughtItem");
        store.eventSystem = events;
        // The store tile's children in order are 0 Price, 1 ItemImage and 2 PressArea; Program
        // reads children 0 and 1.
        Image tile = Img("StoreItem", null, 0, 0, 260, 260);
        Add<StoreItem>(tile.gameObject);
        Txt("Price", tile.transform, 0, 95, "0");
        Img("ItemImage", tile.transform, 0, 0, 200, 150, false);
        // PressArea is clear but still a raycast target over the full 260 by 260 tile, since only
        // its alpha is zero.
        Img("PressArea", tile.transform, 0, 0, 260, 260).color = new Color(1, 1, 1, 0);
        // itemPrefab is the tile root, taken out of the scene together with Price, ItemImage and
        // PressArea.
        store.itemPrefab = Host.Prefab(tile.gameObject);

        // Customise.
        Canvas customizeCanvas = NewCanvas("CustomizeCanvas");
        // The same customise canvas is referenced by CustomizeManager and StartAnimation.
        Transform c = customizeCanvas.transform;
        customize.customizeCanvas = customizeCanvas;
        anim.customizeCanvas = customizeCanvas;
        anim.customizeBackBtn = Img("BackCustomize", c, 80, 1000, 100, 100);
        anim.customizeTitle = Img("CustomizeTitle", c, 960, 960, 500, 100, false);
        anim.customizeDirtbikeTitle = Img("DirtbikeCategory", c, 1583, 800, 300, 150);
        anim.customizeSportsTitle = Img("SportsCategory", c, 1583, 633, 300, 150);
        anim.customizeHarleyTitle = Img("HarleyCategory", c, 1578, 469, 300, 150);
        Img("WheelsCategory", c, 1583, 299, 300, 150);
        // YellowTile starts on the Dirtbike category at (1583, 800) and is also the customise
        // manager's highLight.
        anim.yellowTile = Img("YellowTile", c, 1583, 800, 300, 150, false);
        anim.bikeTemporary = Img("BikePreviewBackground", c, 500, 850, 600, 300, false);
        customize.highLight = anim.yellowTile.gameObject;
        // Customise items sit in a four-column grid of 250 by 250 cells with no spacing.
        customize.itemsHolder = Ui("CustomizeItems", c, 200, 600, 1000, 500);
        Grid(customize.itemsHolder, 250, 250, Vector2.zero, 4);
        customize.sameTypeMessage = Img("SameTypeMessage", c, 960, 100, 600, 100, false);
        customize.animationManager = anim;
        customize.eventSystem = events;
        customize.offsetXHighlight = 0;
        // The preview parts are world sprites: the body at (−4, 2), the wheels one unit to either
        // side and half a unit lower.
        customize.body = Sprite("PreviewBody", -4, 2).gameObject;
        customize.rearWheel = Sprite("PreviewRearWheel", -5, 1.5f).gameObject;
        customize.frontWheel = Sprite("PreviewFrontWheel", -3, 1.5f).gameObject;
        // The customise item's children are 0 ItemSprite and 1 ItemHighlight, a clear raycast
        // target over the whole cell.
        Image item = Img("CustomizeItem", null, 0, 0, 250, 250);
        Add<CustomizeItem>(item.gameObject);
        Img("ItemSprite", item.transform, 0, 0, 200, 150, false);
        Img("ItemHighlight", item.transform, 0, 0, 250, 250).color = new Color(1, 1, 1, 0);
        customize.itemPrefab = Host.Prefab(item.gameObject);

        // Quit window.
        Canvas exit = NewCanvas("ExitCanvas", false);
        // The quit window's canvas starts hidden.
        Img("QuitWindow", exit.transform, 960, 540, 900, 500);
        gm.exitCanvas = exit;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Child order matters: 0 is the body, 1 the rear wheel and 2 the front wheel, as
    /// Program.PlaceBike reads them. The wheels sit 0.8 to either side of the body and 0.5 below
    /// it; each has a Rigidbody2D, a 0.6 box and a Marker child.
    /// </summary>
    static GameObject BikePrefab()
    {
        var root = new GameObject("Player_Right_Side");
        GameObject body = Obj("CarBody_Right", root.transform, 0, 0);
        Add<SpriteRenderer>(body);
        Add<Rigidbody2D>(body);
        Box(body, 2f, 0.8f, false);
        GameObject rear = Obj("backWheel_Right", root.transform, -0.8f, -0.5f);
        GameObject front = Obj("frontWheel_Right", root.transform, 0.8f, -0.5f);
        foreach (GameObject wheel in new[] { rear, front })
        {
            Add<Rigidbody2D>(wheel);
            Box(wheel, 0.6f, 0.6f, false);
            Add<SpriteRenderer>(wheel);
            Obj("Marker", wheel.transform, 0, 0);
        }
        // Two WheelJoint2D components go on the body; their connected bodies are not set here.
        Add<WheelJoint2D>(body);
        Add<WheelJoint2D>(body);
        // From and To sit 0.5 and 1.5 above the body's centre, and FromToBack and FromToFront at
        // ±0.7 across and 0.2 below.
        Obj("From", body.transform, 0, 0.5f);
        Obj("To", body.transform, 0, 1.5f);
        Obj("FromToBack", body.transform, -0.7f, -0.2f);
        Obj("FromToFront", body.transform, 0.7f, -0.2f);
        return Host.Prefab(root);
    }

    /// <summary>
    /// Every level, tutorial or GOH, is built the same way. next becomes lm.nextLevelName, and only
    /// Tutorials1 gets the tutorial objects at the end.
    /// </summary>
    static void BuildLevel(string level, string next)
    {
        bool tutorial = level == "Tutorials1";
        // The Player object holds only PlayerMovement; the bike itself comes from RightSidePrefab.
        PlayerMovement pm = Add<PlayerMovement>(Obj("Player", null, 0, 0));
        GameObject sound = Obj("SoundPlayer", null, 0, 0);
        Add<AudioSource>(sound);
        SoundPlayer sp = Add<SoundPlayer>(sound);
        sp.collectStar = Host.Asset<AudioClip>("collectStar");
        sp.victory = Host.Asset<AudioClip>("victory");
        GameObject mainCamera = Obj("Main Camera", null, 0, 0);
        // Both cameras sit at z −10, and follow tracks pm.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Camera cam = Add<Camera>(mainCamera);
        SmoothFollow2D follow = Add<SmoothFollow2D>(mainCamera);
        follow.player = pm;
        GameObject managers = Obj("LevelManager", null, 0, 0);
        LevelManager lm = Add<LevelManager>(managers);
        SimpleDraw draw = Add<SimpleDraw>(managers);
        AdsManager ads = Add<AdsManager>(managers);
        ads.lm = lm;
        EventSystem events = Add<EventSystem>(Obj("EventSystem", null, 0, 0));

        GameObject itemsCameraObject = Obj("Items Camera", null, 0, 0);
        itemsCameraObject.transform.position = new Vector3(0, 0, -10);
        Camera itemsCamera = Add<Camera>(itemsCameraObject);
        // The camera points come in order: x 15, then x 0.
        lm.cameraMovePositions = new[] { Obj("CameraPoint1", null, 15, 0), Obj("CameraPoint2", null, 0, 0) };

        // The world: drawing area, ground, stars, finish and the restart zone past it.
        GameObject area = Obj("DrawingArea", null, 10, 0);
        // The drawing area trigger, 80 by 24 and centred at (10, 0), spans x −30 to 50 and y −12
        // to 12.
        area.tag = "DrawingArea";
        Box(area, 80, 24, true);
        // The ground's top is at y −4. Wheels at y −3.5 with 0.6 boxes reach down to −3.8, just
        // above it, for a bike body at the start height of −3.
        GameObject ground = Obj("Ground", null, 10, -4.5f);
        ground.tag = "Wall";
        Box(ground, 80, 1, false);
        GameObject startPosition = Obj("StartPosition", null, -5, -3);
        for (int i = 0; i < 3; i++)
        {
            // Stars at x 0, 5 and 10, all at y −3.
            GameObject star = Obj("Star" + (i + 1), null, i * 5, -3);
            Box(star, 0.5f, 0.5f, true);
            collectStar cs = Add<collectStar>(star);
            cs.lm = lm;
            cs.sp = sp;
        }
        // Finish at x 20, and the restart zone 10 further on at x 30.
        GameObject finish = Obj("Finish", null, 20, -3);
        Box(finish, 1, 4, true);
        Add<VictoryTrigger>(finish).lm = lm;
        GameObject restart = Obj("RestartZone", null, 30, -3);
        Box(restart, 1, 4, true);
        Add<TriggerRestart>(restart).lm = lm;

        // Game UI: ink and speed sliders, gas and brake pedals, sound and pause, skip suggestion.
        Canvas gameUI = NewCanvas("GameUI");
        // The game UI canvas is active from the start.
        Transform g = gameUI.transform;
        Img("Brakes", g, 170, 150, 250, 250);
        Img("Gas", g, 1750, 150, 250, 250);
        Img("Pause", g, 70, 1010, 100, 100);
        Img("Restart", g, 190, 1010, 100, 100);
        Img("DeleteLines", g, 310, 1010, 100, 100);
        GameObject inkSlider = Ui("InkSlider", g, 900, 1020, 600, 60);
        Img("InkBackground", inkSlider.transform, 0, 0, 600, 60);
        Slider ink = Add<Slider>(inkSlider);
        // One InkPercentage label is shared by SimpleDraw and LevelManager; it reads 100% until a
        // script changes it.
        Text percentage = Txt("InkPercentage", g, 1260, 1020, "100%");
        GameObject speedSlider = Ui("SpeedSlider", g, 960, 80, 600, 40);
        Img("SpeedBackground", speedSlider.transform, 0, 0, 600, 40, false);
        Slider speed = Add<Slider>(speedSlider);
        speed.maxValue = 2000;
        Image soundOn = Img("SoundOn", g, 1850, 1010, 100, 100);
        Image soundOff = Img("SoundOff", g, 1850, 1010, 100, 100);
        // At y 1200 the suggestion icon starts above the 1080-pixel layout the rest of the UI
        // uses.
        Image suggestionIcon = Img("SuggestionIcon", g, 1600, 1200, 120, 120);

        // The menu, victory and suggestion canvases are built active, like GameUI.
        Canvas menu = NewCanvas("MenuCanvas");
        Img("MenuPanel", menu.transform, 960, 540, 800, 600);
        Canvas victory = NewCanvas("VictoryCanvas");
        Transform v = victory.transform;
        Image window = Img("Window", v, 960, 540, 924, 900);
        Image title = Img("WorldTitle", v, 960, 900, 500, 120, false);
        Image starsHolder = Img("Stars", v, 960, 760, 400, 120, false);
        Text completed = Txt("Completed", v, 960, 640, "Level Completed!");
        GameObject coinsHolder = Img("CoinsHolder", v, 960, 520, 300, 100, false).gameObject;
        // The coins text and its shadow are offset by (3, −3), like the level button's number.
        Text coinsText = Txt("CoinsEarned", coinsHolder.transform, 20, 0, "+0");
        Text coinsShadow = Txt("CoinsEarnedShadow", coinsHolder.transform, 23, -3, "+0");
        Image continueBtn = Img("Continue", v, 960, 300, 300, 120);
        Image watchVideo = Img("WatchVideo4X", v, 960, 420, 300, 100);
        Canvas suggestion = NewCanvas("SuggestionCanvas");
        Img("SuggestionPanel", suggestion.transform, 960, 540, 800, 600);

        // ballPrefab is a bare SpriteRenderer object, taken out of the scene by Host.Prefab and
        // handed to SimpleDraw.
        GameObject ball = new GameObject("ballPrefab");
        Add<SpriteRenderer>(ball);
        Host.Prefab(ball);
        Material lineMaterial = Host.Asset<Material>("LineMaterial");

        // Each level build makes its own bike prefab.
        pm.RightSidePrefab = BikePrefab();
        pm.startPosition = startPosition;
        pm.SpeedSlider = speed;
        pm.cam = cam;

        draw.cam = cam;
        draw.ballPrefab = ball;
        draw.drawingArea = area;
        draw.distanceFromScreen = 0;
        draw.lineMaterial = lineMaterial;
        draw.drawingSlider = ink;
        draw.drawingPercentage = percentage;
        draw.drawingAmount = 30;
        draw.GameUI = gameUI;
        draw.MenuUI = menu;
        draw.SuggestionsUI = suggestion;
        draw.VictoryUI = victory;
        draw.eventSystem = events;

        lm.pm = pm;
        // pm, playerController and playerGO all refer to the same Player object.
        lm.playerController = pm;
        lm.playerGO = pm.gameObject;
        lm.showItemsCamera = itemsCamera;
        lm.mainCamera = cam;
        lm.menuCanvas = menu;
        lm.victoryCanvas = victory;
        lm.suggestionCanvas = suggestion;
        lm.gameUI = gameUI;
        lm.playerStartPosition = startPosition;
        lm.Window = window.gameObject;
        lm.continueBtn = continueBtn.gameObject;
        lm.coinsHolder = coinsHolder;
        lm.title = title.gameObject;
        lm.soundOnGO = soundOn.gameObject;
        lm.soundOffGO = soundOff.gameObject;
        lm.am = ads;
        lm.dm = draw;
        lm.sp = sp;
        lm.suggestionIcon = suggestionIcon.gameObject;
        lm.starsHolder = starsHolder;
        lm.levelName = level;
        lm.nextLevelName = next;
        // Rewards and thresholds both fall from high to low: 100, 50 and 25 coins against 70, 40
        // and 10.
        lm.HighReward = 100;
        lm.MediumReward = 50;
        lm.LowReward = 25;
        lm.ThresholdForHigh = 70;
        lm.ThresholdForMedium = 40;
        lm.ThresholdForLow = 10;
        lm.coins = coinsText;
        lm.coinsShadow = coinsShadow;
        lm.completedText = completed;
        lm.drawPercentage = percentage;
        lm.watchVideoButton = watchVideo.gameObject;

        // Non-tutorial levels end here.
        if (!tutorial) return;
        TutorialLevel tl = Add<TutorialLevel>(Obj("Tutorial", null, 0, 0));
        // TutorialCanvas is built hidden; Program waits for a script to show it.
        Canvas tutorialCanvas = NewCanvas("TutorialCanvas", false);
        Transform t = tutorialCanvas.transform;
        tl.TutorialCanvas = tutorialCanvas;
        // All five panels and four close buttons share one spot; only Panel1 and X1 stay active at
        // first.
        tl.one = Img("Panel1", t, 960, 540, 900, 600).gameObject;
        tl.two = Img("Panel2", t, 960, 540, 900, 600).gameObject;
        tl.three = Img("Panel3", t, 960, 540, 900, 600).gameObject;
        tl.four = Img("Panel4", t, 960, 540, 900, 600).gameObject;
        tl.five = Img("Panel5", t, 960, 540, 900, 600).gameObject;
        tl.xOne = Img("X1", t, 1380, 820, 80, 80).gameObject;
        tl.xTwo = Img("X2", t, 1380, 820, 80, 80).gameObject;
        tl.xThree = Img("X3", t, 1380, 820, 80, 80).gameObject;
        tl.xFour = Img("X4", t, 1380, 820, 80, 80).gameObject;
        foreach (GameObject hidden in new[] { tl.two, tl.three, tl.four, tl.five, tl.xTwo, tl.xThree, tl.xFour }) hidden.SetActive(false);
        tl.lm = lm;
        tl.sd = draw;
        // The tutorial sign stands at x 8, between the stars at 5 and 10, with a trigger 1 wide.
        GameObject sign = Obj("TutorialSign", null, 8, -3);
        Box(sign, 1, 4, true);
        Add<TriggerTutorialSign>(sign).tl = tl;
    }
}
